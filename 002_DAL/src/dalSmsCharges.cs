/*
 * Generates the SMS-charge journal voucher through the tradingocx tariff package and returns the
 * resulting journal lines. The constructor sets up the shared library object, the database handle
 * and the user's connection. GenerateSmsCharges opens an Oracle connection and transaction, and
 * logs the option. It then calls the procedure and, on the same connection, reads the charge rows
 * joined to the tariff master and the account master. It commits, then returns the table. On an
 * exception while the transaction is still open, it rolls back and rethrows; the finally block
 * always closes the connection.
 */
using System;
using System.Data;
using System.Linq;
using Oracle.ManagedDataAccess.Client;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Oracle;
using System.Data.Common;

namespace DAL
{
    public class dalSmsCharges : DalDispose
    {
        string strQuery = string.Empty;
        Database DatabaseMaster;
        /// <summary>
        /// Passed to Initconnection in the constructor. Its gcFirmnumber and gcFinancialyear are
        /// sent as the first two procedure parameters.
        /// </summary>
        Ldcommon.ldclasslibrary objldcomon = null;
        Model.modUser loginUser = null;

        #region constructor
        /// <summary>
        /// loginUser must be set before GetDatabase and Initconnection read it.
        /// </summary>
        public dalSmsCharges(Model.modUser currUser)
		{
            objldcomon = new Ldcommon.ldclasslibrary();
			loginUser = currUser;
            DatabaseMaster = DBHelper.GetDatabase(loginUser);
            // The status string returned by Initconnection is kept in a local variable and not
            // checked further.
            string strResult = DBConnection.Initconnection(loginUser, objldcomon, "");
        }
        #endregion

