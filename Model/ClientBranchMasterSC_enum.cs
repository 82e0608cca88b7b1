namespace Model
{
    // The column names of ClientBranchMasterSC's source table, read by their ToString(). No file gives
    // them otherwise, so each name stands for itself.
    public enum ClientBranchMasterSC_enum
    {
        Clientcode,
        Clientname
    }
}
