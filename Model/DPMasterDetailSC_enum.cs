namespace Model
{
    // The column names of DPMasterDetailSC's source table, read by their ToString(). No file gives
    // them otherwise, so each name stands for itself.
    public enum DPMasterDetailSC_enum
    {
        Cdpcode,
        Cdpname
    }
}
