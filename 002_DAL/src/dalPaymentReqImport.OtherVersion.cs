/*
 * Uploads a payment-request file and imports it into Oracle, then reads back the imported header
 * rows. CopytoServer uploads the file from the local download folder, runs
 * sp_einstruction_pymnt_import in a transaction on objserver's connection, and returns that run's
 * log table. getPaymentDetails reads the CTD and PTD header rows for the firm through the
 * Enterprise Library database, each with its complex narration. The constructor must run first
 * because it creates objserver, opens its connection and resolves db. DirPath and getDirPath
 * supply the output folder that CopytoServer receives as tcOutputlocation.
 */
using System;
using System.Linq;
using System.Data;
using Model;
using Ldcommon;
using ClsFTPNET;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlClient;
using System.Data.Common;
using System.Data.OleDb;
using Oracle.ManagedDataAccess.Client;
using Chilkat;
using FTApiCall;

namespace DAL
{
    public class dalPaymentReqImport
    {
        #region Declaration Section
        /// <summary>
        /// Enterprise Library database resolved for the current user in the constructor; only
        /// getPaymentDetails uses it.
        /// </summary>
        Database db;
        /// <summary>
        /// Holds the Oracle connection (gcConn) that CopytoServer runs on, and the error text
        /// (gcErrormessage) that the upload step leaves behind.
        /// </summary>
        ldclasslibrary objserver = null;
        /// <summary>
        /// Supplies the firm number and financial year to both the procedure parameters and the
        /// query filters.
        /// </summary>
        modUser objCurrUser = null;
        #endregion

        public dalPaymentReqImport(modUser currUser)
        {
            // objserver has to exist before Initconnection is handed it, since the connection is
            // set up on that object.
            objserver = new ldclasslibrary();
            objCurrUser = currUser;
            db = DBHelper.GetDatabase(objCurrUser);
            DBConnection.Initconnection(currUser, objserver, "");
        }


        /// <summary>
        /// Returns SQL text, not a path: it reads the LDTRANSFER row of web_config_params,
        /// uppercases its value and appends 'EFIN/EINSTRUCTION/'. A value of '/data/' gives
        /// '/DATA/EFIN/EINSTRUCTION/'. Name is uppercased before the comparison, so the match
        /// ignores case.
        /// </summary>
        public string DirPath()
        {
            return "select upper(value)||'EFIN/EINSTRUCTION/' dirpath from web_config_params where upper(Name)='LDTRANSFER'";
        }



        /// <summary>
        /// Wraps the first column of the first row of the DirPath query result. An empty table
        /// throws on Rows[0], and a DBNull cell becomes an empty string.
        /// </summary>
        private GetDirPath getDirPath(DataTable dtDirPath)
        {
            GetDirPath objDirPath = new GetDirPath();
            objDirPath.DirPath = dtDirPath.Rows[0][0].ToString();
            return objDirPath;
        }


