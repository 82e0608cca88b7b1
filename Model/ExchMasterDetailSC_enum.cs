namespace Model
{
    // The column names of ExchMasterDetailSC's source table, read by their ToString(). No file gives
    // them otherwise, so each name stands for itself.
    public enum ExchMasterDetailSC_enum
    {
        Ccmbcode,
        Ccmbname,
        Cexchcode
    }
}
