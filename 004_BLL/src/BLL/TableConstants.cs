namespace BLL
{
    // Its values are not in the source and were written for this build: the date and amount formats the DOS reports print with ("dd/MM/yyyy" and "0.00", as the reports beside them), and the ledger's report number, a distinct number.
    public static class TableConstants
    {
        public const string DateFormatddmmyyyy = "dd/MM/yyyy";
        public const string MoneyToIndianMoneyFormat = "{0:0.00}";
        public const string ReportNoLedger = "1";
    }
}
