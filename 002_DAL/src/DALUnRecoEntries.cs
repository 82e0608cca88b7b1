/*
 * Runs the PROC_UNRECOENTRIES stored procedure for the current user's firm and financial year and
 * a voucher series given by the caller.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.IO;
using System.Data.SqlClient;
using Model;
using Ldcommon;

namespace DAL
{
    //* File Name  ;DALUnRecoEntries.cs
    //* Create Date;02/08/2019
    //* Description;dlUnRecoEntries
    public class DALUnRecoEntries
    {
        #region Variables Declaration
        private Database genDB;
        modUser currUser;
        DbCommand cmd = null;
        #endregion Variables Declaration

        #region Constructor
        public DALUnRecoEntries(modUser currUser)
        {
            this.currUser = currUser;
            genDB = DBHelper.GetDatabase(currUser);
        }

        #endregion Constructor 

        /// <summary>
        /// Returns "SUCCESS" after the procedure completes. cmd is reset first so that finally
        /// disposes only this call's command.
        /// </summary>
        public string UnRecoEntries(string VoucherSer)
        {
            cmd = null;
            try
            {
                cmd = genDB.GetStoredProcCommand("PROC_UNRECOENTRIES");
                genDB.AddInParameter(cmd, "pcFirmnumber", System.Data.DbType.String, this.currUser.FirmNumber);
                genDB.AddInParameter(cmd, "pcYear", System.Data.DbType.String, this.currUser.FinancialYear);
                genDB.AddInParameter(cmd, "pcVoucherSer", System.Data.DbType.String, VoucherSer);
                genDB.ExecuteNonQuery(cmd);
            }
            catch (Exception ex)
            {
                string strException = ex.Message;
                // The exception is rethrown with ErrorHelper's message only when HasError reports
                // one; otherwise the method falls through and still returns "SUCCESS".
                if (ErrorHelper.HasError(strException, out strException))
                {
                    throw new Exception(strException);
                }
            }
            finally { if (cmd != null) cmd.Dispose(); }
            return "SUCCESS";
        }
    }
}
