/*
 * Builds a direct-deposit text file from a margin file stored as XML, keeping only clients whose
 * firm appears in the Oracle direct-deposit limits for the given firm filter. It runs its queries
 * on the open connection held in loLdcommon, writes one line per qualifying client with an amount
 * chosen by the formula type, and then records the file's statistics through loLdcommon. It
 * returns a table describing the produced file, or null with gcErrormessage set when it stops
 * early.
 */
using System;
using System.Data;
using System.IO;
using Ldcommon;
using System.Data.SqlClient;
using System.Reflection;
using Microsoft.Practices.EnterpriseLibrary.Data;

using Oracle.ManagedDataAccess.Client;
using System.Text.RegularExpressions;

namespace DAL
{
    /// <summary>
    /// Clas for Import / Export Prideren Files
    /// </summary>
    public partial class DALFtOdinMarginUpload : DalDispose
    {
        /// <summary>
        /// Writes the direct-deposit file for the firms in tcFirmfilter. On success it returns
        /// tblFilename holding one row whose file_name is the full output path. On failure
        /// tblFilename is null and gcErrormessage explains why.
        /// </summary>
        public void Priderendirectdeposit(string tcFirmfilter, string tcFilepath, out DataTable tblFilename, ldclasslibrary loLdcommon, string tcMarginfile,string  tcDirectdepositfile,string tcFormulatype,DateTime tdTransactiondate)
        {
            
            // The out parameter must be assigned on every path, so it starts as an empty table and
            // is set to null on each early exit.
            tblFilename = new DataTable();
            // The caller must open gcConn beforehand; this method never opens it.
            if (loLdcommon.gcConn.State != ConnectionState.Open)
            {
                loLdcommon.gcErrormessage = "DataBase Connection Is Closed";
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                    loLdcommon.gcConn.Close();
                tblFilename = null;
                return;
            }
            // A 32-bit process on a 64-bit operating system is refused before any query runs.
            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loLdcommon.gcErrormessage = "Application Should Run As x64";
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                    loLdcommon.gcConn.Close();
                tblFilename = null;
                return;
            }
            StreamWriter loStreamwriter = null;
            string lcSelect = string.Empty;
            try
            {
                // A target file name is required before any data is read or written.
                if (string.IsNullOrEmpty(tcDirectdepositfile))
                {
                    loLdcommon.gcErrormessage = "No Direct Deposit File Configured";
                    tblFilename = null;
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    return;
                }
                DataTable tdatamaster = new DataTable();
                // The margin file is loaded as XML. Its rows must carry firm_id and client_id,
                // plus the columns the chosen formula reads: varmargin, ledbal, crdbal, immargin,
                // Coverage or F&O.
                tdatamaster.ReadXml(tcMarginfile);

                string lcFirmfilrter = " and m.firm_id in " + tcFirmfilter.Replace("'", "''") + "";

                DataTable loTable = new DataTable();

                // tcFirmfilter is placed directly after "in", so it must already be a
                // parenthesised list of firm ids.
                lcSelect += @"select count(*) as recordcount";
                lcSelect = lcSelect + @" from  direct_deposit_limits m where 1=1 " + lcFirmfilrter;

                loLdcommon.moDataadapter = new OracleDataAdapter(lcSelect, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(loTable);

                string lcFirmcode = String.Empty;

                if (Convert.ToInt16(loTable.Rows[0]["recordcount"]) != 0)
                {
                   lcFirmcode = " and firm_id = hdr.firm_id";
                }
                 
                DataTable tbldirect = new DataTable();
                string LcFirmfilrter = " and m.firm_id in " + tcFirmfilter.Replace("'", "''") + "";

                // Joins code_master with the limits for the filtered firms. margin_amt takes
                // credit_amt when it is non-zero, else debit_amt, else 0; for example, credit 0
                // and debit 500 gives 500.
                lcSelect = " select distinct hdr.firm_id,7001 as cli_user_id, 'CLIRI2X' as cli_short_name ";

                lcSelect += @" ,case when nvl(m.credit_amt,0) !=0 then nvl(m.credit_amt,0) ";
                lcSelect += @"       when nvl(m.debit_amt,0) !=0 then nvl(m.debit_amt,0) else 0  end as margin_amt ";

                lcSelect += @"  from code_master  hdr ,direct_deposit_limits m where 1=1 ";

                lcSelect += LcFirmfilrter;

                lcSelect += @"   and m.firm_id = hdr.firm_id ";


                loLdcommon.moDataadapter = new OracleDataAdapter(lcSelect, loLdcommon.gcConn);
                int lnRecCount = loLdcommon.moDataadapter.Fill(tbldirect);
                  
                // With no matching firm, no file is created.
                if (tbldirect.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "No data Found for Direct Deposit File";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    tblFilename = null;
                    return;
                }


                // Keying on firm_id lets Rows.Find test firm membership. If two rows share a
                // firm_id, setting the key throws, and control passes to the catch block.
                tbldirect.PrimaryKey = new DataColumn[] { tbldirect.Columns["firm_id"] };

                string lcFolder;
                // An empty or blank path falls back to the user's temp folder.
                if (tcFilepath.Trim() == "")
                {
                    lcFolder = Path.GetTempPath();
                }
                else
                {
                    lcFolder= tcFilepath.Trim();
                }


                if (!Directory.Exists(lcFolder))
                {
                    // When the folder cannot be created, the method returns a null table.
                    if (!loLdcommon.Createdirectory(lcFolder))
                    {
                        tblFilename = null;
                        return;
                    }
                }
                string lcFilepath = lcFolder + "\\" + tcDirectdepositfile;
                // Fills tblFilename with the direct-deposit columns plus file_name and
                // ldgr_run_cnt. The next lines then add a row carrying the output path.
                lcSelect = @"select direct_deposit_details.*,' ' as file_name, 0 as ldgr_run_cnt ";
                lcSelect += @" from files left join direct_deposit direct_deposit_details ";
                lcSelect += @" on files.sno=1 and direct_deposit_details.sno=1 ";
                lcSelect += @" where  files.file_dwld_format='DIRECT_DEPOSIT_FILE' ";
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSelect, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(tblFilename);
               

                DataRow newRow = tblFilename.NewRow();
                newRow["file_name"] = lcFilepath;
                newRow["ldgr_run_cnt"] = 0;
                tblFilename.Rows.Add(newRow);
                // Any existing file at this path is overwritten. The header line is always
                // written, even when no client qualifies.
                loStreamwriter = new StreamWriter(lcFilepath);
                loStreamwriter.WriteLine("Client_IdDAmount");


                long lnTotalRecord = 0;
                long lnFilteredRecord = 0;

                for (int i = 0; i <= (tdatamaster.Rows.Count - 1); i++)
                {
                    // Every XML row is counted as total, whether or not it is written.
                    lnTotalRecord = lnTotalRecord + 1;
                    DataRow drFound = tbldirect.Rows.Find(new object[] { tdatamaster.Rows[i]["firm_id"] });
                    if (drFound != null)
                    {
                        // Matching is case-sensitive after trimming. A formula type outside the
                        // four cases writes no lines, but the file and its statistics are still
                        // produced.
                        String lcFormulatype = tcFormulatype.Trim();
                         
                        switch (lcFormulatype)
                        {
                            // The amount is varmargin + ledbal + crdbal, and it is written only
                            // when non-zero. For example, 100 + (-40) + 0 gives the line
                            // "<client_id>D60".
                            case "VARMARGIN":
                                {
                                    if (
                                        (Convert.ToDouble(tdatamaster.Rows[i]["varmargin"])
                                        + Convert.ToDouble(tdatamaster.Rows[i]["ledbal"])
                                        + Convert.ToDouble(tdatamaster.Rows[i]["crdbal"])) != 0
                                        )
                                    {
                                        loStreamwriter.WriteLine(Convert.ToString(tdatamaster.Rows[i]["client_id"]).Trim() + "D" + Convert.ToString(Convert.ToDouble(tdatamaster.Rows[i]["varmargin"]) + Convert.ToDouble(tdatamaster.Rows[i]["ledbal"]) + Convert.ToDouble(tdatamaster.Rows[i]["crdbal"])));
                                        lnFilteredRecord = lnFilteredRecord + 1; 
                                    }
                                    break;
                                }
                            // The immargin value is written for every matched client, including
                            // zero amounts.
                            case "IMMARGIN":
                                {
                                    loStreamwriter.WriteLine(Convert.ToString(tdatamaster.Rows[i]["client_id"]).Trim() + "D" + Convert.ToString(Convert.ToDouble(tdatamaster.Rows[i]["immargin"])));
                                    lnFilteredRecord = lnFilteredRecord + 1;
                                    break;
                                }
                            case "COVERAGE":
                                {
                                    // When the margin file lacks a Coverage column, nothing is
                                    // written for this formula.
                                    if (tdatamaster.Columns.Contains("Coverage"))
                                    
                                    {
                                        loStreamwriter.WriteLine(Convert.ToString(tdatamaster.Rows[i]["client_id"]).Trim() + "D" + Convert.ToString(Convert.ToDouble(tdatamaster.Rows[i]["Coverage"])));
                                        lnFilteredRecord = lnFilteredRecord + 1;
                                    }
                                    break;
                                }
                            case "INSURANCE":
                                {
                                    // The amount is varmargin - ledbal - Coverage + F&O, and its
                                    // negation is written when non-zero. For example, 50 - 20 - 10
                                    // + 5 = 25 is written as "D-25".
                                    if (
                                        (Convert.ToDouble(tdatamaster.Rows[i]["varmargin"])
                                        + (Convert.ToDouble(tdatamaster.Rows[i]["ledbal"]) * -1)
                                        + (Convert.ToDouble(tdatamaster.Rows[i]["Coverage"]) * -1)
                                        + Convert.ToDouble(tdatamaster.Rows[i]["F&O"])) != 0
                                        )
                                    {
                                        loStreamwriter.WriteLine(Convert.ToString(tdatamaster.Rows[i]["client_id"]).Trim() + "D" + Convert.ToString(((Convert.ToDouble(tdatamaster.Rows[i]["varmargin"]) + (Convert.ToDouble(tdatamaster.Rows[i]["ledbal"]) * -1) + (Convert.ToDouble(tdatamaster.Rows[i]["Coverage"]) * -1) + Convert.ToDouble(tdatamaster.Rows[i]["F&O"])) * -1)));
                                        lnFilteredRecord = lnFilteredRecord + 1;
                                    }
                                    break;
                                }
                                                        
                        }
                    }
                }


                // The writer is closed first so that the file length and last-write time read next
                // reflect the flushed content.
                loStreamwriter.Close();

           


                // Records the transaction date, path, total and written counts, file size and
                // write time through loLdcommon.
                string lcReturn = loLdcommon.setUserImportFilesstat(tdTransactiondate, "03", lcFilepath, "",  "", 0, lnTotalRecord, lnFilteredRecord, new FileInfo(lcFilepath).Length, File.GetLastWriteTime(lcFilepath), 0, 0d);

                // An empty error message signals success to the caller.
                loLdcommon.gcErrormessage = "";
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                    loLdcommon.gcConn.Close();



            }
            catch (Exception loException)
            {
                // The number following ":line" in the stack trace is extracted for the message. It
                // stays 0 when the trace has none.
                int LineNumber = 0;
                if (Regex.IsMatch(loException.StackTrace, @":line \d+"))
                {
                    if (Regex.Match(loException.StackTrace, @":line \d+").Index > 0)
                    {
                        LineNumber = Convert.ToInt32(Regex.Match(loException.StackTrace, @":line (\d+)").Groups[1].Value);
                    }
                }
                
                // The writer is closed so that the partly written file is released.
                if (loStreamwriter != null)
                    loStreamwriter.Close();

                loLdcommon.gcErrormessage = "Error: " + loException.Message + System.Environment.NewLine + "" + "Method: " + MethodBase.GetCurrentMethod().Name + " - " + LineNumber;
                // The log receives the last SQL text built in lcSelect, which identifies the query
                // that was running or last ran.
                loLdcommon.WriteToErrorLog("In ftdirectdeposit.Prideren.cs ", loException.StackTrace, loLdcommon.gcErrormessage, tcFirmfilter, "",lcSelect);
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                    loLdcommon.gcConn.Close();
            }
        }
    }
}
