namespace Model
{
    public class SebiAnnexure
    {
        public string ClientCode { get; set; }
        public string NNSEOSOBL { get; set; }
        public string NNSEFOSOBL { get; set; }
        public string NNSECUROSOBL { get; set; }
        public string NOTHEROSOBL { get; set; }
        public string NNSET1BAL { get; set; }
        public string NNSEFT1BAL { get; set; }
        public string NNSECURT1BAL { get; set; }
        public string NOTHERT1BAL { get; set; }
        public string NNSESPAN { get; set; }
        public string NNSEFSPAN { get; set; }
        public string NNSECURSPAN { get; set; }
        public string NOTHERSPAN { get; set; }
        public string NNSETURN { get; set; }
        public string NNSEFTURN { get; set; }
        public string NSECURTURN { get; set; }
        public string NOTHERTURN { get; set; }
        public string NFUTURESETTLE { get; set; }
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
