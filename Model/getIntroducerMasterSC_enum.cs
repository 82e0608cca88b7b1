namespace Model
{
    // The column names of getIntroducerMasterSC's source table, read by their ToString(). No file gives
    // them otherwise, so each name stands for itself.
    public enum getIntroducerMasterSC_enum
    {
        CIntroducercode,
        CIntroducername
    }
}
