namespace Model
{
    // The column names of NSDLMasterDetailSC's source table, read by their ToString(). No file gives
    // them otherwise, so each name stands for itself.
    public enum NSDLMasterDetailSC_enum
    {
        Nsdpcode,
        Nsdpid
    }
}
