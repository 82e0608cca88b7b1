/*
 * Holds one client's extra exchange and segment values and nominee details, all as strings.
 */
namespace Model
{
    public class modDashCliExtra
    {
        public string CCLIENTCODE { get; set; }
        public string CEXCHANGE { get; set; }
        public string CSEGMENT { get; set; }
        public string CDESCRIPTION { get; set; }
        /// <summary>
        /// Stored as strings, so they are never parsed or range-checked here.
        /// </summary>
        public string NPERCENTAGE { get; set; }
        public string NMINIMUM { get; set; }
        public string NMAXIMUM { get; set; }
        public string NomineeName { get; set; }
        public string NomineeAuthOption { get; set; }
    }
}
