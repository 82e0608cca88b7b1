namespace DAL
{
    /// <summary>
    /// Constants whose values no file shows, only the members the built files use
    /// (dalBillDataGeneration.ContractNumberIntradayZero): the contract-number procedures' parameter names (the firm,
    /// year and control settings). Names: each holds its own member name.
    /// </summary>
    public static class ENTITYCONTROL
    {
        public const string FIRMNO = "FIRMNO";
        public const string FINANCIALYEAR = "FINANCIALYEAR";
        public const string DISCLOSEPROFITTRADE = "DISCLOSEPROFITTRADE";
        public const string REPDATE = "REPDATE";
        public const string TRANTABLE = "TRANTABLE";
        public const string SUBPOSTING = "SUBPOSTING";
        public const string DEFAULTSUBBROKER = "DEFAULTSUBBROKER";
        public const string BROKERACROSSSUBBROKERSORT = "BROKERACROSSSUBBROKERSORT";
        public const string SCRIPWISEBROK = "SCRIPWISEBROK";
        public const string SERVICETAXTYPE = "SERVICETAXTYPE";
        public const string FROMDEPOSITORYWD = "FROMDEPOSITORYWD";
        public const string ITTDSSETTINGS = "ITTDSSETTINGS";
        public const string TODEPOSITORYWD = "TODEPOSITORYWD";
    }
}
