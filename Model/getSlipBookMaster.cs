/*
 * Holds one slip book's type, codes, slip number range and usage counts.
 */
namespace Model
{
    public class getSlipBookMaster
    {
        public string CBOOKTYPE { get; set; }
        public string CSLIPBOOK { get; set; }
        public long NBOOKNUMBER { get; set; }
        /// <summary>
        /// The setters store any value; nothing here keeps NSTARTSLIPNUMBER at or below
        /// NENDSLIPNUMBER, or NUSED within NENTRIESALLOWED.
        /// </summary>
        public long NSTARTSLIPNUMBER { get; set; }
        public long NENDSLIPNUMBER { get; set; }
        public long NENTRIESALLOWED { get; set; }
        public long NUSED { get; set; }
        public long NTOTALPAGES { get; set; }
        public string CEXCHCODE { get; set; }
        public string RECORDUPDATE { get; set; }
        public string ICPREFIX { get; set; }
    }
}
