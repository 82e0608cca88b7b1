namespace Model
{
    // The column names of BrokCarryCodeMasterSC's source table, read by their ToString(). No file gives
    // them otherwise, so each name stands for itself.
    public enum BrokCarryCodeMasterSC_enum
    {
        Cbrokcode,
        Cbrokname
    }
}
