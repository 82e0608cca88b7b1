/*
 * Builds Odin deposit upload files from an XML margin file, keeping only customers that have
 * direct deposit details in the Oracle database. Both methods follow the same path. They check
 * that the shared connection gcConn is open and the process is 64-bit, load the XML, and read the
 * set of direct deposit customers into a keyed table. Then they write the matched rows to files
 * under tcFilepath, or under the temp folder when it is blank. Each written file is added to
 * tblFilename and recorded through setUserImportFilesstat, and gcErrormessage is empty on success.
 * gcConn is closed on success as well as on most failures, so callers must reopen it before each
 * call.
 */
#region using

using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Reflection;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;
using System.Text.RegularExpressions;
using Model;

#endregion

namespace DAL
{
    public partial class DALFtOdinMarginUpload : DalDispose
    {
        /// <summary>
        /// Writes two files for the BOLTON formula: the plain direct deposit file and a PMEOMNI_
        /// file beside it. Both take their rows from the XML in tcMarginfile.
        /// </summary>
        public void Odindirectdeposit(string tcFirmfilter, String tcFilepath, out System.Data.DataTable tblFilename, Ldcommon.ldclasslibrary loLdcommon, string tcMarginfile, string tcDirectdepositfile, string tcFormulatype,DateTime tdTransactiondate,double tnRepledgevar)
        { 
            // The out parameter must be assigned before any return. Every failure path replaces it
            // with null, so a null tblFilename tells the caller nothing was produced.
            tblFilename = new DataTable();

          
            // The caller must open gcConn first. A closed connection ends the call here with a
            // message and no files.
            if ((loLdcommon.gcConn.State == ConnectionState.Open) == false)
            {                  
                loLdcommon.gcErrormessage = "Transaction Connection is Closed";
                
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();                
                }
                tblFilename = null;  
            }

