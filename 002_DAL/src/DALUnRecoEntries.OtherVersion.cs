/*
 * Runs one stored procedure for the current user's firm number and financial year plus a given
 * voucher series. The constructor opens the database from that user, and every call creates and
 * disposes its own command.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using A;

namespace DAL
{
    public class DALUnRecoEntries : DalDispose
    {
        private Database DB;
        private modUser mObjUsers;

        private System.Data.Common.DbCommand dbCMD = null;

        public DALUnRecoEntries(modUser currUser)
        {
            mObjUsers = currUser;
            DB = DBHelper.GetDatabase(mObjUsers);
        }

        public string UnRecoEntries(string VoucherSer)
        {

            // Reset so the finally block never disposes a command left over from an earlier call
            // on this shared field.
            dbCMD = null;
            try
            {

                dbCMD = DB.GetStoredProcCommand(APIConstants.c24);
                DB.AddInParameter(dbCMD, APIConstants.c8, System.Data.DbType.String, mObjUsers.FirmNumber);
                DB.AddInParameter(dbCMD, APIConstants.c1, System.Data.DbType.String, mObjUsers.FinancialYear);
                DB.AddInParameter(dbCMD, APIConstants.c25, System.Data.DbType.String, VoucherSer);
                int retValue = DB.ExecuteNonQuery(dbCMD);
            }
            catch (Exception e)
            {
                string tcErrormsg = e.Message;
                // Rethrows with the rewritten message only when ErrorHelper.HasError returns true;
                // otherwise the exception is swallowed and the method still returns normally.
                if (ErrorHelper.HasError(tcErrormsg, out tcErrormsg)) throw new Exception(tcErrormsg);
            }
            finally
            {
                if (dbCMD != null) dbCMD.Dispose();
            }

            return APIConstants.c16;
        }
    }
}
