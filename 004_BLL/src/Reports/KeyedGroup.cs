namespace Reports
{
    /// <summary>
    /// A group of report rows carried with its key: the slab detail report walks its clients as
    /// these pairs, reading the grouped rows through <c>a</c>.
    /// </summary>
    internal class KeyedGroup<TKey, TGroup>
    {
        public TKey Key { get; }
        public TGroup a { get; }

        public KeyedGroup(TKey key, TGroup group)
        {
            Key = key;
            a = group;
        }
    }
}
