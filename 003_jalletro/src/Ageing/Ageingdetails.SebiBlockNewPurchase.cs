/*
 * Writes blocked-share text files for clients: it reads client rows from an ageing XML file, looks
 * each account up in a table of clients queried from Oracle, and writes one line per client whose
 * cash (EQ_RAWSIZE) or derivative (EQ_DERIZED) amount is above zero. It makes four passes over the
 * same XML rows, writing a cash file and a derivative file in each pass. The passes differ in file
 * prefix, the n_dp_type a client must have, and the line layout. Each finished file is handed to
 * setUserImportFilesstat with its row counts, size and write time. Every file name is added to the
 * returned table before that file is written. Status and errors are reported through
 * loLdcommon.gcErrormessage, and the shared connection is closed on the way out.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Reflection;
using System.Text.RegularExpressions;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;

namespace Ageing
{
    public partial class Ageingdetails
    {      
        /// <summary>
        /// tcFirmfilter must be a SQL list fragment, because it is spliced into an IN(...) clause.
        /// tcAgeingfile is an XML file whose first table needs c_acct_no, account_number,
        /// EQ_RAWSIZE and EQ_DERIZED columns. tnIgnoreprovider set to 1 drops the n_dp_type test in
        /// every pass.
        /// </summary>
        public void Sebiblocknewpurchase(string tcFirmfilter, string tcFilepath, out DataTable tblFilename, ldclasslibrary loLdcommon,string tcAgeingfile,string tcBlockcashfile,string tcBlockderfile,int tnIgnoreprovider,DateTime tdFinancedate)
        {
            
            // Starts as an empty table so the out parameter is always assigned; every early return
            // then replaces it with null.
            tblFilename = new DataTable();
            // The connection must already be open on entry, because the method never opens it. A
            // closed connection ends the call with an error message and a null table.
            if (loLdcommon.gcConn.State != ConnectionState.Open)
            {
                loLdcommon.gcErrormessage = "Connectivity state is closed";
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                tblFilename = null;                
                return;
            }
            
            // A 32-bit process on a 64-bit OS is refused; on a 32-bit OS this check lets the call
            // through.
            if (Environment.Is64BitOperatingSystem == true)
            {
                if (Environment.Is64BitProcess == false)
                {
                    loLdcommon.gcErrormessage = "Need to run in 64 bit mode";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    tblFilename = null;
                    return;
                }
            }

            // Declared outside the try so the catch block can close whichever writers were opened
            // before a failure.
            StreamWriter foFilewriter = null;
            StreamWriter foFilewriterDer = null;
            string lcSqlstring = string.Empty;
            string lcPortstrFilepath = string.Empty;

            try
            {
                // Both block file names must be non-empty, because each becomes the tail of the
                // generated file names.
                if (string.IsNullOrEmpty(tcBlockcashfile))
                {
                    loLdcommon.gcErrormessage = "Cash file path cannot be blank";
                    tblFilename = null;
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return;
                }

                if (string.IsNullOrEmpty(tcBlockderfile))
                {
                    loLdcommon.gcErrormessage = "Cash file path cannot be blank";
                    tblFilename = null;
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return;
                }

                // ReadXml loads the ageing file; only its first table is used. A missing file or a
                // file without tables throws and ends in the catch block.
                DataSet loDsxmldata = new DataSet();
                loDsxmldata.ReadXml(tcAgeingfile);
                DataTable tblXmldata = loDsxmldata.Tables[0];

                DataTable tblclientinfo = new DataTable();
                // Counts, per form number, qualifier and account, the holdings rows matching each
                // condition. For qualifier 'AA' the branch code stands in as the account number.
                // Each account is joined to CLIMST for c_contact_type, and n_dp_type is
                // left-joined from CLIACCTEXTEND, so n_dp_type is DBNull when no such row exists.
                // Any "SORT" in tcFirmfilter is replaced by CH.C_ACCT_CDSL before the filter is
                // inserted.
                lcSqlstring = "SELECT dpcounts.c_acct_no,meacct.c_contact_type,dpcounts.n_dpid_counts,dpcounts.n_demat_counts,dpcounts.n_trdbincounts,dpinfo.n_dp_type FROM ("+
                    " SELECT"+
                    " CH.C_FORMNO ,"+
                    " CH.C_QUALIFIER,"+
                    " CASE WHEN CH.C_QUALIFIER='AA' THEN CH.c_branch_cd  ELSE CH.C_ACCT_CDSL END AS C_ACCT_NO,"+
                    " SUM(CASE WHEN CH.C_QTYORBAL='B' AND CH.N_BENPOSQTY<>0 AND CH.C_EFF_STATUS ='C' THEN 1 ELSE 0 END ) AS N_DEMAT_COUNTS ,"+
                    " SUM(CASE WHEN CH.C_QTYORBAL='A' AND CH.N_BAL_QTY<>0  THEN 1 ELSE 0 END ) AS N_DPID_COUNTS,"+
                    " SUM(CASE WHEN CH.C_QTYORBAL='B' AND CH.N_BENPOSQTY<>0 AND CH.C_ISIN LIKE '%TRDBIN%' AND CH.C_EFF_STATUS ='C' THEN 1 ELSE 0 END ) AS N_TRDBINCOUNTS"+
                    " FROM MSDELORD MSD"+
                    " INNER JOIN CASHHOLD CH ON CH.C_FORMNO=MSD.C_DELINSTRNO AND  CH.C_EXCMKT_TYPE=MSD.C_DELMKTTYPE" +
                    " WHERE MSD.C_RECO_LIABILITY IS NULL  AND CH.C_ACCT_CDSL IN(" + tcFirmfilter.Replace("SORT", "CH.C_ACCT_CDSL") + ")"+
                    " GROUP BY CH.C_FORMNO ,"+
                    " CH.C_QUALIFIER,"+
                    " CASE WHEN CH.C_QUALIFIER='AA' THEN CH.c_branch_cd  ELSE CH.C_ACCT_CDSL END)  dpcounts INNER JOIN CLIMST MEACCT ON dpcounts.C_ACCT_NO=MEACCT.C_ACCT_NO  LEFT OUTER JOIN "+
                     "(SELECT c_acct_no,n_parameter_value as n_dp_type  FROM CLIACCTEXTEND"+
                    " WHERE N_PARAMETER_ID=151 " +
                    " ) DPINFO ON DPCOUNTS.C_ACCT_NO=DPINFO.C_ACCT_NO";
                // The adapter is stored on loLdcommon, so this call replaces any adapter the
                // session held before.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstring, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(tblclientinfo);
                // No matching clients means no file is written at all, not even empty ones.
                if (tblclientinfo.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "No eligible clients so no file generated";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    tblFilename = null;
                    return;
                }
                // Rows.Find below needs this key. Setting it requires each c_acct_no to appear
                // once; a repeated account makes the assignment throw, and the call ends in the
                // catch block.
                tblclientinfo.PrimaryKey = new DataColumn[] { tblclientinfo.Columns["c_acct_no"] };

                // A blank path falls back to the system temp folder. A null tcFilepath throws here
                // and ends in the catch block.
                if (tcFilepath.Trim() == "")
                {
                    lcPortstrFilepath = Path.GetTempPath();
                }
                else
                {
                    lcPortstrFilepath = tcFilepath.Trim();
                }

                // If the folder cannot be created, the method returns with a null table and leaves
                // gcErrormessage to whatever Createdirectory set.
                if (!Directory.Exists(lcPortstrFilepath))
                {
                    bool lbReturn = loLdcommon.Createdirectory(lcPortstrFilepath);
                    if (lbReturn == false)
                    {
                        tblFilename = null;
                        return;
                    }
                }

                string lcFilename = lcPortstrFilepath + "\\NEW_" + tcBlockcashfile;
                string lcFilenameDer = lcPortstrFilepath + "\\NEW_" + tcBlockderfile;
                // This query returns no rows. Filling from it only gives tblFilename its two
                // columns, FILENAME and GENERATED, with types chosen by the provider.
                lcSqlstring = "SELECT 'X' AS FILENAME, 0 AS GENERATED FROM DUAL WHERE 1 = 0";
                
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstring, loLdcommon.gcConn);
                int lnReturn = loLdcommon.moDataadapter.Fill(tblFilename);
                               
                // Each file name goes into the result before its file is written, with GENERATED
                // left at 0. If an exception occurs, the out table keeps every row added up to
                // that point.
                DataRow dr = tblFilename.NewRow();
                dr["FILENAME"] = lcFilename;
                dr["GENERATED"] = 0;
                tblFilename.Rows.Add(dr);
                dr = tblFilename.NewRow();
                dr["FILENAME"] = lcFilenameDer;
                dr["GENERATED"] = 0;
                tblFilename.Rows.Add(dr);
                
                // lnFilerows counts every XML row read, matched or not, while the two total
                // counters count only the lines actually written. Example: 10 XML rows with 4 cash
                // lines written give lnFilerows 10 and lnTotalrows 4.
                int lnFilerows = 0;
                int lnTotalrows = 0;
                int lnDerTotalrows = 0;
                // StreamWriter creates the file, or overwrites an existing one. An empty file
                // therefore still exists even if no client qualifies.
                foFilewriter = new StreamWriter(lcFilename);
                foFilewriterDer = new StreamWriter(lcFilenameDer);
                
                for (int lnI = 0; lnI <= tblXmldata.Rows.Count - 1; lnI++)
                {
                    lnFilerows++;
                    // Looks up the XML row's c_acct_no in the client table by primary key; null
                    // means the account is not among the queried clients, and the row is skipped.
                    DataRow lroResult = tblclientinfo.Rows.Find(tblXmldata.Rows[lnI]["c_acct_no"]);
                   
                    if (lroResult != null)
                    {
                        // In this pass and the "1" pass, a client qualifies only with n_dp_type 2,
                        // unless tnIgnoreprovider is 1. A DBNull n_dp_type fails the test without
                        // being converted.
                        if ((!Convert.IsDBNull(lroResult["n_dp_type"]) && Convert.ToInt32(lroResult["n_dp_type"]) == 2) || tnIgnoreprovider == 1)
                        {
                            if (!string.IsNullOrWhiteSpace(Convert.ToString(tblXmldata.Rows[lnI]["EQ_RAWSIZE"])))
                            {
                                if (Convert.ToDouble(tblXmldata.Rows[lnI]["EQ_RAWSIZE"]) > 0)
                                {
                                    lnTotalrows++;
                                    // Line layout: "01", then the contact type (or the account
                                    // number when the contact type is blank), then the account
                                    // number, then fixed fields. Example: contact type blank and
                                    // account_number " 123 " give "01123|123|False|NSDL|SEBI".
                                    foFilewriter.WriteLine("01" + Convert.ToString((!string.IsNullOrWhiteSpace(Convert.ToString(lroResult["c_contact_type"]))) ? lroResult["c_contact_type"] : tblXmldata.Rows[lnI]["account_number"]).Trim() + "|" + Convert.ToString(tblXmldata.Rows[lnI]["account_number"]).Trim() + "|" + "False|NSDL|SEBI");

                                }
                            }
                            // The cash test and the derivative test are independent, so one client
                            // can get a line in both files.
                            if (!string.IsNullOrWhiteSpace(Convert.ToString(tblXmldata.Rows[lnI]["EQ_DERIZED"])))
                            {
                                if (Convert.ToDouble(tblXmldata.Rows[lnI]["EQ_DERIZED"]) > 0)
                                {                                    
                                    lnDerTotalrows++;
                                    foFilewriterDer.WriteLine("01" + Convert.ToString((!string.IsNullOrWhiteSpace(Convert.ToString(lroResult["c_contact_type"]))) ? lroResult["c_contact_type"] : tblXmldata.Rows[lnI]["account_number"]).Trim() + "|" + Convert.ToString(tblXmldata.Rows[lnI]["account_number"]).Trim() + "|" + "False|NSDL|SEBI");
                                                                       
                                }
                            }
                        }
                    }
                }
                

                // The files must be closed before FileInfo and GetLastWriteTime are read below, so
                // that buffered text is flushed and the reported size is complete.
                if (foFilewriter != null)
                {
                    foFilewriter.Close();
                }
                if (foFilewriterDer != null)
                {
                    foFilewriterDer.Close();
                }

                // Each file is registered under its own stage code with the shared row count, its
                // own written-line count, its byte length and its write time.
                loLdcommon.setUserImportFilesstat(tdFinancedate, "SEANBLOCKEDSHARES", lcFilename, string.Empty, string.Empty, 0, lnFilerows, lnTotalrows, new FileInfo(lcFilename).Length, File.GetLastWriteTime(lcFilename));
                string lcResult = loLdcommon.setUserImportFilesstat(tdFinancedate, "SEADERBLOCKEDSHARES", lcFilenameDer, string.Empty, string.Empty, 0, lnFilerows, lnDerTotalrows, new FileInfo(lcFilenameDer).Length, File.GetLastWriteTime(lcFilenameDer));
                
                // The second pass repeats the first over the same XML rows with the "1" prefix;
                // only the last field changes from SEBI to SAME_DAY.
                lcFilename = lcPortstrFilepath + "\\1" + tcBlockcashfile;
                lcFilenameDer = lcPortstrFilepath + "\\1" + tcBlockderfile;
                
                dr = tblFilename.NewRow();
                dr["FILENAME"] = lcFilename;
                dr["GENERATED"] = 0;
                tblFilename.Rows.Add(dr);
                dr = tblFilename.NewRow();
                dr["FILENAME"] = lcFilenameDer;
                dr["GENERATED"] = 0;
                tblFilename.Rows.Add(dr);

                foFilewriter = new StreamWriter(lcFilename);
                foFilewriterDer = new StreamWriter(lcFilenameDer);

                // The counters are reset so each file's statistics cover only its own pass.
                lnFilerows = 0;
                lnTotalrows = 0;
                lnDerTotalrows = 0;
                
                for (int lnI = 0; lnI <= tblXmldata.Rows.Count - 1; lnI++)
                {
                    lnFilerows++;
                    DataRow lroResult = tblclientinfo.Rows.Find(tblXmldata.Rows[lnI]["c_acct_no"]);
                   
                    if (lroResult != null)
                    {
                        if ((!Convert.IsDBNull(lroResult["n_dp_type"]) && Convert.ToInt32(lroResult["n_dp_type"]) == 2) || tnIgnoreprovider == 1)
                        {
                            if (!string.IsNullOrWhiteSpace(Convert.ToString(tblXmldata.Rows[lnI]["EQ_RAWSIZE"])))
                            {
                                if (Convert.ToDouble(tblXmldata.Rows[lnI]["EQ_RAWSIZE"]) > 0)
                                {
                                    lnTotalrows++;
                                    foFilewriter.WriteLine("01" + Convert.ToString((!string.IsNullOrWhiteSpace(Convert.ToString(lroResult["c_contact_type"]))) ? lroResult["c_contact_type"] : tblXmldata.Rows[lnI]["account_number"]).Trim() + "|" + Convert.ToString(tblXmldata.Rows[lnI]["account_number"]).Trim() + "|" + "False|NSDL|SAME_DAY");

                                }
                            }
                            if (!string.IsNullOrWhiteSpace(Convert.ToString(tblXmldata.Rows[lnI]["EQ_DERIZED"])))
                            {
                                if (Convert.ToDouble(tblXmldata.Rows[lnI]["EQ_DERIZED"]) > 0)
                                {
                                    lnDerTotalrows++;
                                    foFilewriterDer.WriteLine("01" + Convert.ToString((!string.IsNullOrWhiteSpace(Convert.ToString(lroResult["c_contact_type"]))) ? lroResult["c_contact_type"] : tblXmldata.Rows[lnI]["account_number"]).Trim() + "|" + Convert.ToString(tblXmldata.Rows[lnI]["account_number"]).Trim() + "|" + "False|NSDL|SAME_DAY");

                                }
                            }
                        }
                    }
                }

                if (foFilewriter != null)
                {
                    foFilewriter.Close();
                }
                if (foFilewriterDer != null)
                {
                    foFilewriterDer.Close();
                }

                loLdcommon.setUserImportFilesstat(tdFinancedate, "SEAN1BLOCKEDSHARES", lcFilename, string.Empty, string.Empty, 0, lnFilerows, lnTotalrows, new FileInfo(lcFilename).Length, File.GetLastWriteTime(lcFilename));
                 lcResult = loLdcommon.setUserImportFilesstat(tdFinancedate, "SEAN1DERBLOCKEDSHARES", lcFilenameDer, string.Empty, string.Empty, 0, Convert.ToInt64(lnFilerows), Convert.ToInt64(lnDerTotalrows), new FileInfo(lcFilenameDer).Length, File.GetLastWriteTime(lcFilenameDer));

                lcFilename = lcPortstrFilepath + "\\2" + tcBlockcashfile;
                lcFilenameDer = lcPortstrFilepath + "\\2" + tcBlockderfile;

                dr = tblFilename.NewRow();
                dr["FILENAME"] = lcFilename;
                dr["GENERATED"] = 0;
                tblFilename.Rows.Add(dr);
                dr = tblFilename.NewRow();
                dr["FILENAME"] = lcFilenameDer;
                dr["GENERATED"] = 0;
                tblFilename.Rows.Add(dr);

                foFilewriter = new StreamWriter(lcFilename);
                foFilewriterDer = new StreamWriter(lcFilenameDer);

                lnFilerows = 0;
                lnTotalrows = 0;
                lnDerTotalrows = 0;
                for (int lnI = 0; lnI <= tblXmldata.Rows.Count - 1; lnI++)
                {
                    lnFilerows++;
                    DataRow lroResult = tblclientinfo.Rows.Find(tblXmldata.Rows[lnI]["c_acct_no"]);


                    if (lroResult != null)
                    {

                        // The "2" pass requires n_dp_type 5 and drops the contact-type field, so
                        // each line has just the account number and the fixed fields.
                        if ((!Convert.IsDBNull(lroResult["n_dp_type"]) && Convert.ToInt32(lroResult["n_dp_type"]) == 5) || tnIgnoreprovider == 1)
                        {
                            if (!string.IsNullOrWhiteSpace(Convert.ToString(tblXmldata.Rows[lnI]["EQ_RAWSIZE"])))
                            {
                                if (Convert.ToDouble(tblXmldata.Rows[lnI]["EQ_RAWSIZE"]) > 0)
                                {
                                    lnTotalrows++;

                                    // Cash lines carry "False" and derivative lines carry "True",
                                    // unlike the first two passes, which write "False" in both
                                    // files.
                                    foFilewriter.WriteLine("01" + Convert.ToString(tblXmldata.Rows[lnI]["account_number"]).Trim() + "|False|NSDL|SAME_DAY");

                                }
                            }
                            if (!string.IsNullOrWhiteSpace(Convert.ToString(tblXmldata.Rows[lnI]["EQ_DERIZED"])))
                            {
                                if (Convert.ToDouble(tblXmldata.Rows[lnI]["EQ_DERIZED"]) > 0)
                                {
                                    lnDerTotalrows++;

                                    foFilewriterDer.WriteLine("01" + Convert.ToString(tblXmldata.Rows[lnI]["account_number"]).Trim() + "|True|NSDL|SAME_DAY");

                                }
                            }
                        }

                    }

                }

                if (foFilewriter != null)
                {
                    foFilewriter.Close();
                }
                if (foFilewriterDer != null)
                {
                    foFilewriterDer.Close();
                }

              loLdcommon.setUserImportFilesstat(tdFinancedate, "SEAN2BLOCKEDSHARES", lcFilename, string.Empty, string.Empty, 0, lnFilerows, lnTotalrows, new FileInfo(lcFilename).Length, File.GetLastWriteTime(lcFilename));
               loLdcommon.setUserImportFilesstat(tdFinancedate, "SEAN2DERBLOCKEDSHARES", lcFilenameDer, string.Empty, string.Empty, 0, lnFilerows, lnDerTotalrows, new FileInfo(lcFilenameDer).Length, File.GetLastWriteTime(lcFilenameDer));

                lcFilename = lcPortstrFilepath + "\\3" + tcBlockcashfile;
                lcFilenameDer = lcPortstrFilepath + "\\3" + tcBlockderfile;

                dr = tblFilename.NewRow();
                dr["FILENAME"] = lcFilename;
                dr["GENERATED"] = 0;
                tblFilename.Rows.Add(dr);
                dr = tblFilename.NewRow();
                dr["FILENAME"] = lcFilenameDer;
                dr["GENERATED"] = 0;
                tblFilename.Rows.Add(dr);

                foFilewriter = new StreamWriter(lcFilename);
                foFilewriterDer = new StreamWriter(lcFilenameDer);

                lnFilerows = 0;
                lnTotalrows = 0;
                lnDerTotalrows = 0;
                for (int lnI = 0; lnI <= tblXmldata.Rows.Count - 1; lnI++)
                {
                    lnFilerows++;
                    DataRow lroResult = tblclientinfo.Rows.Find(tblXmldata.Rows[lnI]["c_acct_no"]);


                    if (lroResult != null)
                    {

                        // The "3" pass matches the "2" pass in every respect except that it
                        // requires n_dp_type 7.
                        if ((!Convert.IsDBNull(lroResult["n_dp_type"]) && Convert.ToInt32(lroResult["n_dp_type"]) == 7) || tnIgnoreprovider == 1)
                        {
                            if (!string.IsNullOrWhiteSpace(Convert.ToString(tblXmldata.Rows[lnI]["EQ_RAWSIZE"])))
                            {
                                if (Convert.ToDouble(tblXmldata.Rows[lnI]["EQ_RAWSIZE"]) > 0)
                                {
                                    lnTotalrows++;

                                    foFilewriter.WriteLine("01" + Convert.ToString(tblXmldata.Rows[lnI]["account_number"]).Trim() + "|False|NSDL|SAME_DAY");

                                }
                            }
                            if (!string.IsNullOrWhiteSpace(Convert.ToString(tblXmldata.Rows[lnI]["EQ_DERIZED"])))
                            {
                                if (Convert.ToDouble(tblXmldata.Rows[lnI]["EQ_DERIZED"]) > 0)
                                {
                                    lnDerTotalrows++;

                                    foFilewriterDer.WriteLine("01" + Convert.ToString(tblXmldata.Rows[lnI]["account_number"]).Trim() + "|True|NSDL|SAME_DAY");

                                }
                            }
                        }

                    }

                }

                if (foFilewriter != null)
                {
                    foFilewriter.Close();
                }
                if (foFilewriterDer != null)
                {
                    foFilewriterDer.Close();
                }

                loLdcommon.setUserImportFilesstat(tdFinancedate, "SEAN3BLOCKEDSHARES", lcFilename, string.Empty, string.Empty, 0, lnFilerows, lnTotalrows, new FileInfo(lcFilename).Length, File.GetLastWriteTime(lcFilename));
                loLdcommon.setUserImportFilesstat(tdFinancedate, "SEAN3DERBLOCKEDSHARES", lcFilenameDer, string.Empty, string.Empty, 0, lnFilerows, lnDerTotalrows, new FileInfo(lcFilenameDer).Length, File.GetLastWriteTime(lcFilenameDer));

                // Reached only after all eight files are written and registered; the connection is
                // closed on success as well as on every error path.
                loLdcommon.gcErrormessage = "Successful";
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

            }
            catch (Exception e)
            {              


                int linno;
                linno = 0;
                // Finds the first '<' followed by eight characters in the stack trace. If the text
                // from six characters past that '<' to the end parses as an integer, it becomes
                // the line number; otherwise linno stays 0.
                if (Regex.IsMatch(e.StackTrace, "<.{8}") && Regex.Match(e.StackTrace, "<.{8}").Index > 0)
                {
                    int.TryParse(e.StackTrace.Substring(Regex.Match(e.StackTrace, "<.{8}").Index + 6), out linno);
                }
                // Closing the writers here releases the files when a pass fails part-way through
                // writing.
                if (foFilewriter != null)
                {
                    foFilewriter.Close();
                }

                if (foFilewriterDer != null)
                {
                    foFilewriterDer.Close();
                }

                // Inside the method, MethodBase.GetCurrentMethod().Name gives this method's own
                // name, so the message names Sebiblocknewpurchase.
                loLdcommon.gcErrormessage = "MESSAGE :" + e.Message + System.Environment.NewLine + "PROCEDURE OR FUNCTION NAME :" + MethodBase.GetCurrentMethod().Name + ", LINE NO :" + linno;
                
                // The log entry is filed under the name "fn_nsdlnewpurchase". It carries the firm
                // filter and the last SQL text built, so the failing query can be seen if the
                // error came from a database call.
                loLdcommon.WriteToErrorLog("fn_nsdlnewpurchase", e.StackTrace, loLdcommon.gcErrormessage, tcFirmfilter , string.Empty, lcSqlstring);
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
            }
        }
    }
}
