public partial class CashCompanyDosPrinting
{
    public partial class Ledger
    {
        // Values not in the source, written for this build: the cash company master's report selections, each holding its own name.
        public static class Report
        {
            public const string CashCompanyMasterPdf = "CashCompanyMasterPdf";
            public const string CashCompanyMasterCSV = "CashCompanyMasterCSV";
            public const string CONVERTDBF = "CONVERTDBF";
        }
    }
}
