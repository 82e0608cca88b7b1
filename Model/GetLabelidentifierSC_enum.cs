namespace Model
{
    // The column names of GetLabelidentifierSC's source table, read by their ToString(). No file gives
    // them otherwise, so each name stands for itself.
    public enum GetLabelidentifierSC_enum
    {
        Cclienttypecode,
        Cidentifier1,
        Cidentifier2,
        Cidentifier3,
        Cidentifier4
    }
}
