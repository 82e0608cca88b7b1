namespace DAL
{
    /// <summary>
    /// Constants whose values no file shows, only the members the built files use
    /// (dalBillDataGeneration.ContractNumberIntradayZero): the contract-number procedures' parameter names (the bill's
    /// exchange, group, settlement and dates). Names: each holds its own member name.
    /// </summary>
    public static class BILLGENERATIONENTITY
    {
        public const string EXCDESC = "EXCDESC";
        public const string GROUP = "GROUP";
        public const string SETTLEMENTNO = "SETTLEMENTNO";
        public const string TRANSACTIONDATE = "TRANSACTIONDATE";
        public const string parmfirmno = "parmfirmno";
        public const string parmfinancialyear = "parmfinancialyear";
        public const string parmexchange = "parmexchange";
        public const string parmsegment = "parmsegment";
        public const string parmsettno = "parmsettno";
        public const string parmFromdate = "parmFromdate";
        public const string DISCLOSEPROFITTRADE = "DISCLOSEPROFITTRADE";
        public const string REPDATE = "REPDATE";
        public const string BROKTABLE = "BROKTABLE";
        public const string SUBPOSTING = "SUBPOSTING";
        public const string DEFSUBBROKER = "DEFSUBBROKER";
        public const string AUTOSTT = "AUTOSTT";
    }
}
