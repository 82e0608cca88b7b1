namespace BLL
{
    public static partial class BLLConverter
    {
        /// <summary>A column value as trimmed text, as bllBase.String reads it.</summary>
        public static string String(object ColumnValue, bool Nullval = true)
        {
            return bllBase.String(ColumnValue, Nullval);
        }
    }
}
