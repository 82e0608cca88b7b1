using System.Data;
using System.Data.Common;

namespace DAL
{
    public partial class dalImportHairCut : DalDispose
    {
        /// <summary>
        /// The exchange groups (book types) of the firm: runs GetExGroupMast with the firm number
        /// as its parameter and returns the rows its cursor gives.
        /// </summary>
        public DataSet GetExGroupMast()
        {
            DbCommand cmd = db.GetStoredProcCommand("GetExGroupMast");
            try
            {
                db.AddInParameter(cmd, "tcFirmnumber", DbType.String, vCurrUser.FirmNumber);
                DBHelper.AddCursor(ref cmd, "io_cursor");
                return db.ExecuteDataSet(cmd);
            }
            finally
            {
                cmd.Dispose();
            }
        }
    }
}
