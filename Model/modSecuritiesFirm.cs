/*
 * Quantities of one scrip under one CDPCODE: free, pledged, shortfall, transfer and unpledge, all
 * as doubles.
 */
namespace Model
{
    /// <summary>modSecuritiesFirm: the values the BLL sets and reads on it.</summary>
    public class modSecuritiesFirm
    {

        public string CDPCODE { get; set; }
        public string CISINCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public double NFREEQUANTITY { get; set; }
        public double NPLEDGEQUANTITY { get; set; }
        /// <summary>
        /// NSHORTFALL is stored as given, not derived from the other quantities.
        /// </summary>
        public double NSHORTFALL { get; set; }
        public double NTRFQUANTITY { get; set; }
        public double NUNPLEDGEQTY { get; set; }
    }
}
