// The row readers bllBase.Int and Long that BLLClientwiszalriFenage's mappers call and no file
// holds, written from their callers: the same readings as Int32 and Int64.
namespace BLL
{
    public partial class bllBase
    {
        public static int Int(object ColumnValue)
        {
            return Int32(ColumnValue);
        }

        public static long Long(object ColumnValue)
        {
            return Int64(ColumnValue);
        }
    }
}
