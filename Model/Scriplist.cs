/*
 * Holds sixteen public auto-properties with no logic.
 */
namespace Model
{
    public class Scriplist
    {
        public string cScripCode { get; set; }
        public string cTrCode { get; set; }
        public string cScripName { get; set; }
        public string cScripType { get; set; }
        public int nLotSize { get; set; }
        public string cIsin { get; set; }
        public string cSector { get; set; }
        /// <summary>
        /// dnmc is an int, despite sharing the d prefix that dStartDt and dEndDt use for dates.
        /// </summary>
        public int dnmc { get; set; }
        public string cGrp { get; set; }
        public string cSebiCds { get; set; }
        /// <summary>
        /// Fully qualified as System.DateTime because this file has no using directive.
        /// </summary>
        public System.DateTime dStartDt { get; set; }
        public System.DateTime dEndDt { get; set; }
        public string ctype { get; set; }
        public string cStatus { get; set; }
        public string cAnalyst { get; set; }
        public string cBOType { get; set; }
    }
}
