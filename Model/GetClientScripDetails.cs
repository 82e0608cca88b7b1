/*
 * Holds CLIENTCODE and SCRIPCODE, the same double-and-string pairs as GetClientScripBrowse, and
 * STARTS and ENDRS, but not the name and description fields.
 */
namespace Model
{
    public class GetClientScripDetails
    {
        public string CLIENTCODE { get; set; }
        public string SCRIPCODE { get; set; }
        public double STARTS { get; set; }
        public double ENDRS { get; set; }
        public double BROKRATE { get; set; }
        public string BROKRS { get; set; }
        public double DBROKRATE { get; set; }
        public string DBROKRS { get; set; }
        public double VSQUARE { get; set; }
        public string VSQAURERS { get; set; }
        public double OPENPOS { get; set; }
        public string OPPOSRS { get; set; }
        /// <summary>
        /// ROWID is held as a string, and nothing here parses or checks it.
        /// </summary>
        public string ROWID { get; set; }
    }
}
