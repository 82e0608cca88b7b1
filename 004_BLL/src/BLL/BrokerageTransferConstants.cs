namespace BLL
{
    /// <summary>
    /// Values not in the source, written for this build. The branch trade transfer's names: the net
    /// rate's column (NNETRATE) and the table whose lock it checks, each holding its own name.
    /// </summary>
    public static class BrokerageTransferConstants
    {
        public const string C_NNETRATE = "NNETRATE";
        public const string C_DAILYTRANSACTION = "C_DAILYTRANSACTION";
    }
}
