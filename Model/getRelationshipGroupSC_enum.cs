namespace Model
{
    // The column names of getRelationshipGroupSC's source table, read by their ToString(). No file gives
    // them otherwise, so each name stands for itself.
    public enum getRelationshipGroupSC_enum
    {
        CRelationshipcode,
        CRelationshipname
    }
}
