/*
 * Loads book-type transfer data into the database for three jobs. UpdateNoticeIssued collects
 * ISINs from a comma-separated file or from a passed list. It then array-binds them to one Oracle
 * command on gcon's connection inside a transaction, which either marks matching sdswmf rows with
 * status N or inserts SEGSCRIPSTATUS rows. updateBondscrips passes a file name to a
 * scripbookactive helper and turns a gcon error message or a blank result into an exception.
 * importSegregationalloresponse uploads a downloaded file and then runs the MFSS_SEGACQR stored
 * procedure through DB; it and UpdateNoticeIssued report success as the string 0 and end with
 * DBConnection.Kill.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;


namespace DAL
{
    public partial class dalNSEBooktypetransfer : DalDispose
    {
       
        /// <summary>
        /// Enterprise Library database that builds and runs the MFSS_SEGACQR stored-procedure
        /// command.
        /// </summary>
        Database DB;
        /// <summary>
        /// Connection holder: its gcConn carries the Oracle commands, and its gcErrormessage is
        /// read after helper calls to detect failures.
        /// </summary>
        Ldcommon.ldclasslibrary gcon;
        /// <summary>
        /// Current user; FirmNumber prefixes table and schema names inside the SQL text, and
        /// FirmNumber and FinancialYear are passed to the stored procedure.
        /// </summary>
        Model.modUser objUser;

        public string UpdateNoticeIssued(List<Model.BookTypeTransfer> lstScripUpdate, string tcFilename, string tcExch, string tcOpt)
        {
            Oracle.ManagedDataAccess.Client.OracleTransaction tran = null;
            Oracle.ManagedDataAccess.Client.OracleCommand lcmd = new Oracle.ManagedDataAccess.Client.OracleCommand();
            lcmd.Connection = gcon.gcConn;
            string lcErrMsg = string.Empty;
            List<String> lerror_lines_split_1 = new List<String>();
            List<String> symbol_code = new List<String>();
            if (tcOpt == "I")
            {
                string lcRow = string.Empty;
                string lcwritedata = string.Empty;
                System.IO.StreamReader tcFile = null;

                using (tcFile = System.IO.File.OpenText(tcFilename))
                {
                // The first line is read and discarded as a header in both exchange branches.
                string lineData = tcFile.ReadLine();
                if (tcExch == "N")
                {
                    while (!tcFile.EndOfStream)
                    {
                        lcRow = tcFile.ReadLine();
                        string[] excelheadings = lcRow.Split(new char[] { ',' });
                        // For exchange N a row counts only when its seventh column is exactly
                        // Active, and its first column is taken as the ISIN. A row with fewer than
                        // seven columns throws here, before the try block, so that exception
                        // reaches the caller instead of becoming the returned message.
                        if (excelheadings[6] == "Active")
                        {
                            lerror_lines_split_1.Add(excelheadings[0]);
                        }

                    }

                }
                else
                {
                    // For any other exchange a second line is skipped as well, and the fourth
                    // column of every remaining row is taken with no status filter.
                    string lineData1 = tcFile.ReadLine();
                    while (!tcFile.EndOfStream)
                    {
                        lcRow = tcFile.ReadLine();
                        string[] excelheadings = lcRow.Split(new char[] { ',' });
                        lerror_lines_split_1.Add(excelheadings[3]);

                    }

                }
                }
            }
            else
            {
                // Both lists are filled in step, so position n in each refers to the same item.
                foreach (Model.BookTypeTransfer item in lstScripUpdate)
                {
                    BookTypeTransfer objScripUpdate = item;
                    lerror_lines_split_1.Add(objScripUpdate.cSecISIN);
                    symbol_code.Add(objScripUpdate.cSecAppliSymbol);
                }
            }


            try
            {
                // An empty list skips the database work, leaving the empty string as the result.
                if (lerror_lines_split_1.Count > 0)
                {
                    if (tcOpt == "I")
                    {
                        tran = gcon.gcConn.BeginTransaction();
                        lcmd.Transaction = tran;
                        // Sets scrip_status to N for a bound ISIN only when no firm secMaster row
                        // for it has status S in SEGSCRIPSTATUS with opt_flag other than V, and
                        // the ISIN appears as a new_isin in chngisin. With FirmNumber 12 the table
                        // name becomes 12secMaster.
                        lcmd.CommandText = " UPDATE sdswmf " +
                                               " SET scrip_status = 'N' " +
                                               " WHERE sec_isin = :isin ";
                        lcmd.CommandText += " and NOT EXISTS (SELECT a.sec_isin ";
                        lcmd.CommandText = lcmd.CommandText + "\t\t\t\t\t\t\t\t\t\t\t\t\t\t\tFROM " + this.objUser.FirmNumber + "secMaster a,SEGSCRIPSTATUS b\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t \r\n                                                         WHERE a.sec_isin= b.sec_isin and  ";
                        lcmd.CommandText += "\t\t\t\t\t\t\t\t\t\t\t\t\t\t \t\t\t\t \t\t\t\t\t\t\t\t\t \r\n                                                        b.STATUS='S' and b.opt_flag!='V' AND A.sec_isin = sdswmf.sec_isin) ";
                        lcmd.CommandText += "\t\t\t\t\r\n                                   and exists(select a.scrip_sym                                                from sdswmf a                                                 where a.sec_isin=sdswmf.sec_isin) ";
                        lcmd.CommandText += "                                                and exists(select a.sec_isin  \t\t                                                        from chngisin a   \t                                                     where a.new_isin=sdswmf.sec_isin)";
                    }
                    else
                    {
                        // Logs the option use through a separate dalLDClassLibrary before the
                        // transaction is begun.
                        new dalLDClassLibrary(objUser).OptionHistory("E", "BOOK CLOSURE DIRECT", 32807, "NSE UPDATETYPE TRANSFER", "", "", 0, true, 1);
                        tran = gcon.gcConn.BeginTransaction();
                        lcmd.Transaction = tran;
                        // The not exists clauses stop the insert when the ISIN or symbol is
                        // already present in SEGSCRIPSTATUS, the firm's _seocache.secMaster,
                        // SECSYMNSEMAP or proothercp.
                        lcmd.CommandText = " INSERT INTO SEGSCRIPSTATUS (ISIN ,STATUS ,DATE_IMP ,SEC_ISIN,SCRIP_SYM) " +
                                                " SELECT :isin,:status,:date_imp,:sec_isin,:scrip_sym FROM dual";
                        lcmd.CommandText += "\r\n                        where not exists (SELECT sec_isin FROM SEGSCRIPSTATUS WHERE sec_isin=:sec_isin1)  ";
                        lcmd.CommandText = lcmd.CommandText + "\t\t\t\t\t\t\r\n                                and not exists (SELECT a.sec_isin \t\t\t\t\t\t\t\t\t\t\t\t\t\t\tFROM " + this.objUser.FirmNumber + "_seocache.secMaster a  \r\n                                 WHERE a.sec_code = :sec_isin2) ";
                        lcmd.CommandText += "\r\n                                   and not exists (SELECT ISIN \t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t      \t\t\t\t      \t\t\t\t\t\t\t\t \r\n                                      FROM SECSYMNSEMAP     \t\t\t\t\t      \t\t\t   WHERE isin=:isin3 and scrip_sym=:scrip_sym  or scrip_sym=:scrip_sym1 ) ";
                        lcmd.CommandText += "\r\n                                 and not exists (SELECT isin \t\t\t\r\n                                      FROM proothercp     \t\t\t      WHERE isin=:isin4)";
                    }
                    lcmd.CommandType = CommandType.Text;
                    // Parameters are matched to the SQL placeholders by name rather than by the
                    // order they are added.
                    lcmd.BindByName = true;
                    // Array binding: with three ISINs collected, the single ExecuteNonQuery runs
                    // the statement three times, each run using the values at the same position in
                    // the bound arrays.
                    lcmd.ArrayBindCount = Convert.ToInt32(lerror_lines_split_1.Count);


                    if (tcOpt == "I")
                    {
                        Oracle.ManagedDataAccess.Client.OracleParameter isin = new Oracle.ManagedDataAccess.Client.OracleParameter("isin", Oracle.ManagedDataAccess.Client.OracleDbType.Char);
                        // The array's length matches ArrayBindCount because both come from the
                        // same list.
                        isin.Value = lerror_lines_split_1.ToArray();
                        lcmd.Parameters.Clear();
                        lcmd.Parameters.Add(isin);
                        int li_ins_del = lcmd.ExecuteNonQuery();
                        tran.Commit();
                    }
                    else
                    {
                        // Records the file import with its full path under the download folder and
                        // its size; FileInfo.Length throws if that file is missing, which is
                        // caught below after the transaction has begun.
                        string sProc_ = new dalLDClassLibrary(objUser).setFileimpexpstat(DateTime.Now, "IMPORT ", bllBase.getDownloadPath() + tcFilename, "", "", 0, 0, 0, new System.IO.FileInfo(bllBase.getDownloadPath() + tcFilename).Length, DateTime.Now);

                        Oracle.ManagedDataAccess.Client.OracleParameter parameter_isin = new Oracle.ManagedDataAccess.Client.OracleParameter("isin", Oracle.ManagedDataAccess.Client.OracleDbType.Char);
                        Oracle.ManagedDataAccess.Client.OracleParameter parameter_sec_isin = new Oracle.ManagedDataAccess.Client.OracleParameter("sec_isin", Oracle.ManagedDataAccess.Client.OracleDbType.Char);
                        // The ISIN list is bound to isin and the symbol list to sec_isin, both as
                        // long as ArrayBindCount.
                        parameter_isin.Value = lerror_lines_split_1.ToArray();
                        parameter_sec_isin.Value = symbol_code.ToArray();

                        lcmd.Parameters.Clear();
                        lcmd.Parameters.Add(parameter_isin);
                        Oracle.ManagedDataAccess.Client.OracleParameter parameter_Symbol = lcmd.Parameters.Add(parameter_sec_isin);

                        int li_ins_del = lcmd.ExecuteNonQuery();
                        tran.Commit();
                    }
                    // 0 is the success marker callers receive.
                    lcErrMsg = "0";

                }
            }
            catch (Exception ex)
            {
                lcErrMsg = ex.Message;
                // tran is still null when the failure came before BeginTransaction, so there is
                // nothing to roll back.
                if (tran != null)
                    tran.Rollback();
            }
            finally
            {
                // Runs after success, failure and the empty-list case alike.
                DBConnection.Kill(gcon);
            }
            return lcErrMsg;

        }



        /// <summary>
        /// Returns the helper's output; throws when gcon holds an error message after the call, or
        /// when the output is blank or whitespace.
        /// </summary>
        public string updateBondscrips(string tcScripfilename)
        {
            string output = string.Empty;
            scripbookactivation.scripbookactive scripbookactive = new scripbookactivation.scripbookactive();
            output = scripbookactive.updateBondscrips(gcon, tcScripfilename);
            // The helper is disposed before either check can throw.
            scripbookactive.Dispose();
            scripbookactive = null;
            string gcErrormessage = gcon.gcErrormessage;
            if (ErrorHelper.HasError(gcErrormessage))
            {
                throw new Exception(gcErrormessage);
            }
            if (string.IsNullOrWhiteSpace(output)) throw new Exception("No bond scrips updated.");
            return output;
        }

        /// <summary>
        /// Returns 0 once the stored procedure has run, otherwise the exception message followed by
        /// its stack trace; exceptions from the steps inside the try are not thrown to the caller.
        /// </summary>
        public string importSegregationalloresponse(string tcCCcode, DateTime tdTransactiondate, string tcFilename, GetDirPath tcOutputlocation, string icUseraction = "I", string icMessageid = "")
        {
            DbCommand lcmd = null;
            string lcErrMsg = string.Empty;
            // A blank message id is replaced by the current local time in its default string form.
            icMessageid = string.IsNullOrWhiteSpace(icMessageid) ? DateTime.Now.ToString() : icMessageid;
            try
            {

                string lsLocalPath = bllBase.getDownloadPath();
                // This result is overwritten below by gcon's error message, which is the value
                // checked.
                string lcErrorMessage = DBConnection.Initconnection(this.objUser, this.gcon, "");

                // Uploads the file from the local download path under its own name; the outcome is
                // read from gcon.gcErrormessage on the next lines.
                ftpservertransfer.WebRequestput.Serverfileupload("", lsLocalPath + tcFilename
                                                                                            , tcFilename
                                                                                            , this.gcon);


                lcErrorMessage = this.gcon.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMessage)) throw new Exception(lcErrorMessage);

                lcmd = this.DB.GetStoredProcCommand("dbo.MFSS_SEGACQR");

                DB.AddInParameter(lcmd, "@firmno", DbType.String, this.objUser.FirmNumber);

                DB.AddInParameter(lcmd, "@financial_year", DbType.String, this.objUser.FinancialYear);
                DB.AddInParameter(lcmd, "@tcFilename", DbType.String, tcFilename);
                // The transaction date is sent as eight-digit text, year then month then day,
                // without separators.
                DB.AddInParameter(lcmd, "@ltrandt", DbType.String, tdTransactiondate.ToString("yyyyMMdd"));
                DB.AddInParameter(lcmd, "@tcOutputlocation", DbType.String, tcOutputlocation.DirPath);

                DB.AddInParameter(lcmd, "@tcCCcode", DbType.String, tcCCcode);
                DB.AddInParameter(lcmd, "@UserAction", DbType.String, icUseraction);
                DB.AddInParameter(lcmd, "@Messageid", DbType.String, icMessageid);

                int li_ins_del = DB.ExecuteNonQuery(lcmd);

                lcErrMsg = "0";
            }
            catch (Exception ex)
            {
                lcErrMsg = ex.Message + "\n " + ex.StackTrace;
            }
            finally
            {
                // gcon is killed whether the procedure succeeded or failed.
                DBConnection.Kill(gcon);
            }
            return lcErrMsg;
        }
    }
}
