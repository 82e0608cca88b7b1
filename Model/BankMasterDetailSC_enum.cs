namespace Model
{
    // The column names of BankMasterDetailSC's source table, read by their ToString(). No file gives
    // them otherwise, so each name stands for itself.
    public enum BankMasterDetailSC_enum
    {
        CBankCode,
        CBankMICRNo,
        CBankName,
        CBankaccno,
        CIfsccode,
        Cbankacctypecode,
        Cfirstname,
        Clastname,
        Cmiddlename
    }
}