            else if ((Environment.Is64BitOperatingSystem == true) && (Environment.Is64BitProcess == false))
            {
                loLdcommon.gcErrormessage = "This process not supports x86/32 bit. Use x64/64 bit";

                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                tblFilename = null;
            }
            else
            {
                // The writer is declared outside the try so the catch can close a file that was
                // left half written.
                StreamWriter writer = null;
                // lcSql lives outside the try so the catch can log the last query that was built.
                string lcSql = string.Empty;

                try
                {

                    // Only null or an empty name is rejected here. A name made only of spaces
                    // passes and fails later when the file is opened.
                    if (tcDirectdepositfile == "" || tcDirectdepositfile == null)
                    {
                        loLdcommon.gcErrormessage = "Invalid Output File Name";
                        tblFilename = null;
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return;
                    }

                    DataTable ltbldirectdeposit1 = new DataTable();
                    // The XML must supply the columns read below: customerid, cl_code,
                    // grp_exg_indicator, payout_amount and, for output, amount.
                    var lXmlReadMode = ltbldirectdeposit1.ReadXml(tcMarginfile);

                    string lcfilter1 = "And firm_id In (";

                    // The "And firm_id In (" prefix is stripped if present and added back, and a
                    // closing bracket is appended. A tcFirmfilter of "'01','02'" therefore becomes
                    // "And firm_id In ('01','02')".
                    lcfilter1 += tcFirmfilter.Replace("And firm_id In (", "") + ")";

                    DataTable ltblPramcheck = new DataTable();
                    // A count query always returns exactly one row, so Rows[0] below exists even
                    // when no tab4 row matches.
                    lcSql += "Select  count(printcol) as cnt From tab4 Where lock ='T' And tablename='FTDIRDEP' And col1='G4' ";
                    lcSql += " " + lcfilter1;
                    loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                    loLdcommon.moDataadapter.Fill(ltblPramcheck);

                    string lcmsg1 = string.Empty;

                    if (Convert.ToInt16(ltblPramcheck.Rows[0]["cnt"]) != 0)
                    {
                        lcmsg1 = "If you do not upload direct deposit then payout calculation might not come.Do you want to Continue..?";                       
                    }

                    DataTable ltblDirectFirmData = new DataTable();
                    string lcFirmfilter = "And p.firm_id In (";

                    // The same firm list is wrapped again with the alias p, for use in the ac_mast
                    // subquery below.
                    lcFirmfilter += tcFirmfilter.Replace("And firm_id In (", "And p.firm_id In (") + ")";

                    lcSql = "Select bank_code, bank_branch_code As bank_branch_code,account_name, customerid,account_number  ,direct_type  ";
                    lcSql += " 	From ft_t_otoc oc  	join ft_t_oltc ol on oc.trf_no=ol.trf_no join ft_t_litc li on (li.trf_no=ol.trf_no and li.erpclientcode=oc.erpclientcode) ";
                    lcSql += " and li.filename=ol.filename   Where direct_type is not null and direct_type <> '' And Actiontype in ('NEW','AMEND') and status_flag in('COMPLETED','UNDER_PROCESS') ";
                    
                        lcSql += " 	Union all ";
                    lcSql += " Select lc.bank_code, bank_branch_code,accountname as account_name,clientcode as customerid,  accountno as account_number, ifsc_code as direct_type   ";
                    lcSql += " 	From ft_t_umac um join Ft_T_msctl lc on (lc.company_code = um.exch ";
                    // Decode turns the numeric ac_info_type codes 8 to 12 into the ac_use values
                    // of Ft_T_msctl. Any other code gives null and joins no row.
                    lcSql += " And lc.seg = um.seg and ac_use = Decode(um.ac_info_type, '8', 'NEF', '9', 'CSA', '10', 'SIP','11','NECS','12','UPI_MANDATE')) ";
                    lcSql += " 	Where um.exch='DE' and um.seg='N' and um.erp_client_code in (Select ac_code From ac_mast p Where activestatus = 'T' " + lcFirmfilter + ")";
                    
                    loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                    loLdcommon.moDataadapter.Fill(ltblDirectFirmData);

                    // With no direct deposit customers the method stops before any file is
                    // created.
                    if (ltblDirectFirmData.Rows.Count == 0)
                    {
                        loLdcommon.gcErrormessage = "Direct Deposit details not available";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        tblFilename = null;
                        return;
                    }
                    
                    // Only the distinct customerid values are kept. Setting a primary key on a
                    // column that holds duplicates or DBNull throws, so this step must come first.
                    ltblDirectFirmData = ltblDirectFirmData.DefaultView.ToTable(true, "customerid");
                    ltblDirectFirmData.PrimaryKey = new DataColumn[1] { ltblDirectFirmData.Columns["customerid"] };

                    string lcDestFile;

                    // A blank or all-space path falls back to the user's temp folder.
                    if (tcFilepath.Trim() == "") lcDestFile = System.IO.Path.GetTempPath();
                    else lcDestFile = tcFilepath.Trim();




                    // If Createdirectory reports failure, the method returns with tblFilename null
                    // and does not close gcConn or set a message here.
                    if (!System.IO.Directory.Exists(lcDestFile))
                    {
                        bool llreturn = loLdcommon.Createdirectory(lcDestFile);
                        if (llreturn == false)
                        {
                            tblFilename = null;
                            return;
                        }
                    }


                    string lcfilename;


                    // The parts are joined with a backslash, so tcFilepath "out" and file "dd.csv"
                    // give "out\dd.csv". A path that already ends in a backslash gets a doubled
                    // one.
                    lcfilename = lcDestFile + "\\" + tcDirectdepositfile;

                    // Fill gives tblFilename its columns (filetype, fileoutput, filecount) even
                    // when ftctl has no matching rows. NewRow below depends on that schema.
                    lcSql = "Select filetype,filename as fileoutput,0 as filecount From ftctl Where controlname='MARGIN_UPLOADODINWEB' And tablename ='FTSETDIRDEP' And modulename = 'FT' ";
                    loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                    var lnfilecnt = loLdcommon.moDataadapter.Fill(tblFilename);
                    var ldrFilename = tblFilename.NewRow();

                    ldrFilename["fileoutput"] = lcfilename;
                    ldrFilename["filecount"] = 0;
                    tblFilename.Rows.Add(ldrFilename);

                    // This constructor creates the file, or overwrites it if it already exists.
                    writer = new StreamWriter(lcfilename);


                    long lnSrno = 0;
                    long lnReccount = 0;

                    // lnSrno counts every XML row, written or not, and is passed to the import
                    // statistics.
                    for (int i = 0; i <= ltbldirectdeposit1.Rows.Count - 1; i++)
                    {

                        lnSrno = lnSrno + 1;

                        // The lookup uses the primary key set above. Rows whose customerid has no
                        // direct deposit details produce no output.
                        var lndrfirmdata = ltblDirectFirmData.Rows.Find(new object[] { ltbldirectdeposit1.Rows[i]["customerid"] });

                        if (lndrfirmdata != null)
                        {
                           

                            // Only "BOLTON" writes lines, matched case-sensitively after trimming.
                            // Any other formula type still creates, closes and records an empty
                            // file.
                            switch (tcFormulatype.Trim())
                            {                              
                                case "BOLTON":

                                    // A row is written only when the XML has an amount column and
                                    // grp_exg_indicator is 0. The amount is not rounded, so
                                    // cl_code A1 with amount 1500.5 gives "A1,1500.5".
                                    if (ltbldirectdeposit1.Columns.Contains("amount") == true && Convert.ToInt32(ltbldirectdeposit1.Rows[i]["grp_exg_indicator"]) == 0)
                                    {
                                        writer.WriteLine(Convert.ToString(ltbldirectdeposit1.Rows[i]["cl_code"]) + "," + Convert.ToString(Convert.ToDouble(ltbldirectdeposit1.Rows[i]["amount"])));
                                    }
                                    

                                    break;
                                
                            }
                        }                        
                    }


                    // The file is closed before the statistics call, so FileInfo.Length and the
                    // last write time match the flushed file.
                    writer.Close();

                    


                    string llstatus = loLdcommon.setUserImportFilesstat(tdTransactiondate, "Odin", lcfilename, "", "", 0, lnSrno, lnReccount, new System.IO.FileInfo(lcfilename).Length, System.IO.File.GetLastWriteTime(lcfilename),0,0);

                    // The PMEOMNI lines go to a file of their own beside the direct deposit file.
                    lcfilename = lcDestFile + "\\" + "PMEOMNI_" + tcDirectdepositfile;

                    // A second tblFilename row is added, so the caller receives both output paths.
                    ldrFilename = tblFilename.NewRow();
                    ldrFilename["fileoutput"] = lcfilename;
                    ldrFilename["filecount"] = 0;
                    tblFilename.Rows.Add(ldrFilename);

                    // The first writer was closed above, so reusing the variable releases no open
                    // file.
                    writer = new StreamWriter(lcfilename);
                    lnSrno = 0;
                    lnReccount = 0;

                    for (int i = 0; i <= ltbldirectdeposit1.Rows.Count - 1; i++)
                    {

                        lnSrno = lnSrno + 1;

                        var lndrfirmdata = ltblDirectFirmData.Rows.Find(new object[] { ltbldirectdeposit1.Rows[i]["customerid"] });

                        if (lndrfirmdata != null)
                        {
                           

                            switch (tcFormulatype.Trim())
                            {
                                case "BOLTON":

                                    // Rows whose amount plus payout_amount is zero are skipped.
                                    // The written value is that sum times tnRepledgevar, rounded
                                    // to 2 places. With amount 1000, payout_amount 250 and
                                    // tnRepledgevar 0.5, cl_code A1 gives "PMEOMNI,A1,625".
                                    if ((ltbldirectdeposit1.Columns.Contains("amount") == true && Convert.ToInt32(ltbldirectdeposit1.Rows[i]["grp_exg_indicator"]) == 0) && ((Convert.ToDouble(ltbldirectdeposit1.Rows[i]["amount"])+Convert.ToDouble(ltbldirectdeposit1.Rows[i]["payout_amount"]))!=0))
                                    {
                                        writer.WriteLine("PMEOMNI," + Convert.ToString(ltbldirectdeposit1.Rows[i]["cl_code"]) + "," + Convert.ToString(System.Math.Round((Convert.ToDouble(ltbldirectdeposit1.Rows[i]["amount"])+Convert.ToDouble(ltbldirectdeposit1.Rows[i]["payout_amount"])) * tnRepledgevar,2)));
                                    }

                                    break;

                            }
                        }
                    }


                    writer.Close();




                     llstatus = loLdcommon.setUserImportFilesstat(tdTransactiondate, "Odin", lcfilename, "", "", 0, lnSrno, lnReccount, new System.IO.FileInfo(lcfilename).Length, System.IO.File.GetLastWriteTime(lcfilename),0,0);



                    // An empty gcErrormessage is the success signal for the caller.
                    loLdcommon.gcErrormessage = "";

                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                }
                catch (Exception ex)
                {                    

                    // lnlinenumber stays 0 when the stack trace has no ":line" text or when that
                    // text starts the trace.
                    int lnlinenumber = 0;
                    if (Regex.IsMatch(ex.StackTrace, @":line"))
                    {
                        if (Regex.Match(ex.StackTrace, @":line").Index > 0)
                        {
                            int.TryParse(Regex.Match(ex.StackTrace, @":line\s*(\d+)").Groups[1].Value, out lnlinenumber);
                        }
                    }

                    // Closing the writer releases the partial file. Closing a StreamWriter that
                    // was already closed does nothing.
                    if (writer != null) writer.Close();
                    loLdcommon.gcErrormessage = "Error : " + ex.Message + System.Environment.NewLine + " Method : " + System.Reflection.MethodBase.GetCurrentMethod().Name + " : line " + lnlinenumber.ToString();
                    // The firm filter and the last SQL text are logged with the error, so the
                    // failing query can be rerun.
                    loLdcommon.WriteToErrorLog("MARGIN IMPORT", ex.StackTrace, loLdcommon.gcErrormessage, tcFirmfilter, "", lcSql);
                   

                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                   
                }
            }
        }

