namespace BLL
{
    // Its values are not in the source and were written for this build: the columns bllFinanceScreen.BuildVoucherFiles sorts its caller's tables by (the client details' CLIENT_CODE and CLIENT_NAME, the client segments' ClientCode).
    public static class XSD
    {
        public static class vBatchPrefs
        {
            public const string xtcListGroupName = "CLIENT_CODE";
            public const string xtcListName = "CLIENT_NAME";
            public const string xtcBatchFileName = "CLIENT_CODE";
        }

        public static class vClients
        {
            public const string xtcSettlementNo = "ClientCode";
            public const string xtcDPAcNo = "ClientCode";
        }
    }
}
