/*
 * Holds client and scrip identity text alongside numeric amounts. Each amount is a double with a
 * string neighbour: BROKRATE with BROKRS, DBROKRATE with DBROKRS, VSQUARE with VSQAURERS, and
 * OPENPOS with OPPOSRS.
 */
namespace Model
{
    public class GetClientScripBrowse
    {
        public string CLIENTCODE { get; set; }
        public string CLIENTNAME { get; set; }
        public string SCRIPCODE { get; set; }
        public string SCRIPNAME { get; set; }
        public string DESCRIPTION { get; set; }
        public string CDEVICE { get; set; }
        /// <summary>
        /// STARTS and ENDRS are both doubles that default to 0. Nothing here enforces any order
        /// between them.
        /// </summary>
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
    }
}
