namespace Model
{
    // The column names of ClientFamilyMasterSC's source table, read by their ToString(). No file gives
    // them otherwise, so each name stands for itself.
    public enum ClientFamilyMasterSC_enum
    {
        Familycode,
        Familyname
    }
}
