using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System;
using System.Data;
using System.Data.SqlClient;

namespace DAL
{
    public partial class dalBankRecoVoucherDate : DalDispose
    {
        private Database dbAldeRia = null;
        private modUser currUser = null;
        private System.Data.Common.DbCommand dbcmd = null;
        public dalBankRecoVoucherDate(modUser objCurrUser)
        {
            currUser = objCurrUser;
            dbAldeRia = DBHelper.GetDatabase(currUser);
        }
        public string UpdateBankRecoVoucher(BankRecoVoucherDateRequestSC objBankRecoVoucherDateRequestSC)
        {
            try
            {
                string sOldValue = "TRAN_DATE FROM TO:" + objBankRecoVoucherDateRequestSC.TransDateFrom.ToString("dd/MM/yyyy") + "," + objBankRecoVoucherDateRequestSC.TransDateTo.ToString("dd/MM/yyyy");
                // The history entry is written before the procedure runs, so it exists even when
                // the update then fails.
                new dalLDClassLibrary(currUser).OptionHistory("dalBankRecoVoucherDate", sOldValue, 1951, "", "", "", 0, true, 1);
                string Ret = string.Empty;
                string vstrdbProc = "SP_BANK_RECO_VOUCHER_DATE_UPDATE";
                dbcmd = dbAldeRia.GetStoredProcCommand(vstrdbProc);
                dbAldeRia.AddInParameter(dbcmd, "@FIRM_NO", DbType.String, currUser.FirmNumber);
                dbAldeRia.AddInParameter(dbcmd, "@FIN_YEAR", DbType.String, currUser.FinancialYear);
                dbAldeRia.AddInParameter(dbcmd, "@TRAN_DATE_FROM", DbType.DateTime, objBankRecoVoucherDateRequestSC.TransDateFrom);
                dbAldeRia.AddInParameter(dbcmd, "@TRAN_DATE_TO", DbType.DateTime, objBankRecoVoucherDateRequestSC.TransDateTo);
                // The affected row count is not checked, so zero updated rows still reports
                // success.
                int Retval = dbAldeRia.ExecuteNonQuery(dbcmd);
                Ret = "Successful";
                return Ret;
            }
            catch (Exception e)
            {
                // Failures come back as the message text and are never rethrown, so callers must
                // compare the result with "Successful".
                return e.Message;
            }
            finally
            {
                // Runs on both the success and failure paths to release the command and database.
                DBHelper.Kill(dbcmd, dbAldeRia);
            }
        }
    }
}
