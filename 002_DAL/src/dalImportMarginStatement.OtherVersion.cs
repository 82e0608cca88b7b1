/*
 * Loads uploaded margin and scrip files into an Oracle database and returns the outcome as a
 * DataTable or a status string. The constructor builds an Enterprise Library Database and
 * initialises one shared ldclasslibrary object, which holds both the connection (gcConn) and the
 * error text (gcErrormessage). Each import method moves a file from the local download path with
 * WebRequestput. It checks gcErrormessage after every external call and turns an error into an
 * exception. It then runs a stored procedure or query and ends with DBConnection.Kill in a finally
 * block. For that reason GetMCXContract and ImportPTSTInfo call Initconnection again before they
 * touch the database.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using Oracle.ManagedDataAccess.Client;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using scripbookactivation;
using ftpservertransfer;
using Ldcommon;
namespace DAL
{
    /// <summary>
    /// Every method here reads failures of the upload, download and scrip-book helpers from
    /// moOraConnection.gcErrormessage rather than from return values, so each external call is
    /// followed by an ErrorHelper.HasError check.
    /// </summary>
    public class dalImportMarginStatement
    {
        /// <summary>
        /// Enterprise Library database for the current user; only ImportPTSTInfo runs its stored
        /// procedure through it.
        /// </summary>
        private Database moDB;
        /// <summary>
        /// Shared connection and error holder: helpers write gcErrormessage into it, and its gcConn
        /// supplies the Oracle connection used for transactions, commands and data adapters.
        /// </summary>
        private ldclasslibrary moOraConnection = null;
        /// <summary>
        /// User whose FirmNumber and FinancialYear are bound into the procedure calls; it is also
        /// handed to the option-history logger.
        /// </summary>
        private modUser mocurrUser = null;
        /// <summary>
        /// Initconnection receives the same ldclasslibrary instance that every method later passes
        /// to helpers, so it has to run before any method uses gcConn.
        /// </summary>
        public dalImportMarginStatement(modUser currUser)
        {
            moOraConnection = new ldclasslibrary();
            mocurrUser = currUser;
            moDB = DBHelper.GetDatabase(mocurrUser);
            string lcReturn = DBConnection.Initconnection(mocurrUser, moOraConnection, "");
        }
        /// <summary>
        /// Fixed root folder under which the generated .csv name is placed.
        /// </summary>
        public string DirPath()
        {
            return "E:/LDAPP/CLIENTBILL/";
        }

        /// <summary>
        /// Builds '&lt;root&gt;&lt;generated name&gt;.csv' and hands it by reference, with the
        /// download path, to the scrip-book helper. The result is only the file-name part of
        /// whatever path the helper leaves in lcFileName. Example: if the path stays
        /// '&lt;root&gt;abc.csv', the method returns 'abc.csv'. A message in gcErrormessage becomes
        /// an exception instead.
        /// </summary>
        public string Bloombergcode()
        {
            string lcFileName = DirPath() + bllBase.getFileName() + ".csv";

            scripbookactivation.scripbookactive obj = new scripbookactivation.scripbookactive();
            DataTable Rst = obj.Bloombergcode(moOraConnection, ref lcFileName, bllBase.getDownloadPath());

            string lcErrorMessage = moOraConnection.gcErrormessage;

            if (ErrorHelper.HasError(lcErrorMessage))
                throw new Exception(lcErrorMessage);
            return Path.GetFileName(lcFileName);
        }
        private GetDirPath FillGetDirPath(DataTable dt)
        {
            GetDirPath result;
            GetDirPath item = new GetDirPath();
            item.DirPath = dt.Rows[0][0].ToString();
            result = item;
            return result;
        }
        /// <summary>
        /// Logs the option, uploads the scrip master file, then has Mcxscripmaster read it and
        /// return its rows. Failure is signalled only by a null result.
        /// </summary>
        public DataTable GetMCXContract(string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcScripmasterfile, GetDirPath tcOutputlocation)
        {
            string lcSpname = null;
            DataTable ldatatable = new DataTable();
            string cVoucherDownloadpath=string.Empty;
            try
            {
                string cApplicationname = "DAL.dalImportMarginStatement.GetMCXContract";
                dalLDClassLibrary oDalLib = new dalLDClassLibrary(mocurrUser);
                oDalLib.OptionHistory("L", cApplicationname, 1428, "", "", "", 0, true);

                // Local folder holding the scrip master file. The folder plus the file name is
                // both the upload source and the path Mcxscripmaster reads.
                string cInputlocation = bllBase.getDownloadPath();

                // The connection is initialised again because earlier methods on this instance end
                // with DBConnection.Kill.
                string lcReturn = DBConnection.Initconnection(mocurrUser, moOraConnection, "");
                cVoucherDownloadpath = tcOutputlocation.DirPath;
                WebRequestput.Serverfileupload("", cInputlocation + tcScripmasterfile, tcScripmasterfile, moOraConnection);

                lcReturn = moOraConnection.gcErrormessage;
                if (ErrorHelper.HasError(lcReturn))
                    throw new Exception(lcReturn);
                scripbookactivation.scripbookactive obj = new scripbookactivation.scripbookactive();
                // The two extra ldclasslibrary instances are new and empty. Errors are still read
                // only from moOraConnection.
                ldatatable = obj.Mcxscripmaster(0, tcExchangecode, tcBooktypecode, tnSettlement, moOraConnection, cInputlocation + tcScripmasterfile, new Ldcommon.ldclasslibrary(), new Ldcommon.ldclasslibrary());

                lcReturn = moOraConnection.gcErrormessage;
                if (ErrorHelper.HasError(lcReturn))
                {
                    throw new Exception(lcReturn);
                }
                return ldatatable;
            }
            catch (Exception ex)
            {

                // Any failure ends here: the message is kept only in the local lcSpname, and the
                // method falls through to return null.
                lcSpname = ex.Message;
            }
            finally
            {
                // The shared connection is killed on every path, so the next method on this
                // instance must initialise it again.
                DBConnection.Kill(moOraConnection);
            }

            return null;
        }
        /// <summary>
        /// Uploads the file, runs the debarred-entity procedure inside a transaction, reads the
        /// result rows and commits. On success cResult stays '@'; on failure it is 'Status::' plus
        /// the message and the table is null.
        /// </summary>
        public DataTable InsertDebarredEntity(string tcFilename, string tcOptionName, out string cResult, GetDirPath tcOutputlocation)
        {
            cResult = "@";
            string cSp_Filestype = string.Empty;
            string cVoucherDownloadpath = string.Empty;
            DataTable ldatatable = new DataTable();
            Boolean lresult;
            OracleTransaction Orcltransac = null;
            try
            {
                // The transaction starts before the upload, so any later failure reaches the catch
                // block with a transaction that can be rolled back.
                Orcltransac = moOraConnection.gcConn.BeginTransaction();

                string cInputlocation = bllBase.getDownloadPath();

                ftpservertransfer.WebRequestput.Serverfileupload("", cInputlocation + tcFilename, tcFilename, moOraConnection);

                string lcReturn = moOraConnection.gcErrormessage;
                if (ErrorHelper.HasError(lcReturn))
                {
                    throw new Exception(lcReturn);
                }
                cVoucherDownloadpath = tcOutputlocation.DirPath;

                switch (tcOptionName)
                {


                    // Only this option name maps to a procedure; any other value leaves the
                    // command text empty.
                    case "ISIN_SEBI_DEBARRED":
                        cSp_Filestype = "DAL.dalImportMarginStatement.ApplyDebarredEntities";
                        break;
                }

                OracleCommand cmd2 = moOraConnection.gcConn.CreateCommand();
                cmd2.CommandText = cSp_Filestype;
                cmd2.CommandType = CommandType.StoredProcedure;
                cmd2.Transaction = Orcltransac;
                cmd2.Connection = moOraConnection.gcConn;
                // ODP.NET binds by position unless BindByName is set, so these three parameters
                // must stay in the order the procedure declares them.
                OracleParameter p1 = cmd2.Parameters.Add(new OracleParameter("pcfirmnos", OracleDbType.Char, mocurrUser.FirmNumber, ParameterDirection.Input));
                OracleParameter p2 = cmd2.Parameters.Add(new OracleParameter("pcfilename", OracleDbType.Varchar2, tcFilename, ParameterDirection.Input));

                OracleParameter p3 = cmd2.Parameters.Add(new OracleParameter("pcdwnldpath", OracleDbType.Char, cVoucherDownloadpath, ParameterDirection.Input));
                int i = cmd2.ExecuteNonQuery();

                lcReturn = String.Empty;
                StringBuilder sb = new StringBuilder();
                // Reads the outcome through a table function keyed by the option name. It runs on
                // the same connection before Commit, so within the session it sees the procedure's
                // uncommitted work.
                sb.Append("SELECT * FROM TABLE  (DAL.DALImportMarginStatement.ViewContract2(:pcType)) ");
                moOraConnection.moDataadapter = new OracleDataAdapter(sb.ToString(), moOraConnection.gcConn);
                moOraConnection.moDataadapter.SelectCommand.Parameters.Add(new OracleParameter("pcType", OracleDbType.Varchar2, tcOptionName, ParameterDirection.Input));
                int i2 = moOraConnection.moDataadapter.Fill(ldatatable);

                Orcltransac.Commit();
                lcReturn = moOraConnection.gcErrormessage;
                if (ErrorHelper.HasError(lcReturn))
                    throw new Exception(lcReturn);

                return ldatatable;

            }
            catch (Exception ex)
            {
                // Rollback is attempted only when a transaction was begun and its Connection is
                // still set.
                lresult = (Orcltransac == null || Orcltransac.Connection == null);
                if (lresult == false) { Orcltransac.Rollback(); }
                cResult = "Status::" + ex.Message;
                return null;
            }
            finally
            {
                DBConnection.Kill(moOraConnection);
            }
        }
        private string ValidateInvalidCode(string cFieldName, int nAdjflag)
        {
            string result = string.Empty;
            string data = cFieldName.Trim();

            switch (data)
            {
                case "DDP":
                    if (nAdjflag == 1)
                    {
                        result = "103";
                    }
                    else
                    {
                        result = "101";
                    }
                    break;
                case "SLR":
                    result = "102";
                    break;
                case "BUY":
                    result = "103";
                    break;
                case "SEL":
                    result = "105";
                    break;
                case "BEX":
                    result = "113";
                    break;
                case "SEX":
                    if (nAdjflag == 1)
                    {
                        result = "114";
                    }
                    break;
            }
            return result;
        }

        /// <summary>
        /// Uploads the file, runs apply_PTST_info to build a report file on the server, and
        /// downloads that report into the download path. It returns gcErrormessage when that holds
        /// no error, and the exception message otherwise.
        /// </summary>
        public string ImportPTSTInfo(string tcFilename, DateTime tdTransactionDate, List<GetMarRiskMonitor> lstMarginMasterOptions, GetDirPath tcOutputlocation)
        {
            try
            {
                string cSpname = string.Empty;
                string lcVoucherDownloadpath = string.Empty;
                DbCommand lcSpCommand = null;
                string ldatatable = string.Empty;

                string applicationname = "DAL.dalImportMarginStatement.ImportPTSTInfo";

                dalLDClassLibrary objDalLib = new dalLDClassLibrary(mocurrUser);
                objDalLib.OptionHistory("S", applicationname, 2340, "", "", "", 0, true);


                string cInputlocation = bllBase.getDownloadPath();

                string lcReturn = DBConnection.Initconnection(mocurrUser, moOraConnection, "");
                lcVoucherDownloadpath = tcOutputlocation.DirPath;
                ftpservertransfer.WebRequestput.Serverfileupload("", cInputlocation + tcFilename, tcFilename, moOraConnection);


                lcReturn = moOraConnection.gcErrormessage;
                if (ErrorHelper.HasError(lcReturn))
                    throw new Exception(lcReturn);

                // Report name built from today's date in the d_M_yyyy pattern, so day and month
                // carry no leading zeros. The same name is bound as pcClNSECM_DPA and used as the
                // download name.
                ldatatable = @"printit_Physical_Settle_Tran_" + DateTime.Today.ToString("d_M_yyyy") + @".rpt";

                cSpname = @"DAL.dalImportMarginStatement.apply_PTST_info";

                lcSpCommand = moDB.GetStoredProcCommand(cSpname);

                moDB.AddInParameter(lcSpCommand, "pcfirmnos", DbType.String, mocurrUser.FirmNumber);
                moDB.AddInParameter(lcSpCommand, "pcfinyear", DbType.String, mocurrUser.FinancialYear);
                // Formatting to dd-MMM-yyyy and parsing back drops the time of day; both steps use
                // the current culture.
                moDB.AddInParameter(lcSpCommand, "pdsettdt", DbType.DateTime, Convert.ToDateTime(tdTransactionDate.ToString("dd-MMM-yyyy")));
                moDB.AddInParameter(lcSpCommand, "pcfilename", DbType.String, tcFilename);
                moDB.AddInParameter(lcSpCommand, "pcClNSECM_DPA", DbType.String, ldatatable);
                moDB.AddInParameter(lcSpCommand, "pcdwnldpath", DbType.String, lcVoucherDownloadpath);


                int lnRet = moDB.ExecuteNonQuery(lcSpCommand);
                // This '@' is replaced by gcErrormessage a few steps on, so the string returned on
                // success is whatever the download left there.
                lcReturn = "@";
                string CPUUSED = bllBase.getDownloadPath();
                // Copies the generated report from the server into the local download path under
                // the same name.
                WebRequestput.Serverfiledownload("", ldatatable, "", CPUUSED + ldatatable, moOraConnection);

                lcReturn = moOraConnection.gcErrormessage;
                if (ErrorHelper.HasError(lcReturn))
                    throw new Exception(lcReturn);

                return lcReturn;

            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            finally
            {
                DBConnection.Kill(moOraConnection);
            }
        }
        /// <summary>
        ///    Parameter  : tcClientCode, tcReportCode, tdDateofPrint, tnNoofCopies
        ///          Output parameter: None
        /// 
        ///    Returns    : Insertion status
        /// </summary> 
        public string InsertPrintingCharges(string tcClientCode, string tcReportCode, DateTime tdDateofPrint, int tnNoofCopies)
        {
            String lcReturn = tcClientCode;

            // The comma-separated codes become one row each. For example, 'A1,B2' gives two rows;
            // an empty string still gives one row with an empty code, because Split always returns
            // at least one element.
            string[] lcclientarray = lcReturn.Split(',');
            String lcResult = string.Empty;
            DbCommand lcSpCommand = null;
            string lcSqlcommand = string.Empty;
            string lcError = string.Empty;
            OracleTransaction Orcltransac1 = null;
            OracleCommand cmd = moOraConnection.gcConn.CreateCommand();
            List<string> Ldclist = new List<string>();

            // The transaction is begun outside the try block, so a failure to begin it goes
            // straight to the caller rather than into lcError.
            Orcltransac1 = moOraConnection.gcConn.BeginTransaction();
            cmd.CommandType = CommandType.Text;
            try
            {
                for (int i = 0; i <= lcclientarray.Count() - 1; i++)
                {
                    Ldclist.Add(lcclientarray[i]);

                }
                if (Ldclist.Count > 0)
                {
                    OracleParameter p1 = new OracleParameter("p1", OracleDbType.Char, 10, ParameterDirection.Input);
                    // Array binding needs one value per row, so the firm number and report code
                    // are repeated once for each client code.
                    OracleParameter p2 = new OracleParameter("p2", OracleDbType.Char, Enumerable.Repeat(mocurrUser.FirmNumber, Ldclist.Count).ToArray(), ParameterDirection.Input);
                    OracleParameter p3 = new OracleParameter("p3", OracleDbType.Varchar2, Enumerable.Repeat(tcReportCode, Ldclist.Count).ToArray(), ParameterDirection.Input);

                    lcSqlcommand = "INSERT INTO LDDBA.TBLMISANALYFEECHARGES (LDCCODE, CFIRMNO,CREPORTCODE,DDATESET,NNOOFCOPIES,DDATETIME,DMODDATE) VALUES ( :p1,";

                    lcSqlcommand = lcSqlcommand + " " + ":p2" + ", ";

                    lcSqlcommand = lcSqlcommand + " " + ":p3" + ",";

                    // The print date and copy count are written into the statement text itself;
                    // only the three array parameters vary per row.
                    lcSqlcommand = lcSqlcommand + " " + "'" + tdDateofPrint.ToString("dd-MMM-yyyy") + "'" + "," + tnNoofCopies + ",";

                    lcSqlcommand = lcSqlcommand + " " + "SYSDATE,";

                    lcSqlcommand = lcSqlcommand + " " + "SYSDATE)";
                    lcSqlcommand = lcSqlcommand + " " + "";
                    cmd.CommandText = lcSqlcommand;
                    cmd.CommandType = CommandType.Text;
                    cmd.BindByName = true;
                    // ArrayBindCount makes the single ExecuteNonQuery insert one row per element
                    // of the parameter arrays.
                    cmd.ArrayBindCount = Convert.ToInt32(Ldclist.Count());
                    {
                        p1.Value = Ldclist.ToArray();
                        cmd.Parameters.Clear();
                        OracleParameter lcparam = cmd.Parameters.Add(p1);
                        cmd.Parameters.Add(p2);
                        cmd.Parameters.Add(p3);
                    }
                    int rows1 = cmd.ExecuteNonQuery();
                    lcError = "@";


                }

                Orcltransac1.Commit();
            }
            catch (Exception ex)
            {
                lcError = ex.Message.ToString();
                // A failure rolls back every row of the batch, and the message is returned in
                // place of '@'.
                if (Orcltransac1 != null) Orcltransac1.Rollback();
            }
            finally
            {
                if (lcSpCommand != null) lcSpCommand.Dispose();
            }

            // Returns '@' after a successful insert and commit, or the exception message.
            return lcError;
        }
        private static bool IsNovationSQ(GetMarRiskMonitor x)
        {
            return x.ValueMem == "Novation-SQ";
        }

        private static bool IsCloseoutAuto(GetMarRiskMonitor x)
        {
            return x.ValueMem == "Closeout-Auto";
        }
    }
}
