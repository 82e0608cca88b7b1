namespace Model
{
    // The column names of getBenMasterDetail's source table, read by their ToString(). No file gives
    // them otherwise, so each name stands for itself.
    public enum getBenMasterDetail_enum
    {
        BenNEFTCode,
        CBenefiName1,
        CBenefiName2,
        CBenefiName3,
        Cbenaccountno,
        Cbenbankacctypecode,
        Cbenbankcode,
        Cbenmicrno
    }
}
