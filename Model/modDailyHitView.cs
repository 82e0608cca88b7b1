/*
 * Holds one view row of menu or login activity. Every field is a plain string, including the time
 * values.
 */
namespace Model
{
    public class modDailyHitView
    {
        public string CFIRMNUMBER { get; set; }
        public string COPERATOR { get; set; }
        public string CMENUNAME { get; set; }
        /// <summary>
        /// DLDDATETIME and LoginTime are strings, so any date ordering or parsing is left to the
        /// reader.
        /// </summary>
        public string DLDDATETIME { get; set; }
        public string CACCESSEDFROM { get; set; }
        public string CLOGINCOMPUTER { get; set; }
        public string CBRANCHSTATUS { get; set; }
        public string UserName { get; set; }
        public string IpAddress { get; set; }
        public string ApplicationName { get; set; }
        public string LoginType { get; set; }
        public string LoginTime { get; set; }
    }
}
