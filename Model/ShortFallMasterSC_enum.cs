namespace Model
{
    // The column names of ShortFallMasterSC's source table, read by their ToString(). No file gives
    // them otherwise, so each name stands for itself.
    public enum ShortFallMasterSC_enum
    {
        ShortFallCode,
        ShortFallName
    }
}
