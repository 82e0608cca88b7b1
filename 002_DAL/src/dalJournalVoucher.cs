using System;
using System.Data;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Web.UI.WebControls;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;
using System.Text;
using System.ServiceModel;
using System.Linq.Expressions;
using Ldcommon;
namespace DAL
{
    public class dalJournalVoucher
    {
        /// <summary>
        /// Built from the current user and used for every SQL-text command in this class.
        /// </summary>
        private Database database;
        /// <summary>
        /// Holds the value of LDNFGCClss.gcErrormessage after history logging, so a non-empty error
        /// there can abort the rebuild.
        /// </summary>
        private string ErrorMessage;
        modUser iCurrUserObj;
        ldclasslibrary LDNFGCClss = null;

        /// <summary>
        /// Creates the class-library object first, because DBConnection.Initconnection sets up its
        /// connection and both methods below begin transactions on gcConn.
        /// </summary>
        public dalJournalVoucher(modUser vCurrUserObj)
        {
            LDNFGCClss = new ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            string dbStr = DBConnection.Initconnection(CurrUserObj, LDNFGCClss, "");
            database = DBHelper.GetDatabase(CurrUserObj);

        }
        private modUser CurrUserObj
        {
            get
            {
                return iCurrUserObj;
            }
            set
            {
                iCurrUserObj = value;
            }
        }
        /// <summary>
        /// Reads only the first column of the first row, so an empty table throws on Rows[0].
        /// </summary>
        GetDirPath FillGetDirPath(DataTable dt)
        {

            GetDirPath bObj = new GetDirPath();
            bObj.DirPath = dt.Rows[0][0].ToString();
            return bObj;
        }
        public string DirPath()
        {
            return "BasePath";
        }
        /// <summary>
        /// Calls sp_jv_Gettotamount with the firm number and year prefix, and returns the scalar
        /// result converted to Int32.
        /// </summary>
        public Int32 FillTotal()
        {
            Int32 IFTotAmnt = 0;
            OracleCommand Cmd = new OracleCommand();
            DbCommand dbcmd = null;
            DataSet mDataSet = new DataSet();
            DataTable dt = new DataTable();
            OracleTransaction transaction = null;
            string sSource = string.Empty;
            DataTable dbTable = new DataTable();
            DataTable DInsSet = new DataTable();
            string pCommandTxt = string.Empty;
            StringBuilder sbSettlement = new StringBuilder();
            string pHistoryDt = string.Empty;
            // The transaction is opened on gcConn, but the scalar runs through database, and the
            // finally block always rolls it back, so nothing from this method is committed.
            transaction = LDNFGCClss.gcConn.BeginTransaction();
            try
            {

            Cmd.Parameters.Clear();
            Cmd.CommandType = System.Data.CommandType.StoredProcedure;
            Cmd.Connection = LDNFGCClss.gcConn;

            Cmd.Transaction = transaction;


            pCommandTxt = "sp_jv_Gettotamount";

            // Builds the call as text, doubling any single quote in each argument. A null
            // FirmNumber becomes an empty string, and a FinancialYear of "2023-24" is passed as
            // '2023'. A FinancialYear shorter than four characters makes Substring throw, and a
            // null one fails on Substring.
            pCommandTxt = pCommandTxt + " '" + (CurrUserObj.FirmNumber ?? string.Empty).Replace("'", "''") + "'," +
                    "'" + CurrUserObj.FinancialYear.Substring(0, 4).Replace("'", "''") + "'";

            dbcmd = database.GetSqlStringCommand(pCommandTxt);
            // Convert.ToInt32 turns a DBNull result into 0 and throws if the value does not fit in
            // Int32.
            IFTotAmnt = Convert.ToInt32(database.ExecuteScalar(dbcmd));
            }
            finally
            {
                transaction.Rollback();
            }
            return IFTotAmnt;
        }
        /// <summary>
        /// Runs a rebuild procedure chosen by VoucherType, then reads the receipts, logs the option
        /// history and commits, all in one transaction on gcConn.
        /// </summary>
        public DataTable ReinJournalVoucher(string VoucherType, string tnReInitilization)
        {
            OracleCommand Cmd = new OracleCommand();
            DbCommand dbcmd = null;
            DataSet mDataSet = new DataSet();
            DataTable dt = new DataTable();
            OracleTransaction transaction = null;
            string sSource = string.Empty;
            DataTable dbTable = new DataTable();
            DataTable DInsSet = new DataTable();
            string pHistoryDt = string.Empty;
            int lnmodid = 0;
            try
            {
                string pCommandTxt = string.Empty;
                StringBuilder sbjurnalvoucher = new StringBuilder();
                string BankType = string.Empty;

                OracleParameter ptnJrFirmno;
                OracleParameter ptcJrFinyear;
                OracleParameter pcJrVouType;
                OracleParameter ptnReInitializ;
                transaction = LDNFGCClss.gcConn.BeginTransaction();

                Cmd.Parameters.Clear();
                Cmd.CommandType = System.Data.CommandType.StoredProcedure;
                Cmd.Connection = LDNFGCClss.gcConn;

                Cmd.Transaction = transaction;

                ptnJrFirmno = new OracleParameter("ptnJrFirmno", OracleDbType.Char);
                ptcJrFinyear = new OracleParameter("ptcJrFinyear", OracleDbType.Char);
                pcJrVouType = new OracleParameter("pcJrVouType", OracleDbType.Char);
                ptnReInitializ = new OracleParameter("ptnReInitializ", OracleDbType.Char);

                ptnJrFirmno.Value = CurrUserObj.FirmNumber;
                ptcJrFinyear.Value = LDNFGCClss.gcFinancialyear;
                ptnReInitializ.Value = tnReInitilization;

                // Parameters are bound in this order: firm, financial year and re-initialization
                // flag, with the voucher type appended last only for the payment and receipt
                // branches.
                Cmd.Parameters.Add(ptnJrFirmno);
                Cmd.Parameters.Add(ptcJrFinyear);
                Cmd.Parameters.Add(ptnReInitializ);

                // "All" runs sp_jv_rebuildautovchall without a voucher-type parameter and logs
                // module id 772. "Payment" passes 'P' with id 774, and any other value, including
                // null, falls through to receipts with 'R' and id 776.
                if (VoucherType == "All")
                {
                    Cmd.CommandText = "sp_jv_rebuildautovchall";
                    pHistoryDt = "sp_jv_rebuildautovchall";
                    lnmodid = 772;
                }
                else if (VoucherType == "Payment")
                {
                    pcJrVouType.Value = 'P';
                    Cmd.Parameters.Add(pcJrVouType);
                    Cmd.CommandText = "sp_Jv_RebuildPayRecVch";
                    pHistoryDt = "sp_Jv_RebuildPayRecVch";
                    lnmodid = 774;
                }
                else
                {
                    pcJrVouType.Value = 'R';
                    Cmd.Parameters.Add(pcJrVouType);
                    Cmd.CommandText = "sp_Jv_RebuildPayRecVch";
                    pHistoryDt = "sp_Jv_RebuildPayRecVch";
                    lnmodid = 776;
                }

                int cnt = Cmd.ExecuteNonQuery();

                mDataSet = new DataSet();
                sSource = string.Empty;
                // The left outer joins keep every JournalReceipt row even when no matching bank,
                // party or account record exists, leaving those columns null.
                sSource = "select jr.JRAUTOENTRYSEQNO,bh.bhbankname,AC.ACBANKACNO,pm.pmname,jr.JRVOUCHERDATE,jr.JRNETAMOUNT,jr.JRPAYMENTMODE,jr.JRROWID,jr.jrpartycode";
                sSource = sSource + " FROM JournalReceipt jr left outer join bhbank bh ON Jr.JRFIRMNO = bh.bhfirmno AND Jr.Jrpartycode = bh.bhpartycode left outer join pmmaster pm ON Jr.JRFIRMNO = pm.pmfirmno AND Jr.JRPARTYCODE = PM.PMCODE";
                sSource = sSource + " LEFT OUTER JOIN acmaster AC ON Jr.jrfirmno = ac.acfirmno AND Jr.jrpartycode = ac.accompcode AND Jr.jrbankcode=ac.acbankcode";

                dbcmd = database.GetSqlStringCommand(sSource);

                mDataSet = database.ExecuteDataSet(dbcmd);


                // The history entry records which procedure ran, under the module id chosen above.
                // Any error text left in gcErrormessage is turned into an exception, so the
                // rebuild is rolled back instead of committed.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("1", pHistoryDt, lnmodid, "", "", "", 0, true);
                ErrorMessage = LDNFGCClss.gcErrormessage;
                if (ErrorHelper.HasError(ErrorMessage)) throw new Exception(ErrorMessage);

                transaction.Commit();
            }
            catch (Exception de)
            {
                // After the rollback, the original exception is rethrown with its stack intact.
                sSource = de.Message;
                if (transaction != null)
                {
                    transaction.Rollback();
                }
                throw;
            }
            finally
            {
                DBConnection.Kill(LDNFGCClss);
            }
            // Only the first table of the result set is returned.
            return mDataSet.Tables[0];

        }

    }
}
