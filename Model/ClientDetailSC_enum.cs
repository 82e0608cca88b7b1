namespace Model
{
    // The column names of ClientDetailSC's source table, read by their ToString(). No file gives
    // them otherwise, so each name stands for itself.
    public enum ClientDetailSC_enum
    {
        Branchcode,
        Clientcode,
        Clientname
    }
}
