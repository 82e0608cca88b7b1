namespace Model
{
    // The column names of getInvestorGroupSC's source table, read by their ToString(). No file gives
    // them otherwise, so each name stands for itself.
    public enum getInvestorGroupSC_enum
    {
        CInvestorcode,
        CInvestorname
    }
}
