namespace BLL
{
    /// <summary>
    /// Values not in the source, written for this build. The lock field the branch trade transfer
    /// checks: a name, so it holds its own member name.
    /// </summary>
    public static class SettlementConstants
    {
        public const string C_MASTERRECONCILIATIONEXCHANGE = "C_MASTERRECONCILIATIONEXCHANGE";
    }
}
