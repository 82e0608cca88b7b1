namespace Model
{
    // The column names of getPOACategorySC's source table, read by their ToString(). No file gives
    // them otherwise, so each name stands for itself.
    public enum getPOACategorySC_enum
    {
        CPoacategorycode,
        CPoacategoryname
    }
}
