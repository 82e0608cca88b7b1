namespace BLL
{
    // Its values are not in the source and were written for this build: the ledger report options the screen passes as the criteria's OptionType (a text, as its other options "cash_transaction_segment" ... are), each its own member name.
    public static class TransactionDosReportOptions
    {
        public const string RPTBILLEDNOTSETTLED = "RPTBILLEDNOTSETTLED";
        public const string RPTLEDGEROPTCOMMONCLIENT = "RPTLEDGEROPTCOMMONCLIENT";
        public const string RPTLEDGEROPTDETAIL = "RPTLEDGEROPTDETAIL";
        public const string RPTLEDGEROPTDETAILALL = "RPTLEDGEROPTDETAILALL";
        public const string RPTLEDGEROPTDETAILALLSHARING = "RPTLEDGEROPTDETAILALLSHARING";
        public const string RPTLEDGEROPTENTEREDONLY = "RPTLEDGEROPTENTEREDONLY";
        public const string RPTLEDGEROPTFIBSENTERED = "RPTLEDGEROPTFIBSENTERED";
        public const string RPTLEDGEROPTFIBSENTEREDSUMMARY = "RPTLEDGEROPTFIBSENTEREDSUMMARY";
        public const string RPTLEDGEROPTFIBSMISS = "RPTLEDGEROPTFIBSMISS";
        public const string RPTLEDGEROPTFIBSMISSLEDGER = "RPTLEDGEROPTFIBSMISSLEDGER";
        public const string RPTLEDGEROPTFIBSMISSSHARING = "RPTLEDGEROPTFIBSMISSSHARING";
        public const string RPTLEDGEROPTISIN = "RPTLEDGEROPTISIN";
        public const string RPTLEDGEROPTISINFULL = "RPTLEDGEROPTISINFULL";
        public const string RPTLEDGEROPTNEGATIVE = "RPTLEDGEROPTNEGATIVE";
        public const string RPTLEDGEROPTSUMMARY = "RPTLEDGEROPTSUMMARY";
        public const string RPTLEDGEROPTSUMMARYADVREC = "RPTLEDGEROPTSUMMARYADVREC";
        public const string RPTLEDGEROPTSUMMARYADVRECLS = "RPTLEDGEROPTSUMMARYADVRECLS";
        public const string RPTLEDGEROPTSUMMARYALL = "RPTLEDGEROPTSUMMARYALL";
        public const string RPTLEDGEROPTSUMMARYALLSHARING = "RPTLEDGEROPTSUMMARYALLSHARING";
        public const string RPTLEDGEROPTSUMMARYOBLIGATION = "RPTLEDGEROPTSUMMARYOBLIGATION";
        public const string RPTLEDGEROPTSUMMARYSHARING = "RPTLEDGEROPTSUMMARYSHARING";
    }
}
