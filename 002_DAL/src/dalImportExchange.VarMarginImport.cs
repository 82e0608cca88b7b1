/*
 * Imports a variable-margin (VaR) file by choosing one of several Oracle stored procedures from
 * the operation, the group name and flags on the exchange settings, then binding the firm,
 * financial year, exchange, file paths and transaction date to it. Each branch sets three locals
 * that drive the rest of the method: the command, a procedure name and the name of a ref-cursor
 * output parameter. When a procedure name is set, one shared block adds output parameters, runs
 * the command, copies the first cursor table into the out DataTable and reads back an error text,
 * an error number and a batch name. A non-blank error text is treated as a server file name to
 * download through the connection object, and the download message is kept in the shared
 * lcErrormessage field. The method reports problems through its returned text rather than
 * throwing, because every exception is caught and its message is returned.
 */
using System;
using System.Data;
using System.Data.Common;
using Model;
using Oracle.ManagedDataAccess.Client;
using ftpservertransfer;

namespace DAL
{
    public partial class dalImportExchange : DalDispose
    {
        /// <summary>
        /// Returns "No Error" when the chosen branch runs its own procedure. Otherwise it returns a
        /// summary of the three output values, or an exception message on failure; loResponse is
        /// never null for the caller.
        /// </summary>
        public string ImportVarMargin(string ExchCode, string Operation, string GroupName, string FileName, string Directorypath, DateTime tdTransaction, double lnMutvarpercentage, int lnMutualfundHc, int lnapprovedfile, int lnExchcut, int lnT2TScrips, ExchSpanMarginSC lstExch, out DataTable loResponse)
        {
            string retMsg = string.Empty;
            // This value is both the name given to the ref-cursor output parameter and a switch:
            // while it is blank, no cursor is added and the command runs through ExecuteNonQuery.
            string tcBatchvarpath = string.Empty;
            // The out table is set before any work, so callers get an empty table when there is no
            // cursor, no rows or an exception.
            loResponse = new DataTable();

            // DB is a shared field reassigned on every call, so it always targets the current
            // user's database.
            DB = DBHelper.GetDatabase(CurrUserObj);

            // The command stays null until a branch builds it; the finally block disposes it only
            // if it was created.
            DbCommand cmd = null;
            // The procedure name is used in log lines and as the signal that the shared
            // execute-and-read block below should run. The CURR branches leave it empty because
            // they execute their own command.
            string ProcedureName = string.Empty;

            try
            {
                // The mutual fund haircut case is checked before every exchange flag. It is the
                // only branch that passes MUTVARPERCENTAGE, and it does not pass the approved-file
                // or T2T flags.
                if (lnMutualfundHc == 1)
                {
                    tcBatchvarpath = "RESULTSET";
                    ProcedureName = "USP_IMPEXVARMOCHC";
                    cmd = DB.GetStoredProcCommand("USP_IMPEXVARMOCHC");
                    DB.AddInParameter(cmd, "ACODE", DbType.String, CurrUserObj.FirmNumber);
                    DB.AddInParameter(cmd, "FYCODE", DbType.String, CurrUserObj.FinancialYear);
                    DB.AddInParameter(cmd, "tcExchcode", DbType.String, ExchCode);
                    DB.AddInParameter(cmd, "tcFilename", DbType.String, FileName);
                    DB.AddInParameter(cmd, "tcOriginalpath", DbType.String, lstExch.tcOriginalPath);
                    DB.AddInParameter(cmd, "tcLocalpath", DbType.String, Directorypath);
                    // Formatting to dd-MMM-yyyy and parsing the result back removes the time of
                    // day, so 14:30 on a date becomes midnight of that date. Both steps use the
                    // current culture.
                    DB.AddInParameter(cmd, "tdTransactDate", DbType.Date, Convert.ToDateTime(tdTransaction.ToString("dd-MMM-yyyy")));
                    DB.AddInParameter(cmd, "MUTVARPERCENTAGE", DbType.Double, lnMutvarpercentage);
                }
                else
                {
                    // The corporate bond flag alone selects this branch. The Nifty scrip flag
                    // counts only for a "load" with one of the four listed group codes, so
                    // NNIFTYSCRIP=1 with Operation "clear" falls through to the clear branch.
                    if (lstExch.NCORPBOND == 1 || (lstExch.NNIFTYSCRIP == 1 && (Operation == "load" && (lstExch.GROUPCODE == "NSEATRDFIIR1" || lstExch.GROUPCODE == "NSEATRDFIIR2" || lstExch.GROUPCODE == "NSEATRDFIIR4" || lstExch.GROUPCODE == "NSEAT3TIERR6"))))
                    {
                        tcBatchvarpath = "RESULTSET";

                        // If both flags are set, the corporate bond procedure takes priority over
                        // the Nifty one.
                        if (lstExch.NCORPBOND == 1)
                        {
                            cmd = DB.GetStoredProcCommand("USP_IMPEXCORPBOND");
                            ProcedureName = "USP_IMPEXCORPBOND";
                        }
                        else
                        {
                            ProcedureName = "USP_IMPEXINEXEXT";
                            cmd = DB.GetStoredProcCommand("USP_IMPEXINEXEXT");
                        }

                        DB.AddInParameter(cmd, "ACODE", DbType.String, CurrUserObj.FirmNumber);
                        DB.AddInParameter(cmd, "FYCODE", DbType.String, CurrUserObj.FinancialYear);
                        DB.AddInParameter(cmd, "tcExchcode", DbType.String, ExchCode);
                        DB.AddInParameter(cmd, "tcFilename", DbType.String, FileName);
                        DB.AddInParameter(cmd, "tcOriginalpath", DbType.String, lstExch.tcOriginalPath);
                        DB.AddInParameter(cmd, "tcLocalpath", DbType.String, Directorypath);
                        DB.AddInParameter(cmd, "tdTransactDate", DbType.Date, Convert.ToDateTime(tdTransaction.ToString("dd-MMM-yyyy")));
                        DB.AddInParameter(cmd, "lnapprovedfile", DbType.Int64, lnapprovedfile);
                        DB.AddInParameter(cmd, "lnT2TScrips", DbType.Int64, lnT2TScrips);
                    }
                    else if (Operation == "clear")
                    {
                        // For a clear, an lnExchcut of zero selects a procedure that returns a
                        // message cursor and searches by group code. Any other value selects one
                        // that returns a result-set cursor and takes the T2T flag.
                        if (lnExchcut == 0)
                        {
                            tcBatchvarpath = "RESULTMSG";
                            ProcedureName = "USP_IMPEXPREHOUCLEAR";
                            cmd = DB.GetStoredProcCommand("USP_IMPEXPREHOUCLEAR");
                            DB.AddInParameter(cmd, "tcFilename", DbType.String, FileName);
                            DB.AddInParameter(cmd, "tcOriginalpath", DbType.String, lstExch.tcOriginalPath);
                            DB.AddInParameter(cmd, "tcLocalpath", DbType.String, Directorypath);
                            DB.AddInParameter(cmd, "ACODE", DbType.String, CurrUserObj.FirmNumber);
                            DB.AddInParameter(cmd, "FYCODE", DbType.String, CurrUserObj.FinancialYear);
                            DB.AddInParameter(cmd, "tcExchcode", DbType.String, ExchCode);
                            DB.AddInParameter(cmd, "tcBATCHVARNAMETOSEARCH", DbType.String, lstExch.GROUPCODE);
                            DB.AddInParameter(cmd, "tdTransactDate", DbType.Date, Convert.ToDateTime(tdTransaction.ToString("dd-MMM-yyyy")));
                        }
                        else
                        {
                            tcBatchvarpath = "RESULTSET";
                            ProcedureName = "USP_IMPEXNSECLEAR%%";
                            cmd = DB.GetStoredProcCommand("USP_IMPEXNSECLEAR%%");
                            DB.AddInParameter(cmd, "ACODE", DbType.String, CurrUserObj.FirmNumber);
                            DB.AddInParameter(cmd, "FYCODE", DbType.String, CurrUserObj.FinancialYear);
                            DB.AddInParameter(cmd, "tcExchcode", DbType.String, ExchCode);
                            DB.AddInParameter(cmd, "tcFilename", DbType.String, FileName);
                            DB.AddInParameter(cmd, "tcOriginalpath", DbType.String, lstExch.tcOriginalPath);
                            DB.AddInParameter(cmd, "tcLocalpath", DbType.String, Directorypath);
                            DB.AddInParameter(cmd, "tdTransactDate", DbType.Date, Convert.ToDateTime(tdTransaction.ToString("dd-MMM-yyyy")));
                            DB.AddInParameter(cmd, "lnT2TScrips", DbType.Int64, lnT2TScrips);
                        }
                    }
                    else if (Operation == "load" && GroupName == "CURR")
                    {
                        // A CURR load runs at once through ExecuteNonQuery and passes lnExchcut as
                        // the Int16 SEGMENT. Because the procedure name stays empty, no output
                        // parameters are read and the method returns "No Error".
                        cmd = DB.GetStoredProcCommand("USP_IMPEXNSECD_SPAN_CURR%%");
                        DB.AddInParameter(cmd, "tcFilename", DbType.String, FileName);
                        DB.AddInParameter(cmd, "tcOriginalpath", DbType.String, lstExch.tcOriginalPath);
                        DB.AddInParameter(cmd, "tcLocalpath", DbType.String, Directorypath);
                        DB.AddInParameter(cmd, "ACODE", DbType.String, CurrUserObj.FirmNumber);
                        DB.AddInParameter(cmd, "FYCODE", DbType.String, CurrUserObj.FinancialYear);
                        DB.AddInParameter(cmd, "tcExchcode", DbType.String, ExchCode);
                        DB.AddInParameter(cmd, "tcBATCHVARNAMETOSEARCH", DbType.String, lstExch.GROUPCODE);
                        DB.AddInParameter(cmd, "tdTransactDate", DbType.Date, Convert.ToDateTime(tdTransaction.ToString("dd-MMM-yyyy")));
                        DB.AddInParameter(cmd, "SEGMENT", DbType.Int16, lnExchcut);
                        // Because the command runs here without the shared output parameters, any
                        // error the procedure reports is not read back by this method.
                        int numoutput = DB.ExecuteNonQuery(cmd);
                    }
                    else if (Operation == "load")
                    {
                        if (GroupName == "CURR")
                        {
                            cmd = DB.GetStoredProcCommand("USP_BSE_IMPEXVAR_SPAN_CURR%%");
                            DB.AddInParameter(cmd, "tcFilename", DbType.String, FileName);
                            DB.AddInParameter(cmd, "tcOriginalpath", DbType.String, lstExch.tcOriginalPath);
                            DB.AddInParameter(cmd, "tcLocalpath", DbType.String, Directorypath);
                            DB.AddInParameter(cmd, "ACODE", DbType.String, CurrUserObj.FirmNumber);
                            DB.AddInParameter(cmd, "FYCODE", DbType.String, CurrUserObj.FinancialYear);
                            DB.AddInParameter(cmd, "tcExchcode", DbType.String, ExchCode);
                            DB.AddInParameter(cmd, "tcBATCHVARNAMETOSEARCH", DbType.String, lstExch.GROUPCODE);
                            DB.AddInParameter(cmd, "tdTransactDate", DbType.Date, Convert.ToDateTime(tdTransaction.ToString("dd-MMM-yyyy")));
                            DB.AddInParameter(cmd, "SEGMENT", DbType.Int16, lnExchcut);
                            DB.ExecuteNonQuery(cmd);
                        }

                        else if (lnExchcut == 0 && lnapprovedfile == 0 && lnT2TScrips == 0)
                        {
                            // This case applies only when lnExchcut, lnapprovedfile and
                            // lnT2TScrips are all zero. The result comes back through a cursor
                            // named RESULTMSG.
                            tcBatchvarpath = "RESULTMSG";
                            ProcedureName = "USP_IMPEXPREHOUCLEAR";
                            cmd = DB.GetStoredProcCommand("USP_IMPEXVARMATURECLEAR");
                            DB.AddInParameter(cmd, "tcFilename", DbType.String, FileName);
                            DB.AddInParameter(cmd, "tcOriginalpath", DbType.String, lstExch.tcOriginalPath);
                            DB.AddInParameter(cmd, "tcLocalpath", DbType.String, Directorypath);
                            DB.AddInParameter(cmd, "ACODE", DbType.String, CurrUserObj.FirmNumber);
                            DB.AddInParameter(cmd, "FYCODE", DbType.String, CurrUserObj.FinancialYear);
                            DB.AddInParameter(cmd, "tcExchcode", DbType.String, ExchCode);
                            DB.AddInParameter(cmd, "tcBATCHVARNAMETOSEARCH", DbType.String, lstExch.GROUPCODE);
                            DB.AddInParameter(cmd, "tdTransactDate", DbType.Date, Convert.ToDateTime(tdTransaction.ToString("dd-MMM-yyyy")));
                        }
                        else
                        {
                            // Any non-zero value among lnExchcut, lnapprovedfile and lnT2TScrips
                            // leads here. For example, lnapprovedfile=1 with the other two at zero
                            // runs this procedure with both flags bound.
                            tcBatchvarpath = "RESULTSET";
                            ProcedureName = "USP_IMPEXVARMATURE";
                            cmd = DB.GetStoredProcCommand("USP_IMPEXVARMATURE");
                            DB.AddInParameter(cmd, "ACODE", DbType.String, CurrUserObj.FirmNumber);
                            DB.AddInParameter(cmd, "FYCODE", DbType.String, CurrUserObj.FinancialYear);
                            DB.AddInParameter(cmd, "tcExchcode", DbType.String, ExchCode);
                            DB.AddInParameter(cmd, "tcFilename", DbType.String, FileName);
                            DB.AddInParameter(cmd, "tcOriginalpath", DbType.String, lstExch.tcOriginalPath);
                            DB.AddInParameter(cmd, "tcLocalpath", DbType.String, Directorypath);
                            DB.AddInParameter(cmd, "tdTransactDate", DbType.Date, Convert.ToDateTime(tdTransaction.ToString("dd-MMM-yyyy")));
                            DB.AddInParameter(cmd, "lnapprovedfile", DbType.Int64, lnapprovedfile);
                            DB.AddInParameter(cmd, "lnT2TScrips", DbType.Int64, lnT2TScrips);
                        }
                    }
                    else
                    {
                        // This branch catches any operation other than "load" or "clear",
                        // including null. The message-style clear procedure runs only when
                        // lnExchcut and NICLVAR are both zero.
                        if (lnExchcut == 0 && lstExch.NICLVAR == 0)
                        {
                            tcBatchvarpath = "RESULTMSG";
                            ProcedureName = "USP_IMPEXVARMARGINCLEAR";
                            cmd = DB.GetStoredProcCommand("USP_IMPEXVARMARGINCLEAR");
                            DB.AddInParameter(cmd, "tcFilename", DbType.String, FileName);
                            DB.AddInParameter(cmd, "tcOriginalpath", DbType.String, lstExch.tcOriginalPath);
                            DB.AddInParameter(cmd, "tcLocalpath", DbType.String, Directorypath);
                            DB.AddInParameter(cmd, "ACODE", DbType.String, CurrUserObj.FirmNumber);
                            DB.AddInParameter(cmd, "FYCODE", DbType.String, CurrUserObj.FinancialYear);
                            DB.AddInParameter(cmd, "tcExchcode", DbType.String, ExchCode);
                            DB.AddInParameter(cmd, "tcBATCHVARNAMETOSEARCH", DbType.String, lstExch.GROUPCODE);
                            DB.AddInParameter(cmd, "tdTransactDate", DbType.Date, Convert.ToDateTime(tdTransaction.ToString("dd-MMM-yyyy")));
                        }
                        else
                        {
                            tcBatchvarpath = "RESULTSET";
                            // NICLVAR=1 selects the general VaR margin procedure. Any other value
                            // reaching here, for example lnExchcut=1 with NICLVAR=0, selects the
                            // SPN procedure.
                            if (lstExch.NICLVAR == 1)
                            {
                                ProcedureName = "USP_IMPEXVARMARGIN";
                                cmd = DB.GetStoredProcCommand("USP_IMPEXVARMARGIN");
                            }
                            else
                            {
                                ProcedureName = "USP_IMPEXVARMAR_SPN_PR_WOCK";
                                cmd = DB.GetStoredProcCommand("USP_IMPEXVARMAR_SPN_PR_WOCK");
                            }

                            // Only this branch logs a start time before binding parameters. The
                            // other branches log only around execution.
                            bllBase.WriteLog("ImportVarMargin", ProcedureName + " StartTime : " + DateTime.Now.ToString());

                            DB.AddInParameter(cmd, "ACODE", DbType.String, CurrUserObj.FirmNumber);
                            DB.AddInParameter(cmd, "FYCODE", DbType.String, CurrUserObj.FinancialYear);
                            DB.AddInParameter(cmd, "tcExchcode", DbType.String, ExchCode);
                            DB.AddInParameter(cmd, "tcFilename", DbType.String, FileName);
                            DB.AddInParameter(cmd, "tcOriginalpath", DbType.String, lstExch.tcOriginalPath);
                            DB.AddInParameter(cmd, "tcLocalpath", DbType.String, Directorypath);
                            DB.AddInParameter(cmd, "tdTransactDate", DbType.Date, Convert.ToDateTime(tdTransaction.ToString("dd-MMM-yyyy")));
                            DB.AddInParameter(cmd, "lnT2TScrips", DbType.Int64, lnT2TScrips);
                        }
                    }
                }

                // This default survives only when no shared execution happens, because the summary
                // below overwrites it.
                retMsg = "No Error";
                if (!string.IsNullOrWhiteSpace(ProcedureName))
                {
                    // The OUTPUT parameters are defined
                    DB.AddOutParameter(cmd, "opError", DbType.AnsiString, 2000);
                    // Output values are read by these exact names after execution, so the
                    // procedures must declare matching output parameters.
                    DB.AddOutParameter(cmd, "opErrorNo", DbType.Int32, 500);
                    // The batch name output is the server file fetched in the second download
                    // below.
                    DB.AddOutParameter(cmd, "tcBatchvarName", DbType.AnsiString, 2000);

                    DataSet ds = new DataSet();

                    // Check if tcBatchvarpath is not a white-space
                    if (!string.IsNullOrWhiteSpace(tcBatchvarpath))
                    {
                        // WriteLog
                        bllBase.WriteLog("ImportVarMargin", ProcedureName + " Before :  " + DateTime.Now.ToString());

                        ((OracleCommand)cmd).Parameters.Add(tcBatchvarpath, OracleDbType.RefCursor, ParameterDirection.Output);

                        // Executes the database control
                        ds = DB.ExecuteDataSet(cmd);

                        // Only the first table of the DataSet is exposed; any further tables it
                        // holds are not returned to the caller.
                        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0] != null)
                            loResponse = ds.Tables[0];

                        // WriteLog
                        bllBase.WriteLog("ImportVarMargin", ProcedureName + " After : " + DateTime.Now.ToString());
                    }
                    else
                        // Returns the number of rows affected
                        DB.ExecuteNonQuery(cmd);


                    // Extracts the data from the output parameter
                    string myerormessage = Convert.ToString(DB.GetParameterValue(cmd, "opError"));
                    // Convert.ToString turns a DBNull text output into an empty string.
                    // Convert.ToInt32 on a DBNull error number throws, and the catch block turns
                    // that into the returned message.
                    int myerrornumber = Convert.ToInt32(DB.GetParameterValue(cmd, "opErrorNo"));
                    string mytcBatchvarNameToSearch = Convert.ToString(DB.GetParameterValue(cmd, "tcBatchvarName"));

                    // WriteLog
                    bllBase.WriteLog("ImportVarMargin", ProcedureName + " myerormessage : " +
                        myerormessage + " myerrornumber : "
                        + myerrornumber.ToString() + " mytcBatchvarNameToSearch : "
                        + mytcBatchvarNameToSearch + DateTime.Now.ToString());

                    // A non-blank error text is used as a file name. It is downloaded from the
                    // server into the local download path, and the connection object reports the
                    // outcome in gcErrormessage.
                    if (!string.IsNullOrWhiteSpace(myerormessage))
                    {
                        // Download the specified File
                        WebRequestput.Serverfiledownload("", myerormessage, "", bllBase.getDownloadPath() + myerormessage, m_DALInitconnection);
                        // The download outcome is stored in a field shared by the class, so later
                        // calls on this instance see the latest value.
                        lcErrormessage = m_DALInitconnection.gcErrormessage;

                        // The batch file is fetched only when the first download's message is
                        // non-blank and passes this check. In every other case the error text is
                        // blanked, so the returned summary carries no file name.
                        if (!string.IsNullOrWhiteSpace(lcErrormessage) && lcErrormessage.Substring(0, 2) == "1")
                        {
                            // Download the specified File
                            WebRequestput.Serverfiledownload("", mytcBatchvarNameToSearch, "", bllBase.getDownloadPath() + mytcBatchvarNameToSearch, m_DALInitconnection);
                            lcErrormessage = m_DALInitconnection.gcErrormessage;

                            // If file is not downloaded
                            if (ErrorHelper.HasError(lcErrormessage))
                            {
                                // A failed batch download is raised here and caught below, so the
                                // caller receives its message as the return value. The command is
                                // still disposed.
                                throw new Exception(lcErrormessage);
                            }
                        }
                        else
                            myerormessage = "";
                    }
                    // The Result
                    retMsg = "myerormessage:" + myerormessage + " myerrornumber:" + myerrornumber.ToString() + " mytcBatchvarNameToSearch:" + mytcBatchvarNameToSearch;

                    // WriteLog
                    bllBase.WriteLog("ImportVarMargin", ProcedureName + " Final code : " + retMsg + " End" + DateTime.Now.ToString());
                }
            }
            catch (Exception ex)
            {
                // Any failure in building, running or reading the command ends up as the returned
                // text. loResponse keeps whatever table it held at that moment.
                retMsg = ex.Message;
            }
            finally
            {
                // Disposal runs on both the success and failure paths. It is skipped when no
                // branch created a command.
                if (cmd != null)
                    cmd.Dispose();
            }

            // Callers must inspect this text to tell success from failure, because the method does
            // not rethrow.
            return retMsg;
        }
    }
}
