namespace Model
{
    // The column names of ProductMasterDetailSC's source table, read by their ToString(). No file gives
    // them otherwise, so each name stands for itself.
    public enum ProductMasterDetailSC_enum
    {
        Cproductcode
    }
}
