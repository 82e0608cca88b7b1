/*
 * Holds one row of public auto-properties with no logic. Every amount is a double, while
 * ClientCode, transactionDate and SettPayout are strings, so any date handling needs parsing by
 * the caller. The total members such as NTOTALSPAN and NTOTALOSOBL are stored values like the
 * rest, and this class never sums the individual members into them.
 */
namespace Model
{
    public class SebiAnnexure
    {
        public string ClientCode { get; set; }
        public double NNSEOSOBL { get; set; }
        public double NNSEFOSOBL { get; set; }
        public double NNSECUROSOBL { get; set; }
        public double NOTHEROSOBL { get; set; }
        public double NNSET1BAL { get; set; }
        public double NNSEFT1BAL { get; set; }
        public double NNSECURT1BAL { get; set; }
        public double NOTHERT1BAL { get; set; }
        public double NNSESPAN { get; set; }
        public double NNSEFSPAN { get; set; }
        public double NNSECURSPAN { get; set; }
        public double NOTHERSPAN { get; set; }
        public double NNSETURN { get; set; }
        public double NNSEFTURN { get; set; }
        /// <summary>
        /// NSECURTURN lacks the second N that NNSECURSPAN and NNSECURT1BAL carry. Bind to the name
        /// exactly as written.
        /// </summary>
        public double NSECURTURN { get; set; }
        public double NOTHERTURN { get; set; }
        public double NFUTURESETTLE { get; set; }
        public string transactionDate { get; set; }
        public string SettPayout { get; set; }
        public double UNENCUMBEDR { get; set; }
        public double UNENCUMBECR { get; set; }
        public double NCURBALANCE { get; set; }
        public double NCURBALANCEDR { get; set; }
        public double NCURBALANCECR { get; set; }
        public double nNse50span { get; set; }
        public double nNsef50span { get; set; }
        public double nNsecur50span { get; set; }
        public double nOther50span { get; set; }
        public double NBALANCEMARGIN { get; set; }
        public double NTOTALOSOBL { get; set; }
        public double NTOTALSTOCKPAYIN { get; set; }
        public double NTOTAL50SPAN { get; set; }
        public double NTOTALSPAN { get; set; }
        public double NMARGIN { get; set; }
    }
}
