namespace Model
{
    // The column names of BrokMasterDetailSC's source table, read by their ToString(). No file gives
    // them otherwise, so each name stands for itself.
    public enum BrokMasterDetailSC_enum
    {
        Cbrokcode,
        Cbrokname
    }
}