        /// <summary>
        /// tcFilename is both the local file name, appended to the download path, and the name it
        /// is uploaded under. The returned table holds the procedure's import log, one row per
        /// logged item.
        /// </summary>
        public DataTable CopytoServer(string tcFilename, int tnIgnorepay, string lcmainfilename, Model.GetDirPath tcOutputlocation)
        {
            string lcSql = string.Empty;
            string lcErrormessage = string.Empty;
            string lcndirpartmain = string.Empty; ;
            string lcdirpart;
            string lcaster;
            DataTable dtwaitlist = new DataTable();

            string fromPath1 = KIOSK.bllBase.getDownloadPath();
            // The upload call reports failure only through objserver.gcErrormessage, which is read
            // on the next line.
            ftpservertransfer.WebRequestput.Serverfileupload("", fromPath1 + tcFilename, tcFilename, objserver);

            lcErrormessage = objserver.gcErrormessage;

            // This check runs before BeginTransaction, so a failed upload leaves nothing in the
            // database to roll back.
            if (ErrorHelper.HasError(lcErrormessage))
            {
                throw new Exception(lcErrormessage);

            }

            OracleTransaction gOTrans = null;
            OracleCommand cmd1 = objserver.gcConn.CreateCommand();
            // Wrap all up in a transaction
            gOTrans = objserver.gcConn.BeginTransaction();

            try
            {
                // Parameters are added in the procedure's argument order. ODP.NET binds by
                // position unless BindByName is set, so reordering these Add calls would pass
                // values to the wrong arguments.
                cmd1.CommandText = "sp_einstruction_pymnt_import";
                cmd1.CommandType = CommandType.StoredProcedure;
                cmd1.Transaction = gOTrans;

                OracleParameter pFirmNumber = new OracleParameter("tcFirmNumber", OracleDbType.Char, 10);
                pFirmNumber.Value = objCurrUser.FirmNumber;
                cmd1.Parameters.Add(pFirmNumber);

                OracleParameter pFinancialYear = new OracleParameter("tcFinancialYear", OracleDbType.Char, 9);
                pFinancialYear.Value = objCurrUser.FinancialYear;
                cmd1.Parameters.Add(pFinancialYear);


                OracleParameter pFilename = new OracleParameter("tcFilename", OracleDbType.Char, 100);
                pFilename.Value = tcFilename;
                cmd1.Parameters.Add(pFilename);

                OracleParameter pMainfilename = new OracleParameter("tcMainfilename", OracleDbType.Char, 400);
                pMainfilename.Value = lcmainfilename;
                cmd1.Parameters.Add(pMainfilename);

                OracleParameter pOutputlocation = new OracleParameter("tcOutputlocation", OracleDbType.Char, 100);
                pOutputlocation.Value = tcOutputlocation.DirPath;
                cmd1.Parameters.Add(pOutputlocation);

                OracleParameter pIgnorepay = new OracleParameter("tnIgnorepay", OracleDbType.Int32, 100);
                pIgnorepay.Value = tnIgnorepay;
                cmd1.Parameters.Add(pIgnorepay);

                int iconvert = cmd1.ExecuteNonQuery();

                // The log table is read on the same connection and before Commit, so the read
                // happens in the same session and transaction as the procedure that filled it.
                // Rows come back ordered by type.
                lcSql = "select errorno,type,unique_code,name,status,comment_ as comment_ from tmp_pymntreq_import_log order by type";

                OracleDataAdapter sqlda = new OracleDataAdapter(lcSql, objserver.gcConn);
                int i = sqlda.Fill(dtwaitlist);

                // Commit happens only after both the procedure and the log read succeed. An
                // exception in either one sends control to the rollback path instead.
                gOTrans.Commit();
                cmd1.Dispose();
                lcErrormessage = "SUCCESS";
            }
            catch (Exception e)
            {
                // Only the message text of the caught exception is carried into the new exception;
                // its type and stack trace are not.
                lcErrormessage = "There was a problem while converting file " + e.Message;
                if (gOTrans != null || objserver.gcConn.State == ConnectionState.Open)
                {
                    gOTrans.Rollback();
                }
                throw new Exception(lcErrormessage);
            }
            finally
            {
                // This runs on success and on failure, so objserver's connection is always handed
                // to DBConnection.Kill before the method returns or throws.
                DBConnection.Kill(objserver);
                gOTrans = null;
            }

            return dtwaitlist;

        }

