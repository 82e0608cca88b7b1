/*
 * Writes a history entry for the request, then runs the up_bankrecovouchdt stored procedure with
 * the current user's firm, financial year and the requested transaction date range. Success
 * returns Common.PASS, and any exception returns its message text, so callers compare the result
 * with Common.PASS rather than catching.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;

namespace DAL
{
    public partial class dalBankRecoVoucherDate
    {
        /// <summary>
        /// Resolved for the current user in the constructor. After each update it is passed to
        /// DBHelper.Kill together with cmdMaster.
        /// </summary>
        private Database Mdatabase = null;
        private modUser _objCurrUser = null;
        private DbCommand cmdMaster = null;


        public dalBankRecoVoucherDate(modUser objCurrUser)
        {
            _objCurrUser = objCurrUser;
            Mdatabase = DBHelper.GetDatabase(_objCurrUser);
        }

        public string UpdateBankRecoVoucher(BankRecoVoucherDateRequestSC objBankRecoVoucherDateRequestSC)
        {
            
            try
            {

                string loglabel = "update Voucher Date for Bank Reco Req. ";
                loglabel = loglabel + "TransDateFrom = " + objBankRecoVoucherDateRequestSC.TransDateFrom.ToString("dd/MM/yyyy") + " and TransDateTo = " + objBankRecoVoucherDateRequestSC.TransDateTo.ToString("dd/MM/yyyy") + "";
                // The history entry is written before the procedure runs. If this call throws, the
                // update never runs and the exception text becomes the return value.
                new DAL.dalLDClassLibrary(_objCurrUser).OptionHistory("1",  loglabel, 1951, Common.MNUCASHTRANSFERS, "", "", 0, true);

                string status = string.Empty;
                string ldaisrcore = "up_bankrecovouchdt";
                cmdMaster = Mdatabase.GetStoredProcCommand(ldaisrcore);
                Mdatabase.AddInParameter(cmdMaster, "firmno", DbType.String, _objCurrUser.FirmNumber);
                Mdatabase.AddInParameter(cmdMaster, "finyear", DbType.String, _objCurrUser.FinancialYear);
                Mdatabase.AddInParameter(cmdMaster, "tcdatefrom", DbType.DateTime, objBankRecoVoucherDateRequestSC.TransDateFrom);
                Mdatabase.AddInParameter(cmdMaster, "tcdateto", DbType.DateTime, objBankRecoVoucherDateRequestSC.TransDateTo);
                // The affected-row count is not checked, so success means only that no exception
                // was raised.
                int result = Mdatabase.ExecuteNonQuery(cmdMaster);
                status = Common.PASS;
                return status;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            finally
            {
                DBHelper.Kill(cmdMaster, Mdatabase);
            }
        }
    }
}
