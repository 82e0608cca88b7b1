namespace Model
{
    // The column names of CDSLMasterDetailSC's source table, read by their ToString(). No file gives
    // them otherwise, so each name stands for itself.
    public enum CDSLMasterDetailSC_enum
    {
        Csdpcode,
        Csdpid
    }
}
