/*
 * Runs the database stored procedures that load exchange-supplied data files and reports the
 * outcome as a status string. ImportIlliquid and ImportNavDetails both write an option-history
 * entry first, pick a procedure from their flags, bind firm and file parameters, execute it, and
 * dispose the command in finally. ImportIlliquid can also read a result cursor and output values,
 * then fetch the file the procedure names from the file server. UploadDataServer sends a file the
 * other way. All three share the DB field, lcErrormessage and m_DALInitconnection.gcErrormessage,
 * which carries the transfer helper's result text.
 */
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System;
using System.Data;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;
using Microsoft.Win32;
using System.Data.OleDb;
using System.Security.Cryptography;
using MySql.Data.MySqlClient;
using ftpservertransfer;

namespace DAL
{
    public partial class dalImportExchange : DalDispose
    {
        #region ImportCommonBuyback

        /// <summary>
        /// Returns a status string and fills loResponse. loResponse is an empty table unless the
        /// illiquidity procedure's cursor yields a table. Exceptions are not thrown to the caller;
        /// their message becomes the return value.
        /// </summary>
        public string ImportIlliquid(string lcfirmnum, string lcfy, string lcExchCode, string lcFilename, string Directorypath,DateTime ldTransactiondate,
                                             int lnApprovedscrip,  int NCOLLSCRIPS, string OptionName, string lcmainfilename, out DataTable loResponse)
       {
            loResponse = new DataTable();
            string lcreturn = null;
            // DB is an instance field and is re-resolved from the current user on every call.
            DB = DBHelper.GetDatabase(CurrUserObj);
            // Declared outside the try so the finally block can dispose it whether or not
            // execution failed.
            DbCommand LoCmd = null;

            try
            {
                OracleParameter tcfilename1 = new OracleParameter();
                OracleParameter tcurl1 = new OracleParameter();
                OracleParameter tcmessage_output1 = new OracleParameter();
                OracleParameter tctotrec_deleted1 = new OracleParameter();
                string tcfilename = string.Empty;
                int tctotrec_deleted = 0;
                string tcmessage_output = string.Empty;
                string gln = string.Empty;
                string gcurl = string.Empty;
                string gerrmesg = string.Empty;
                loResponse = new DataTable();

                // The history text joins the option name, the transaction date in dd-MMM-yyyy form
                // and a fixed completion suffix.
                String LcLoginDetails = OptionName + " Get From Exchange " + ldTransactiondate.ToString("dd-MMM-yyyy") + " (Completed) ";
                new dalLDClassLibrary(CurrUserObj).OptionHistory("Exchange download end", LcLoginDetails, 12542, "Bit", lcExchCode, "", 0, true, 1);

                // An NCOLLSCRIPS value of 1 selects NsdlCollScripsExcelData, and any other value
                // selects IlliquiditydataCreate. The two procedures take different parameters, so
                // the later steps test NCOLLSCRIPS again.
                if (NCOLLSCRIPS == 1)
                    LoCmd = DB.GetStoredProcCommand("NsdlCollScripsExcelData");
                else
                    LoCmd = DB.GetStoredProcCommand("IlliquiditydataCreate");

                // Firm number and financial year are taken from CurrUserObj, not from the method
                // arguments.
                DB.AddInParameter(LoCmd, "tcfirmnum", DbType.String, CurrUserObj.FirmNumber);
                DB.AddInParameter(LoCmd, "tcfy", DbType.String, CurrUserObj.FinancialYear);
                DB.AddInParameter(LoCmd, "tcExchCode", DbType.String, lcExchCode);
                DB.AddInParameter(LoCmd, "tcfilename", DbType.String, lcFilename);
                // Only IlliquiditydataCreate receives the main file name.
                if (NCOLLSCRIPS != 1)
                    DB.AddInParameter(LoCmd, "tcmainfilename", DbType.String, lcmainfilename);
                DB.AddInParameter(LoCmd, "tcfolder", DbType.String, Directorypath);
                DB.AddInParameter(LoCmd, "tdTransactiondate", DbType.Date, ldTransactiondate);
                DB.AddInParameter(LoCmd, "tnapprovedscrip", DbType.Int32, lnApprovedscrip);

                if (NCOLLSCRIPS != 1)
                {
                    DataSet Lods = new DataSet();
                    // gln is the name of the ref-cursor output parameter. It is assigned just
                    // above, so the whitespace check below always passes.
                    gln = "SQLstring";
                    DB.AddOutParameter(LoCmd, "tcfilename", DbType.AnsiString, 2000);
                    DB.AddOutParameter(LoCmd, "tctotrec_deleted", DbType.Int32, 500);
                    DB.AddOutParameter(LoCmd, "tcmessage_output", DbType.AnsiString, 2000);

                    if (!string.IsNullOrWhiteSpace(gln))
                    {
                        ((OracleCommand)LoCmd).Parameters.Add(gln, OracleDbType.RefCursor, ParameterDirection.Output);
                        Lods = DB.ExecuteDataSet(LoCmd);

                        // If no table comes back, loResponse keeps the empty table created
                        // earlier.
                        if (Lods != null && Lods.Tables.Count > 0 && Lods.Tables[0] != null)
                            loResponse = Lods.Tables[0];
                    }

                    tcfilename = Convert.ToString(DB.GetParameterValue(LoCmd, "tcfilename"));
                    tctotrec_deleted = Convert.ToInt32(DB.GetParameterValue(LoCmd, "tctotrec_deleted"));
                    tcmessage_output = Convert.ToString(DB.GetParameterValue(LoCmd, "tcmessage_output"));

                    // A file is fetched only when the procedure returned a name. It is saved under
                    // the download path with that same name.
                    if (!string.IsNullOrWhiteSpace(tcfilename))
                    {
                        WebRequestput.Serverfiledownload("", tcfilename, "", bllBase.getDownloadPath() + tcfilename, m_DALInitconnection);
                        lcErrormessage = m_DALInitconnection.gcErrormessage;

                        // When the transfer result text starts with "Fa", the file named by
                        // tcmessage_output is also downloaded, and any error from that download is
                        // raised. Otherwise tcfilename is cleared, so the returned summary leaves
                        // it out.
                        if (!string.IsNullOrWhiteSpace(lcErrormessage) && lcErrormessage.Substring(0, 2) == "Fa")
                        {
                            WebRequestput.Serverfiledownload("", tcmessage_output, "", bllBase.getDownloadPath() + tcmessage_output, m_DALInitconnection);
                            lcErrormessage = m_DALInitconnection.gcErrormessage;

                            if (ErrorHelper.HasError(lcErrormessage))
                                throw new Exception(lcErrormessage);
                        }
                        else
                            tcfilename = "";

                        // Resets the shared result text so a later call does not read this
                        // transfer's message.
                        m_DALInitconnection.gcErrormessage = "";
                    }

                    // Example: file "a.txt", 3 records deleted and message "m.txt" give "Import
                    // Process a.txt 3 m.txt".
                    lcreturn = "Import Process " + tcfilename + " " + tctotrec_deleted.ToString() + " " + tcmessage_output;
                }
                else
                {
                    // NsdlCollScripsExcelData returns nothing that is read back.
                    DB.ExecuteNonQuery(LoCmd);
                    lcreturn = "Import Process completed successfully ";
                }
            }
            catch (Exception ex)
            {
                // Failures surface only as returned text, so callers must inspect the string.
                lcreturn = ex.Message;
            }
            finally
            {
                if (LoCmd != null)
                    LoCmd.Dispose();
            }

            return lcreturn;
        }

