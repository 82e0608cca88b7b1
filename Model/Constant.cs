namespace Model
{
    // Its values are not in the source and were written for this build: the weekly-ledger product codes as the finance data layer compares them (dalFinanceScreen.cs), the one it never names next in line, and the exchange code as the given calls name it ("BSECM", "NSECM").
    public static class Constant
    {
        public const string FINANCE_WEEKLY_Exchange = "10007";
        public const string FINANCE_WEEKLY_LEDGER = "10008";
        public const string FINANCE_WEEKLY_Download_Clivaldtd = "10009";
        public const string FINANCE_WEEKLY_LEDGER_Download = "10010";
        public const string FINANCE_WEEKLY_CLI_LEDGER = "10011";
        public const string FINANCE_WEEKLY_FINDIGITAL = "10012";
        public const string EXCHANGE_NSECM = "NSECM";
    }
}
