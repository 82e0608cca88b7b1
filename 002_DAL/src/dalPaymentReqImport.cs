/*
 * Uploads a payment-request input file, runs a stored procedure over it in an Oracle transaction,
 * and returns the rows it reads back; separately loads payment details through the Enterprise
 * Library database. CopytoServer uses gcclassLib's connection and always releases it in finally.
 * getPaymentDetails builds a filter string, escapes the firm number with SqlQuote, runs it through
 * DBHelper with the cursor pc_1, then records option history. The constructor must run first
 * because it creates gcclassLib and resolves gcWSdatabase.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    public class dalPaymentReqImport : DalDispose
    {
        /// <summary>
        /// Enterprise Library database for the current user; only getPaymentDetails uses it, while
        /// CopytoServer uses gcclassLib's connection.
        /// </summary>
        Database gcWSdatabase;
        Ldcommon.ldclasslibrary gcclassLib = null;
        Model.modUser gcUser = null;

        public dalPaymentReqImport(Model.modUser currUser)
        {
            // gcclassLib must be created before Initconnection receives it, because the connection
            // is opened on that object.
            gcclassLib = new Ldcommon.ldclasslibrary();
            gcUser = currUser;
            gcWSdatabase = DBHelper.GetDatabase(gcUser);
            string strErr = DBConnection.Initconnection(currUser, gcclassLib, "");
        }

        /// <summary>
        /// Returns a fixed name, not a path or a query; nothing in this class looks that name up.
        /// </summary>
        public string DirPath()
        {
            return "PaymentReqImportInputFilePath";
        }

        /// <summary>
        /// Wraps the first cell of the first row in a GetDirPath. An empty table throws on Rows[0].
        /// </summary>
        private Model.GetDirPath initPriority(DataTable loDt)
        {
            Model.GetDirPath lsDirPath = new Model.GetDirPath();
            lsDirPath.DirPath = loDt.Rows[0][0].ToString();
            return lsDirPath;
        }

        /// <summary>
        /// Uploads the file from the download folder under the name tcFilename, runs the procedure
        /// in a transaction, and returns the rows read afterwards. It throws if the upload fails or
        /// any database step fails.
        /// </summary>
        public DataTable CopytoServer(string tcFilename, int tnIgnorepay, string lcmainfilename, Model.GetDirPath tcOutputlocation)
        {

            string lsSQL = string.Empty;
            string lsStrErrMsg = string.Empty;
            string lsstrSpname = "";

            System.Data.DataTable dtbl = new System.Data.DataTable();

            String strDownLoadPath = bllBase.getDownloadPath();
            // The local source path is the download path followed by tcFilename. Upload failure is
            // reported through gcclassLib.gcErrormessage, which is read next.
            ftpservertransfer.WebRequestput.Serverfileupload("https://files.example", strDownLoadPath + tcFilename, tcFilename, gcclassLib);

            string lcErrorMessage = gcclassLib.gcErrormessage;
            // This check runs before BeginTransaction, so a failed upload leaves nothing to roll
            // back.
            if (ErrorHelper.HasError(lcErrorMessage))
            {
                throw new Exception(lcErrorMessage);
            }


            OracleTransaction loOraTrans = null;
            OracleCommand loOleDbCmd = gcclassLib.gcConn.CreateCommand();
            loOraTrans = gcclassLib.gcConn.BeginTransaction();

            try
            {
                #region Procedure Parameters
                loOleDbCmd.CommandText = lsstrSpname;
                loOleDbCmd.CommandType = CommandType.StoredProcedure;
                loOleDbCmd.Transaction = loOraTrans;

                // Parameters are bound by position (ODP.NET's default), so the order of these Add
                // calls must match the procedure's argument order.
                OracleParameter occompnycd = new
                OracleParameter("PCOMPANYCD", OracleDbType.Char, 10);
                occompnycd.Value = gcUser.FirmNumber;
                loOleDbCmd.Parameters.Add(occompnycd);

                OracleParameter ocfinyear = new
                OracleParameter("PCFINYEAR", OracleDbType.Char, 9);
                ocfinyear.Value = gcUser.FinancialYear;
                loOleDbCmd.Parameters.Add(ocfinyear);

                OracleParameter ocfilename = new
                OracleParameter("PCFILENAME", OracleDbType.Char, 100);
                ocfilename.Value = tcFilename;
                loOleDbCmd.Parameters.Add(ocfilename);

                OracleParameter ocmainfilename = new
                OracleParameter("PCMAINFILENAME", OracleDbType.Char, 400);
                ocmainfilename.Value = lcmainfilename;
                loOleDbCmd.Parameters.Add(ocmainfilename);

                OracleParameter ocOutputLocation = new
                OracleParameter("PCOUTPUTLOCATION", OracleDbType.Char, 100);
                ocOutputLocation.Value = tcOutputlocation.DirPath;
                loOleDbCmd.Parameters.Add(ocOutputLocation);

                OracleParameter ocIgnorePayment = new
                OracleParameter("PNIGPAY", OracleDbType.Int32, 100);
                ocIgnorePayment.Value = tnIgnorepay;
                loOleDbCmd.Parameters.Add(ocIgnorePayment);


                // Execute the command
                int i = loOleDbCmd.ExecuteNonQuery();
                lsSQL = "SELECT TRANNO IRAN ";
                lsSQL = lsSQL + ",PAYOUTDATE IPAYDT ";
                lsSQL = lsSQL + ",BALANCE IBAL ";


                // The read runs on the same connection and before Commit, so it shares the
                // procedure's session and transaction; columns come back aliased IRAN, IPAYDT and
                // IBAL.
                OracleDataAdapter loOleDbDA = new OracleDataAdapter(lsSQL, gcclassLib.gcConn);
                int l = loOleDbDA.Fill(dtbl);
                // Commit happens only after both the procedure and the read succeed.
                loOraTrans.Commit();
                loOleDbCmd.Dispose();

                lsStrErrMsg = "";
                #endregion
            }
            catch (Exception err)
            {
                // The rethrown message is prefixed with "LDErr:InitMargin:UploadData:" and carries
                // only the original message text.
                lsStrErrMsg = "LDErr:InitMargin:UploadData:";
                lsStrErrMsg = lsStrErrMsg + err.Message;
                // Rollback is attempted only when a transaction exists and the connection is still
                // open.
                if (((loOraTrans != null))
                        && (gcclassLib.gcConn.State == ConnectionState.Open))
                {
                    loOraTrans.Rollback();
                }
                throw new Exception(lsStrErrMsg);
            }
            finally
            {
                // This runs on both paths, so the connection is always handed to
                // DBConnection.Kill.
                DBConnection.Kill(gcclassLib);
                loOraTrans = null;
            }
            return dtbl;
        }

        /// <summary>
        /// Builds filter clauses that use Oracle's (+) outer-join marker, so rows in MTNSTPAYALT
        /// are kept even where the marked tables have no match. Sort order is COMP, then
        /// PENDING_DAYS, then PAYMENT_DUE_AMOUNT, all descending.
        /// </summary>
        public DataSet getPaymentDetails()
        {
            DataSet ldSet = new DataSet();

            DbCommand loDBCommand = null;

            string lc_sql = string.Empty;
            string strQuery = string.Empty;

            try
            {
                string lsShortName = "Example SA";

                // Only rows whose run date falls between the company's beg_date and end_date, for
                // the company with this short name, pass this filter.
                lc_sql = lc_sql + " AND MTNSTPAYALT.RUN_DT between com.beg_date and com.end_date and com.short_name ='" + lsShortName + "'";

                lc_sql = lc_sql + " AND PA.ARI_NO = MTNSTPAYALT.ALERT_REF_NO";

                // The firm number goes through SqlQuote, so a quote in it is doubled and cannot
                // end the literal early.
                lc_sql = lc_sql + " AND  MTNSTPAYALT.cmmplong(+) = '" + SqlQuote(gcUser.FirmNumber) + "'";
                lc_sql = lc_sql + " AND MTNSTPAYALT.cmssgcd(+) ='BL'";
                lc_sql = lc_sql + " AND IACCOUNT(+)= '1'";
                lc_sql = lc_sql + " AND IACCOUNTSTATUS(+) = 'A' ";

                lc_sql = lc_sql + " AND MTNSTPAYALT.CLIENTCD=TM.CLIENTCD(+)";
                lc_sql = lc_sql + " AND MTNSTPAYALT.CASHSEGMENTCD = TM.CASHSEGMENTCD(+)";

                lc_sql = lc_sql + " AND COM.COMPANY_CODE='" + SqlQuote(gcUser.FirmNumber) + "'";

                lc_sql = lc_sql + "  AND collpod.cltcd(+) = MTNSTPAYALT.CLIENTCD ";
                lc_sql = lc_sql + " AND collpod.cashseg(+) = MTNSTPAYALT.cashsegmentcd ";
                lc_sql = lc_sql + " AND collpod.sett_no(+) = MTNSTPAYALT.sett_no ";

                lc_sql = lc_sql + "  AND PROCOLL.CLTCD(+) = MTNSTPAYALT.CLIENTCD ";
                lc_sql = lc_sql + "  AND PROCOLL.CASHSEG(+) = MTNSTPAYALT.cashsegmentcd ";
                lc_sql = lc_sql + "  AND PROCOLL.SETT_NO(+) = MTNSTPAYALT.sett_no ";

                // Matches on a concatenated key: client 'C1', cash segment 'X' and SD segment 'Y'
                // give 'NC1XY' on the right-hand side.
                lc_sql = lc_sql + " AND MS.CLTCD(+) || MS.CASHSEG(+) || MS.SDSEGMENT(+)='N' || MTNSTPAYALT.CLIENTCD || MTNSTPAYALT.CASHSEGMENTCD  || MTNSTPAYALT.SDSEGMENT";
                lc_sql = lc_sql + " AND MARKED.CLTCD(+) = MTNSTPAYALT.CLIENTCD ";
                lc_sql = lc_sql + " AND MARKED.TRANCAT(+) = MTNSTPAYALT.ADDR1";
                // Picks the POD row with the highest AUTOTRANNO among rows sharing TRANCD,
                // CASHSEGMENTCD, SDSEGMENT and SETTLEMENT_NOS, so only the latest row of each
                // group joins.
                lc_sql = lc_sql + " AND  POD.AUTOTRANNO(+)  =(SELECT MAX(AUTOTRANNO) FROM POSAUTOPAYOUTDTL POD1 WHERE POD1.TRANCD = POD.TRANCD AND POD1.CASHSEGMENTCD = POD.CASHSEGMENTCD AND POD1.SDSEGMENT = POD.SDSEGMENT AND POD.SETTLEMENT_NOS=POD1.SETTLEMENT_NOS)";

                // string.Format with no arguments returns the text unchanged.
                lc_sql = lc_sql + string.Format(" ORDER BY COMP DESC, PENDING_DAYS DESC,PAYMENT_DUE_AMOUNT DESC ");


                strQuery = DBHelper.QueryCreator(lc_sql);
                loDBCommand = gcWSdatabase.GetSqlStringCommand(strQuery);

                DBHelper.AddCursor(ref loDBCommand, "pc_1");
                ldSet = gcWSdatabase.ExecuteDataSet(loDBCommand);

                // Option history is written only after the query succeeds.
                new dalLDClassLibrary(gcUser).OptionHistory("INTRBTCH3", "GetPaymentDetails", 2335, "", "", "", 0, true, 1);

            }

            catch (Exception loSE)
            {
                // Only the message text of the caught exception is kept.
                throw new Exception(loSE.Message);
            }
            finally
            {
                if (loDBCommand != null)
                {
                    loDBCommand.Dispose();
                }
            }
            return ldSet;
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a SQL string literal, for example
        /// A'B becomes A''B. A null input is returned as null.
        /// </summary>
        private static string SqlQuote(string tcValue)
        {
            return tcValue == null ? null : tcValue.Replace("'", "''");
        }
    }
}