        /// <summary>
        /// Uploads a file through the transfer helper. It returns the helper's result text when
        /// ErrorHelper finds no error in it, and throws otherwise.
        /// </summary>
        public string UploadDataServer(string tcOutputlocation, string tcSourcefile, string tcFilename)
        {
            try
            {
                WebRequestput.Serverfileupload(tcOutputlocation, tcSourcefile, tcFilename, m_DALInitconnection);
                lcErrormessage = m_DALInitconnection.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }
                return lcErrormessage;
            }
            catch (Exception ex)
            {
                // The caller receives a plain Exception that carries only the message text of
                // whatever was thrown.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Runs one import procedure with no result set and returns a fixed success text. On any
        /// exception it returns the exception message instead.
        /// </summary>
        public string ImportNavDetails(string lstexcode, string lcFilename, string Directorypath, string OptionName,
            string tcExchOperation, string lcmainfilename, string tcFiletype)
        {
            string lcReturn = null;
            DB = DBHelper.GetDatabase(CurrUserObj);
            DbCommand LoCmd = null;

            try
            {
                string LcLoginDetails = "Get From Exchange (Completed)";
                new dalLDClassLibrary(CurrUserObj).OptionHistory("Exchange download end", LcLoginDetails, 2338, "Bit", lstexcode, "", 0, true, 1);

                // NAV files from exchange N or M go to the NSDL ISIN NAV procedure, which takes no
                // financial year. Every other combination goes to a collateral pool procedure.
                if (tcFiletype == "Nav" && (lstexcode == "N" || lstexcode == "M"))
                {
                    LoCmd = DB.GetStoredProcCommand("NSDL_ISIN_NAV_DataCreate");
                    DB.AddInParameter(LoCmd, "tcfirmnum", DbType.String, CurrUserObj.FirmNumber);
                    DB.AddInParameter(LoCmd, "tcExchCode", DbType.String, lstexcode);
                    DB.AddInParameter(LoCmd, "tcfilename", DbType.String, lcFilename);
                    DB.AddInParameter(LoCmd, "tcmainfilename", DbType.String, lcmainfilename);
                    DB.AddInParameter(LoCmd, "tcfolder", DbType.String, Directorypath);
                }
                else
                {
                    // The comparison is case-sensitive, so only exactly "FI" selects the final
                    // pool procedure. A null operation throws here, and the catch block returns
                    // that message.
                    if (tcExchOperation.Equals("FI"))
                        LoCmd = DB.GetStoredProcCommand("FinalCollateralPoolData");
                    else
                        LoCmd = DB.GetStoredProcCommand("CollateralPoolData");

                    DB.AddInParameter(LoCmd, "tcfirmnum", DbType.String, CurrUserObj.FirmNumber);
                    DB.AddInParameter(LoCmd, "tcfy", DbType.String, CurrUserObj.FinancialYear);
                    DB.AddInParameter(LoCmd, "tcExchCode", DbType.String, lstexcode);
                    DB.AddInParameter(LoCmd, "tcfilename", DbType.String, lcFilename);
                    DB.AddInParameter(LoCmd, "tcmainfilename", DbType.String, lcmainfilename);
                    DB.AddInParameter(LoCmd, "tcfolder", DbType.String, Directorypath);
                }

                // Runs whichever procedure the branches above prepared, with its parameters
                // already bound.
                DB.ExecuteNonQuery(LoCmd);
                lcReturn = "Import Process completed successfully ";
            }
            catch (Exception ex)
            {
                lcReturn = ex.Message;
            }
            finally
            {
                if (LoCmd != null)
                    LoCmd.Dispose();
            }

            return lcReturn;
        }
        #endregion
    }
}
