namespace Model
{
    // The column names of BrokCodeMasterSC's source table, read by their ToString(). No file gives
    // them otherwise, so each name stands for itself.
    public enum BrokCodeMasterSC_enum
    {
        Cbrokcode,
        Cbrokname
    }
}
