namespace Reports
{
    /// <summary>
    /// A contract's row paired with the rows grouped under it (bllContracts' row grouping): the
    /// row is dataRows1, its group Index.
    /// </summary>
    public sealed class DataRowsIndexPair<TRow, TIndex>
    {
        public DataRowsIndexPair(TRow dataRows1, TIndex index)
        {
            this.dataRows1 = dataRows1;
            Index = index;
        }

        public TRow dataRows1 { get; }

        public TIndex Index { get; }
    }
}
