// The row readers bllBase.Int, Date and Long that BLLClientwiszalriFenage's mappers call and no file
// holds, written from their callers: the same readings as Int32, DateTime and Int64.
namespace BLL
{
    public partial class bllBase
    {
        public static int Int(object ColumnValue)
        {
            return Int32(ColumnValue);
        }

        public static System.DateTime Date(object ColumnValue)
        {
            return DateTime(ColumnValue);
        }

        public static long Long(object ColumnValue)
        {
            return Int64(ColumnValue);
        }
    }
}