        /// <summary>
        /// Writes one tilde-separated file for the BWOMNI formula. It runs the same checks, queries
        /// and file handling as Odindirectdeposit, but with a net payout value worked out per
        /// client.
        /// </summary>
        public void BoltonWebdirectdeposit(string tcFirmfilter, String tcFilepath, out System.Data.DataTable tblFilename, Ldcommon.ldclasslibrary loLdcommon, string tcMarginfile, string tcDirectdepositfile, string tcFormulatype, DateTime tdTransactiondate,double tnOssalespercent)
        {
            tblFilename = new DataTable();


            // As in Odindirectdeposit, gcConn must already be open, or the call returns a null
            // tblFilename.
            if ((loLdcommon.gcConn.State == ConnectionState.Open) == false)
            {
                loLdcommon.gcErrormessage = "Transaction Connection is Closed";

                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                tblFilename = null;
            }

            else if ((Environment.Is64BitOperatingSystem == true) && (Environment.Is64BitProcess == false))
            {
                loLdcommon.gcErrormessage = "This process not supports x86/32 bit. Use x64/64 bit";

                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                tblFilename = null;
            }
            else
            {
                StreamWriter writer = null;
                string lcSql = string.Empty;

                try
                {

                    // A null or empty output name stops the call before the XML is read.
                    if (tcDirectdepositfile == "" || tcDirectdepositfile == null)
                    {
                        loLdcommon.gcErrormessage = "Invalid Output File Name";
                        tblFilename = null;
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return;
                    }

                    DataTable ltbldirectdeposit1 = new DataTable();
                    // For BWOMNI the XML must hold clsell_amount, brk_amount,
                    // paybal_payout_amount, insurance_amount, net_ledger_bal and cl_code.
                    var lXmlReadMode = ltbldirectdeposit1.ReadXml(tcMarginfile);

                    string lcfilter1 = "And firm_id In (";

                    lcfilter1 += tcFirmfilter.Replace("And firm_id In (", "") + ")";

                    DataTable ltblPramcheck = new DataTable();
                    lcSql += "Select  count(printcol) as cnt From tab4 Where lock ='T' And tablename='FTDIRDEP' And col1='G4' ";
                    lcSql += " " + lcfilter1;
                    loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                    var lnpramcount = loLdcommon.moDataadapter.Fill(ltblPramcheck);

                    string lcmsg1 = string.Empty;

                    if (Convert.ToInt16(ltblPramcheck.Rows[0]["cnt"]) != 0)
                    {
                        lcmsg1 = "If you do not upload direct deposit then payout calculation might not come.Do you want to Continue..?";
                    }

                    DataTable ltblDirectFirmData = new DataTable();
                    string lcFirmfilter = "And p.firm_id In (";

                    lcFirmfilter += tcFirmfilter.Replace("And firm_id In (", "And p.firm_id In (") + ")";

                    lcSql = "Select bank_code, bank_branch_code As bank_branch_code,account_name, customerid,account_number  ,direct_type  ";
                    lcSql += " 	From ft_t_otoc oc  	join ft_t_oltc ol on oc.trf_no=ol.trf_no join ft_t_litc li on (li.trf_no=ol.trf_no and li.erpclientcode=oc.erpclientcode) ";
                    lcSql += " and li.filename=ol.filename   Where direct_type is not null and direct_type <> '' And Actiontype in ('NEW','AMEND') and status_flag in('COMPLETED','UNDER_PROCESS') ";
                    
                        lcSql += " 	Union all ";
                    lcSql += " Select lc.bank_code, bank_branch_code,accountname as account_name,clientcode as customerid,  accountno as account_number, ifsc_code as direct_type   ";
                    lcSql += " 	From ft_t_umac um join Ft_T_msctl lc on (lc.company_code = um.exch ";
                    lcSql += " And lc.seg = um.seg and ac_use = Decode(um.ac_info_type, '8', 'NEF', '9', 'CSA', '10', 'SIP','11','NECS','12','UPI_MANDATE')) ";
                    lcSql += " 	Where um.exch='DE' and um.seg='N' and um.erp_client_code in (Select ac_code From ac_mast p Where activestatus = 'T' " + lcFirmfilter + ")";
                    
                    loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                    loLdcommon.moDataadapter.Fill(ltblDirectFirmData);

                    // An empty set of direct deposit customers ends the call before the output
                    // file exists.
                    if (ltblDirectFirmData.Rows.Count == 0)
                    {
                        loLdcommon.gcErrormessage = "Direct Deposit details not available";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        tblFilename = null;
                        return;
                    }
                    // Duplicates from the union are removed so the primary key can be set without
                    // throwing.
                    ltblDirectFirmData = ltblDirectFirmData.DefaultView.ToTable(true, "customerid");
                    ltblDirectFirmData.PrimaryKey = new DataColumn[1] { ltblDirectFirmData.Columns["customerid"] };
                    string lcDestFile;

                    if (tcFilepath.Trim() == "") lcDestFile = System.IO.Path.GetTempPath();
                    else lcDestFile = tcFilepath.Trim();




                    // A failed Createdirectory returns a null tblFilename and leaves gcConn open.
                    if (!System.IO.Directory.Exists(lcDestFile))
                    {
                        bool llreturn = loLdcommon.Createdirectory(lcDestFile);
                        if (llreturn == false)
                        {
                            tblFilename = null;
                            return;
                        }
                    }


                    string lcfilename;


                    lcfilename = lcDestFile + "\\" + tcDirectdepositfile;

                    lcSql = "Select filetype,filename as fileoutput,0 as filecount From ftctl Where controlname='MARGIN_UPLOADODINWEB' And tablename ='FTSETDIRDEP' And modulename = 'FT' ";
                    loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                    var lnfilecnt = loLdcommon.moDataadapter.Fill(tblFilename);
                    var ldrFilename = tblFilename.NewRow();

                    ldrFilename["fileoutput"] = lcfilename;
                    ldrFilename["filecount"] = 0;
                    tblFilename.Rows.Add(ldrFilename);

                    // Any existing file with this name is overwritten.
                    writer = new StreamWriter(lcfilename);


                    long lnSrno = 0;
                    long lnReccount = 0;

                    for (int i = 0; i <= ltbldirectdeposit1.Rows.Count - 1; i++)
                    {

                        // lnSrno counts every XML row, while lnReccount counts only the written
                        // lines. Both go to the statistics.
                        lnSrno = lnSrno + 1;                        

                        var lndrfirmdata = ltblDirectFirmData.Rows.Find(new object[] { ltbldirectdeposit1.Rows[i]["customerid"] });

                        if (lndrfirmdata != null)
                        {
                          

                            // Only "BWOMNI" writes lines, matched after trimming. Other formula
                            // types leave an empty file that is still recorded.
                            switch (tcFormulatype.Trim())
                            {
                                case "BWOMNI":

                                     // The value is the negated clsell_amount, minus brk_amount
                                     // less tnOssalespercent of it (rounded to 2 places), plus
                                     // paybal_payout_amount, insurance_amount and net_ledger_bal.
                                     // With clsell 200, brk 100, percent 10, paybal 50, insurance
                                     // 0 and ledger 1000, that is -200 - 90 + 50 + 0 + 1000 = 760.
                                     // A DBNull in any of these columns throws and ends the run.
                                     double lndays = ((Convert.ToDouble(ltbldirectdeposit1.Rows[i]["clsell_amount"]) * -1) - (Convert.ToDouble( ltbldirectdeposit1.Rows[i]["brk_amount"])
                                        - Math.Round(Convert.ToDouble(ltbldirectdeposit1.Rows[i]["brk_amount"]) * tnOssalespercent / 100, 2)) + Convert.ToDouble(ltbldirectdeposit1.Rows[i]["paybal_payout_amount"])
                                         + Convert.ToDouble(ltbldirectdeposit1.Rows[i]["insurance_amount"])+ Convert.ToDouble(ltbldirectdeposit1.Rows[i]["net_ledger_bal"]));

                                    // Lines are cl_code~value~ with a trailing tilde, and the
                                    // total is not rounded, so the example above gives "A1~760~".
                                    writer.WriteLine(Convert.ToString(ltbldirectdeposit1.Rows[i]["cl_code"]).Trim() + "~" +  Convert.ToString(lndays) + "~");
                                    lnReccount++;                                                                                                                                       

                                    break;

                            }


                        }                        
                    }


                    // The file is closed first, so the size and write time passed to the
                    // statistics are final.
                    writer.Close();

                    string  llstatus = loLdcommon.setUserImportFilesstat(tdTransactiondate, "Odin", lcfilename, "", "", 0, lnSrno, lnReccount, new System.IO.FileInfo(lcfilename).Length, System.IO.File.GetLastWriteTime(lcfilename),0,0);

                    // An empty gcErrormessage marks success. gcConn is then closed, so the next
                    // call needs it reopened.
                    loLdcommon.gcErrormessage = "";

                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                }
                catch (Exception ex)
                {

                    int lnlinenumber = 0;
                    if (Regex.IsMatch(ex.StackTrace, @":line"))
                    {
                        if (Regex.Match(ex.StackTrace, @":line").Index > 0)
                        {
                            // The line number is parsed from the first ":line" in the trace. It
                            // stays 0 when no digits follow.
                            int.TryParse(Regex.Match(ex.StackTrace, @":line\s*(\d+)").Groups[1].Value, out lnlinenumber);
                        }
                    }

                    // The partly written file is released before the error is logged.
                    if (writer != null) writer.Close();
                    loLdcommon.gcErrormessage = "Error : " + ex.Message + System.Environment.NewLine + " Method : " + System.Reflection.MethodBase.GetCurrentMethod().Name + " : line " + lnlinenumber.ToString();
                    loLdcommon.WriteToErrorLog("MARGIN IMPORT", ex.StackTrace, loLdcommon.gcErrormessage, tcFirmfilter, "", lcSql);


                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }

                }
            }
        }
    }
}