        #region GenerateJournalEntries
        public System.Data.DataTable GenerateSmsCharges(DateTime tdJournaldate, string tcSpecialjv, string tcSeriescode, string tcExchangecode,
            string tcBooktypecode, int tnSettlement, string tcCreditAccount, string tcNarrationline1, string tcNarrationline2,
            string tcNarrationline3, string tcNarrationline4, int tnFilegeneration)
        {
            string strStatus = string.Empty;
            System.Data.DataTable adsReturnValue = new System.Data.DataTable();
            string tmpconstring = string.Empty;
            tmpconstring = DBHelper.GetMyconn(loginUser);
            OracleConnection myConnection = new OracleConnection(tmpconstring);
            myConnection.Open();
            OracleTransaction txn = null;
            txn = myConnection.BeginTransaction();
            OracleCommand sqlcmd = new OracleCommand();
            sqlcmd.Connection = myConnection;
            try
            {
                // Logs the request under the tariff form before the procedure runs. The date uses
                // dd/MMM/yyyy, so the month is an abbreviated name taken from the current culture.
                new dalLDClassLibrary(loginUser).OptionHistory(Data.FormId.Tariff, "JV Generate. Option = :" + tcExchangecode + ":" + tcBooktypecode + ":" + Convert.ToString(tnSettlement) + ":" + tdJournaldate.ToString("dd/MMM/yyyy") + ":" + tcCreditAccount, 1967, "",
                    "", "", 0, true,1);
                string mrefcursor = string.Empty;
                // These two strings go in as input values for OUT_MESSAGE_STR and
                // PROC_MESSAGE_STR. Both parameters keep the default Input direction, so nothing
                // is read back from them.
                string moutmessage = "OUT_MESSAGE";
                string mhospitalproccursor = "PROC_MESSAGE";
                sqlcmd.CommandText = "tradingocx.funtariffjv.tradingocxsmschargesjv";
                sqlcmd.CommandType = CommandType.StoredProcedure;
                sqlcmd.Transaction = txn;

                // Parameters bind by position, not by name, because BindByName is not set.
                // Reordering these Add calls changes which procedure argument receives each value.
                OracleParameter mFirmCode = new OracleParameter("vfirm", OracleDbType.Char, 10);
                mFirmCode.Value = objldcomon.gcFirmnumber;
                sqlcmd.Parameters.Add(mFirmCode);
                OracleParameter mFyear = new OracleParameter("vyear", OracleDbType.Char, 9);
                mFyear.Value = objldcomon.gcFinancialyear;
                sqlcmd.Parameters.Add(mFyear);
                OracleParameter moutmsg = new OracleParameter("OUT_MESSAGE_STR", OracleDbType.Char, 100);
                moutmsg.Value = moutmessage;
                sqlcmd.Parameters.Add(moutmsg);
                OracleParameter mproccursor = new OracleParameter("PROC_MESSAGE_STR", OracleDbType.Char, 100);
                mproccursor.Value = mhospitalproccursor;
                sqlcmd.Parameters.Add(mproccursor);
                OracleParameter mjourdate = new OracleParameter("tjourdate", OracleDbType.Date, 100);
                mjourdate.Value = tdJournaldate;
                sqlcmd.Parameters.Add(mjourdate);
                OracleParameter mSpecialjv = new OracleParameter("tspecialjv", OracleDbType.Char, 100);
                mSpecialjv.Value = tcSpecialjv;
                sqlcmd.Parameters.Add(mSpecialjv);
                OracleParameter mSeriescode = new OracleParameter("tseries", OracleDbType.Char, 100);
                mSeriescode.Value = tcSeriescode;
                sqlcmd.Parameters.Add(mSeriescode);
                OracleParameter mExchangecode = new OracleParameter("texchange", OracleDbType.Char, 100);
                mExchangecode.Value = tcExchangecode;
                sqlcmd.Parameters.Add(mExchangecode);
                OracleParameter mBooktypecode = new OracleParameter("tbooktype", OracleDbType.Char, 100);
                mBooktypecode.Value = tcBooktypecode;
                sqlcmd.Parameters.Add(mBooktypecode);
                // The integer settlement number is sent as NChar, as is tnFilegeneration.
                OracleParameter mnSettlement = new OracleParameter("tsettno", OracleDbType.NChar, 100);
                mnSettlement.Value = tnSettlement;
                sqlcmd.Parameters.Add(mnSettlement);
                OracleParameter mCreditAccount = new OracleParameter("tcreditaccount", OracleDbType.Char, 100);
                mCreditAccount.Value = tcCreditAccount;
                sqlcmd.Parameters.Add(mCreditAccount);
                OracleParameter mNarrationline1 = new OracleParameter("tnarration1", OracleDbType.Char, 100);
                mNarrationline1.Value = tcNarrationline1;
                sqlcmd.Parameters.Add(mNarrationline1);
                OracleParameter mNarrationline2 = new OracleParameter("tnarration2", OracleDbType.Char, 100);
                mNarrationline2.Value = tcNarrationline2;
                sqlcmd.Parameters.Add(mNarrationline2);
                OracleParameter mNarrationline3 = new OracleParameter("tnarration3", OracleDbType.Char, 100);
                mNarrationline3.Value = tcNarrationline3;
                sqlcmd.Parameters.Add(mNarrationline3);
                OracleParameter mNarrationline4 = new OracleParameter("tnarration4", OracleDbType.Char, 100);
                mNarrationline4.Value = tcNarrationline4;
                sqlcmd.Parameters.Add(mNarrationline4);
                OracleParameter mFilegeneration = new OracleParameter("tfilegen", OracleDbType.NChar, 100);
                mFilegeneration.Value = tnFilegeneration;
                sqlcmd.Parameters.Add(mFilegeneration);
                sqlcmd.ExecuteNonQuery();

                // strStatus first holds the SQL text and is later overwritten with a status
                // message. The CASE has no ELSE branch, so a debit_credit value of 'C' yields a
                // null TRANTYPE.
                strStatus += " Select srch.FSMTR_JV_NUMBER JVNO,fct.FCT_CODE BANKCODE,case fct.fct_debit_credit"
                    + "  When 'D' then 'Debit' End TRANTYPE,  fct.FCT_AMOUNT AMOUNT,fct.FCT_NARRATION JVTEXT, fat.FAT_NAME BANK, fat.FAT_NUMBER BANKACCOUNT";
                // The inner join keeps only charges that have a tariff-master row with the same
                // firm, year and JV number.
                strStatus += " from tftt_charges_for_trade fct "
                    + " inner join FSMT_TARIFF_MASTER srch on fct.fct_firm_number=srch.FSMTR_FIRM_NUMBER and fct.fct_financial_year=srch.FSMTR_FINANCIAL_YEAR and fct.fct_jv_number= srch.FSMTR_JV_NUMBER";
                // The left join keeps charges that have no matching account; for those rows BANK
                // and BANKACCOUNT are null.
                strStatus += "  Left join FAMT_ACCOUNT_MASTER fat on fct.fct_firm_number=fat.fam_firm_number and fct.fct_code=fat.fam_cm_cd";

                OracleDataAdapter ouradap = new OracleDataAdapter(strStatus, myConnection);
                // Reads on the connection that holds the transaction, so rows the procedure wrote
                // before the commit are visible.
                int iResult = ouradap.Fill(adsReturnValue);
                txn.Commit();
                // Clearing txn after the commit stops the catch from trying to roll back work that
                // is already committed.
                txn = null;
                sqlcmd.Dispose();
                strStatus = "excuted successfully";
                if (!(adsReturnValue.Rows.Count > 0))
                {
                    throw new Exception("Records not found");
                }
                return adsReturnValue;
            }
            catch (Exception exec)
            {
                strStatus = "excuted fail" + exec.Message;
                if (txn != null)
                {
                    try
                    {
                        // A failure during rollback is swallowed, so the caller receives the
                        // exception that caused the failure.
                        txn.Rollback();
                    }
                    catch (Exception)
                    {
                    }
                    throw;
                }
            }
            finally
            {
                if (myConnection != null)
                {
                    // Closing ends any transaction still pending on the connection.
                    myConnection.Close();
                    myConnection.Dispose();
                    txn = null;
                }
            }
            // Reached only when the catch does not rethrow, so the caller gets an empty table.
            return adsReturnValue;
        }
        #endregion
    }
}
