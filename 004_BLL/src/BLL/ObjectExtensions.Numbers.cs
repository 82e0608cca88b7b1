namespace BLL
{
    public static partial class ObjectExtensions
    {
        /// <summary>toNumeric and toNumericId, which the contract register's control-sheet mapper calls on a row's values: bllBase's reader of a whole number, and of a record number.</summary>
        public static int toNumeric(this object voValue)
        {
            return bllBase.Int32(voValue);
        }

        public static long toNumericId(this object voValue)
        {
            return bllBase.Int64(voValue);
        }
    }
}
