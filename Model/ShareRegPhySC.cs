/*
 * One row of values as auto-properties with no logic. Dates are strings, and NSETTLEMENT,
 * NSTARTDISTNO and NENDDISTNO are longs.
 */
namespace Model
{
    /// <summary>ShareRegPhySC: the values the BLL sets and reads on it.</summary>
    public class ShareRegPhySC
    {
        public string CEXCHCODE { get; set; }
        public string CBOOKTYPECODE { get; set; }
        public string CBOOKTYPE { get; set; }
        public long NSETTLEMENT { get; set; }
        /// <summary>
        /// NTRANNUMBER is text even though it sits beside the long NSETTLEMENT, so numeric
        /// comparison needs parsing. DTRANSACTIONDATE and DTDDATE are also text.
        /// </summary>
        public string NTRANNUMBER { get; set; }
        public string DTRANSACTIONDATE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CRECFROM { get; set; }
        public string CRECNAME { get; set; }
        public string CGIVENTO { get; set; }
        public string CGIVENNAME { get; set; }
        public double NTOTALQTY { get; set; }
        public string DTDDATE { get; set; }
        public double NBREAKQTY { get; set; }
        public string CINTRODUCER { get; set; }
        /// <summary>
        /// NSTARTDISTNO and NENDDISTNO are independent. Nothing checks that the start is not above
        /// the end, or that their span matches NBREAKQTY or NTOTALQTY.
        /// </summary>
        public long NSTARTDISTNO { get; set; }
        public long NENDDISTNO { get; set; }
        public string CCERTIFICATENO { get; set; }
        public string CFOLIONO { get; set; }
        public string CFOLIONAME1 { get; set; }
        public string CFOLIONAME2 { get; set; }
        public string CFOLIONAME3 { get; set; }
    }
}
