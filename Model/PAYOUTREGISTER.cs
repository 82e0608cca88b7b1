/*
 * Holds one row of payout values. Codes are strings, the settlement and product codes are ints,
 * and the quantity columns are doubles.
 */
namespace Model
{
    public class PAYOUTREGISTER
    {
        public string CCLIENTCODE { get; set; }
        public string CTERMINALCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CISINCODE { get; set; }
        public string CEXCHCODE { get; set; }
        public string CBOOKTYPE { get; set; }
        public int NSETTLEMENT { get; set; }
        public int NPRODUCTCODE { get; set; }
        public double NDELIVERQTY { get; set; }
        public double NCUSAQTY { get; set; }
        public double NINTERNALQTY { get; set; }
        public double NPOAQTY { get; set; }
        public double NNONPOAQTY { get; set; }
        /// <summary>
        /// Stored as given; nothing here computes it from the other quantities, so it can disagree
        /// with them if they are set inconsistently.
        /// </summary>
        public double NFINALSHORTQTY { get; set; }
        public string CPAYOUTSTATUS { get; set; }
        public double NCUSPARECORD { get; set; }
    }
}