        /// <summary>
        /// Builds one Oracle query as a CTE. COMPLEX_MASTER holds the firm's complex narrations.
        /// IMPORT_DATA unions TMP_CTD_HEADER rows tagged 'CTD' with TMP_PTD_HEADER rows tagged
        /// 'PTD'. Because the tag differs between the two branches, UNION only drops rows that are
        /// duplicated within the same table. DOC_NUMBER joins number and check digit, so 1234 and 7
        /// become '1234-7'.
        /// </summary>
        public DataSet getPaymentDetails()
        {

            DataSet ds = new DataSet();
            DbCommand dataCommand = null;
            string sSql = string.Empty;

            string lcPaymentRequestSql;
            string lcSql;

            try
            {
                lcPaymentRequestSql = "WITH COMPLEX_MASTER AS (";
                lcPaymentRequestSql = lcPaymentRequestSql + "    SELECT COMPLEXNUMBER, NARRATION FROM COMPLEXMASTER WHERE FIRMNUMBER = '" + objCurrUser.FirmNumber + "'";
                lcPaymentRequestSql = lcPaymentRequestSql + "), IMPORT_DATA AS (";
                lcPaymentRequestSql = lcPaymentRequestSql + "    SELECT";
                lcPaymentRequestSql = lcPaymentRequestSql + "        SERIALNO                            AS SERIALNO,";
                lcPaymentRequestSql = lcPaymentRequestSql + "        WAIT_FOR_APPROVAL_SEQNO             AS WAIT_FOR_APPROVAL_SEQNO,";
                lcPaymentRequestSql = lcPaymentRequestSql + "        'CTD'                               AS STATUS_FLAG,";
                lcPaymentRequestSql = lcPaymentRequestSql + "        DOC_HASH                            AS DOC_HASH,";
                lcPaymentRequestSql = lcPaymentRequestSql + "        DOC_PREFIX                          AS DOC_PREFIX,";
                lcPaymentRequestSql = lcPaymentRequestSql + "        DOC_NUMBER || '-' || DOC_CHECKDIGIT AS DOC_NUMBER,";
                lcPaymentRequestSql = lcPaymentRequestSql + "        DOC_DATE                            AS DOC_DATE,";
                lcPaymentRequestSql = lcPaymentRequestSql + "        DOC_COMPLEXCODE                     AS DOC_COMPLEXCODE,";
                lcPaymentRequestSql = lcPaymentRequestSql + "        DOC_BENEFICIARY                     AS DOC_BENEFICIARY,";
                lcPaymentRequestSql = lcPaymentRequestSql + "        DOC_AMOUNT                          AS DOC_AMOUNT,";
                lcPaymentRequestSql = lcPaymentRequestSql + "        DOC_BANKMANDATEFLAG                 AS DOC_BANKMANDATEFLAG,";
                lcPaymentRequestSql = lcPaymentRequestSql + "        DOC_HOLIDAYFLAG                     AS DOC_HOLIDAYFLAG,";
                lcPaymentRequestSql = lcPaymentRequestSql + "        DOC_POSTPONEFLAG                    AS DOC_POSTPONEFLAG,";
                lcPaymentRequestSql = lcPaymentRequestSql + "        DOC_POSTPONEDATE                    AS DOC_POSTPONEDATE,";
                lcPaymentRequestSql = lcPaymentRequestSql + "        DOC_MANDATESR1FLAG                  AS DOC_MANDATESR1FLAG,";
                lcPaymentRequestSql = lcPaymentRequestSql + "        DOC_MANDATESR2FLAG                  AS DOC_MANDATESR2FLAG,";
                lcPaymentRequestSql = lcPaymentRequestSql + "        DOC_WEEKENDFLAG                     AS DOC_WEEKENDFLAG,";
                lcPaymentRequestSql = lcPaymentRequestSql + "        DOC_ALLOWEDSEQNO                    AS DOC_ALLOWEDSEQNO,";
                lcPaymentRequestSql = lcPaymentRequestSql + "        HASH_TOTAL                          AS HASH_TOTAL";
                lcPaymentRequestSql = lcPaymentRequestSql + "        FROM TMP_CTD_HEADER WHERE FIRMNUMBER = '" + objCurrUser.FirmNumber + "'";
                lcPaymentRequestSql = lcPaymentRequestSql + "    UNION";
                lcPaymentRequestSql = lcPaymentRequestSql + "    SELECT";
                lcPaymentRequestSql = lcPaymentRequestSql + "        SERIALNO                            AS SERIALNO,";
                lcPaymentRequestSql = lcPaymentRequestSql + "        WAIT_FOR_APPROVAL_SEQNO             AS WAIT_FOR_APPROVAL_SEQNO,";
                lcPaymentRequestSql = lcPaymentRequestSql + "        'PTD'                               AS STATUS_FLAG,";
                lcPaymentRequestSql = lcPaymentRequestSql + "        DOC_HASH                            AS DOC_HASH,";
                lcPaymentRequestSql = lcPaymentRequestSql + "        DOC_PREFIX                          AS DOC_PREFIX,";
                lcPaymentRequestSql = lcPaymentRequestSql + "        DOC_NUMBER || '-' || DOC_CHECKDIGIT AS DOC_NUMBER,";
                lcPaymentRequestSql = lcPaymentRequestSql + "        DOC_DATE                            AS DOC_DATE,";
                lcPaymentRequestSql = lcPaymentRequestSql + "        DOC_COMPLEXCODE                     AS DOC_COMPLEXCODE,";
                lcPaymentRequestSql = lcPaymentRequestSql + "        DOC_BENEFICIARY                     AS DOC_BENEFICIARY,";
                lcPaymentRequestSql = lcPaymentRequestSql + "        DOC_AMOUNT                          AS DOC_AMOUNT,";
                lcPaymentRequestSql = lcPaymentRequestSql + "        DOC_BANKMANDATEFLAG                 AS DOC_BANKMANDATEFLAG,";
                lcPaymentRequestSql = lcPaymentRequestSql + "        DOC_HOLIDAYFLAG                     AS DOC_HOLIDAYFLAG,";
                lcPaymentRequestSql = lcPaymentRequestSql + "        DOC_POSTPONEFLAG                    AS DOC_POSTPONEFLAG,";
                lcPaymentRequestSql = lcPaymentRequestSql + "        DOC_POSTPONEDATE                    AS DOC_POSTPONEDATE,";
                lcPaymentRequestSql = lcPaymentRequestSql + "        DOC_MANDATESR1FLAG                  AS DOC_MANDATESR1FLAG,";
                lcPaymentRequestSql = lcPaymentRequestSql + "        DOC_MANDATESR2FLAG                  AS DOC_MANDATESR2FLAG,";
                lcPaymentRequestSql = lcPaymentRequestSql + "        DOC_WEEKENDFLAG                     AS DOC_WEEKENDFLAG,";
                lcPaymentRequestSql = lcPaymentRequestSql + "        DOC_ALLOWEDSEQNO                    AS DOC_ALLOWEDSEQNO,";
                lcPaymentRequestSql = lcPaymentRequestSql + "        HASH_TOTAL                          AS HASH_TOTAL";
                lcPaymentRequestSql = lcPaymentRequestSql + "        FROM TMP_PTD_HEADER WHERE FIRMNUMBER = '" + objCurrUser.FirmNumber + "'";
                // Only this fragment ends in a newline; every other fragment relies on its own
                // leading spaces to keep tokens apart when the pieces are concatenated.
                lcPaymentRequestSql = lcPaymentRequestSql + ") SELECT A.*, C.NARRATION\n";
                lcPaymentRequestSql = lcPaymentRequestSql + "    FROM IMPORT_DATA A";
                // The left outer join keeps header rows whose DOC_COMPLEXCODE has no match in
                // COMPLEXMASTER; NARRATION is null for those rows.
                lcPaymentRequestSql = lcPaymentRequestSql + "    LEFT OUTER JOIN COMPLEX_MASTER C ON A.DOC_COMPLEXCODE = C.COMPLEXNUMBER";

                lcSql = DBHelper.QueryCreator(lcPaymentRequestSql);

                dataCommand = db.GetSqlStringCommand(lcSql);
                // The rows come back through the cursor parameter named cpymntinstr, which is
                // attached to the command built from QueryCreator's output.
                DBHelper.AddCursor(ref dataCommand,"cpymntinstr");
                ds = db.ExecuteDataSet(dataCommand);
                // Option history is written only after the query succeeds; an exception skips it.
                new dalLDClassLibrary(objCurrUser).OptionHistory("NON-STOP TRANSACTION", "EINSTRUCTION - IMPORT OPTION", 2335, "IMPREV", "", "", 0, true);

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                // The command is disposed whether the query succeeded or threw.
                if (dataCommand != null) dataCommand.Dispose();
            }
            return ds;

        }

    }
}
