namespace Model
{
    // The column names of OtherDetailsSC's source table, read by their ToString(). No file gives
    // them otherwise, so each name stands for itself.
    public enum OtherDetailsSC_enum
    {
        Cspanchargecode
    }
}
