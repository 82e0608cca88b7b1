/*
 * Reads quarterly holding rows from an XML file into a DataTable and writes them twice as
 * caret-delimited text files: the first is named by the exchange option, the second carries a
 * fixed "bsefno" marker. Before writing, it checks that the caller's Oracle connection on
 * loLdcommon is open, that the process is not 32-bit on a 64-bit OS, that the XML exists and has
 * rows, that the output folder exists or can be created, and that a default company row exists for
 * the firm and year. Each finished file is registered through setUserImportFilesstat, and its name
 * is added to the out table. The finally block disposes and nulls loLdcommon's adapter and
 * connection, so gcConn must be set again before that object is reused.
 */
using System;
using System.IO;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Text.RegularExpressions;

using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;
namespace DAL
{
    public partial class dalTransactionBook : DalDispose
    {
        //--Oracle Data Access--
        /// <summary>
        /// Writes the quarterly holdings report: one file named by the exchange option, then a
        /// second "bsefno" file that is written for every option. Returns false with
        /// loLdcommon.gcErrormessage set on any failure. The out table lists the produced file
        /// names, or is null after a failure.
        /// </summary>
        public bool SebiQtrExport(string tcFirmfilter, string tcFilepath, out System.Data.DataTable tblFilename, Ldcommon.ldclasslibrary loLdcommon, string tcQtrlyXmlfile, DateTime tdTransactiondate, string tcExchangeoperation, DateTime dtDateofsettle)
        {

            // Created first so the out parameter is assigned on every path. Early failure returns
            // replace it with null, but the exception path leaves whatever rows were already
            // added.
            tblFilename = new System.Data.DataTable();


            // Declared outside the try so the catch block can close a writer that an exception
            // left open partway through a file.
            System.IO.StreamWriter gcSeiqtr_Export_Status = null;
            // Kept outside the try so the catch block can pass the last SQL text built to the
            // error log.
            string lcStrsql = string.Empty;
            try
            {
                // This method never opens the connection itself, so the caller must hand it over
                // already open.
                if (!(loLdcommon.gcConn.State == System.Data.ConnectionState.Open))
                {
                    loLdcommon.gcErrormessage = "Open Connection Error !";
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    tblFilename = null;
                    return false;
                }

                // Only a 32-bit process on a 64-bit OS is rejected; a 32-bit process on a 32-bit
                // OS passes this check.
                if (!(Environment.Is64BitProcess) && Environment.Is64BitOperatingSystem)
                {
                    loLdcommon.gcErrormessage = "Netcommon Must Be Run As x64 !";
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    tblFilename = null;
                    return false;
                }


                if (!((System.IO.File.Exists(tcQtrlyXmlfile))))
                {
                    loLdcommon.gcErrormessage = "Quaterly Trxn Xml File " + tcQtrlyXmlfile + " Does Not Exist(5)";
                    tblFilename = null;
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return false;
                }

                System.Data.DataTable test = new System.Data.DataTable();
                // ReadXml infers the columns from the file. The loops below read Scheme, Exchcd,
                // Isin, Snt, Snp, Rc, Obl, Snb, Bnb, Snc and Cld, so an XML lacking any of these
                // makes the row lookup throw, which ends in the catch block.
                test.ReadXml(tcQtrlyXmlfile);

                if ((((test.Rows.Count == 0))))
                {
                    loLdcommon.gcErrormessage = "Quaterly Trxn Xml File " + tcQtrlyXmlfile + " Does Not Contain Data(5)";
                    tblFilename = null;
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return false;
                }

                string lcfilepath;

                // A blank path falls back to the user temp folder, which ends in a separator. File
                // names are joined by plain concatenation, so a supplied path needs its own
                // trailing separator: "C:\out" yields "C:\outSeiqtr...".
                if (tcFilepath.Trim() == "")
                {
                    lcfilepath = Path.GetTempPath();
                }
                else
                {
                    lcfilepath = tcFilepath.Trim();
                }

                if ((!(System.IO.Directory.Exists(lcfilepath))))
                {
                    bool lbStatus;
                    // This method sets no message of its own on this return.
                    lbStatus = loLdcommon.Createdirectory(lcfilepath);
                    if (!(lbStatus))
                    {
                        tblFilename = null;
                        return false;
                    }
                }


                System.Data.DataTable dtblCompanyinfo = new System.Data.DataTable();
                lcStrsql = string.Empty;
                // The subquery turns the company's exchange market type code into its TXNDETAIL
                // text (type 'EXH'). The resulting xchange column feeds both file names, and only
                // the first row is read if several default rows match.
                lcStrsql = "Select (SELECT T_Detail FROM TXNDETAIL WHERE T_Type = 'EXH' AND T_Detail_Cd = CO_Exchange_Mrkt_Type ) AS xchange,CO_Depository Sh_Depository,";
                lcStrsql += "  CO_Depo_Participant_Id Dp_Id,CO_DP_Client_Id Client_Id  from company ";
                lcStrsql = lcStrsql + " where co_default_flag = 'Y' and co_firm_no = :firmno ";
                lcStrsql = lcStrsql + " and co_fin_year = :finyear ";
                loLdcommon.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcStrsql, loLdcommon.gcConn);
                // BindByName makes :firmno and :finyear bind by name instead of by the order in
                // which the parameters are added.
                loLdcommon.moDataadapter.SelectCommand.BindByName = true;
                loLdcommon.moDataadapter.SelectCommand.Parameters.Add("firmno", loLdcommon.gcFirmnumber);
                loLdcommon.moDataadapter.SelectCommand.Parameters.Add("finyear", loLdcommon.gcFinancialyear);
                int lnFillStatus = loLdcommon.moDataadapter.Fill(dtblCompanyinfo);
                // With no default company row there is no xchange value to build file names from,
                // so the export stops here.
                if (dtblCompanyinfo.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "Country Code Not Updated in Default Company Info";
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    tblFilename = null;
                    return false;
                }

                string lcDatafile;
                lcDatafile = string.Empty;
                // With xchange "ABC" and a transaction date formatted as D, BSE or Both gives path
                // + "SeiqtrABCbseD.txt". NSE uses the first XML row's Scheme in place of xchange.
                // Any unrecognised option falls through to the BSE form.
                if (tcExchangeoperation.Trim() == "BSE" || tcExchangeoperation.Trim() == "Both")
                {
                    lcDatafile = lcfilepath + "Seiqtr" + Convert.ToString(dtblCompanyinfo.Rows[0]["xchange"]).Trim() + "bse" + tdTransactiondate.ToString("yyyyMMdd") + ".txt";
                }
                else if (tcExchangeoperation.Trim() == "MCXSX")
                {
                    lcDatafile = lcfilepath + "Seiqtrmcxsx" + tdTransactiondate.ToString("yyyyMMdd") + ".txt";
                }
                else if (tcExchangeoperation.Trim() == "NSE")
                {
                    lcDatafile = lcfilepath + "Seiqtr" + Convert.ToString(test.Rows[0]["Scheme"]).Trim() + "nse" + tdTransactiondate.ToString("yyyyMMdd") + ".txt";
                }
                else
                {
                    lcDatafile = lcfilepath + "Seiqtr" + Convert.ToString(dtblCompanyinfo.Rows[0]["xchange"]).Trim() + "bse" + tdTransactiondate.ToString("yyyyMMdd") + ".txt";
                }

                // Because of where 1 = 2 the query returns no rows; Fill only gives the out table
                // its Filename and Counter columns. Counter stays 0 on every row added.
                lcStrsql = "Select ' ' Filename,";
                lcStrsql += " 0 Counter";
                lcStrsql += " from dual";
                lcStrsql += " where 1 = 2";
                loLdcommon.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcStrsql, loLdcommon.gcConn);
                int lnFilenameStatus = loLdcommon.moDataadapter.Fill(tblFilename);
                System.Data.DataRow drFilename = tblFilename.NewRow();
                drFilename["Filename"] = lcDatafile;
                drFilename["Counter"] = 0;
                tblFilename.Rows.Add(drFilename);
                // StreamWriter replaces any existing file of the same name.
                gcSeiqtr_Export_Status = new System.IO.StreamWriter(lcDatafile);
                gcSeiqtr_Export_Status.WriteLine("Qindtdt^Qftype^Qmark^Qstckx^QstcnoQstnam^Qisin^Quts^Qsts^Qnots^Qnoms^Qrs^Qrm^Qrc^Qrmk^Qbbks^Qcbks^Qbka^Qfrbk^Qfts^Qopbks");
                // Records_Count is the number of input rows and lnCounter the number of lines
                // written. Both are passed to the status record, and they match when the loop
                // finishes.
                long Records_Count = test.Rows.Count;
                long lnCounter = 0;
                for (int jCntr = 0; !(jCntr > test.Rows.Count - 1); jCntr++)
                {
                    // Each line starts with the settlement date as yyyyMMdd, then the trimmed
                    // fields joined by '^'. A DBNull or missing value converts to an empty string.
                    gcSeiqtr_Export_Status.WriteLine(Convert.ToString(Convert.ToDateTime(dtDateofsettle).Date.ToString("yyyyMMdd")).Trim()
                        + "^" + Convert.ToString(test.Rows[jCntr]["Scheme"]).Trim()
                        + "^" + Convert.ToString(test.Rows[jCntr]["Exchcd"]).Trim()
                        + "^" + Convert.ToString(test.Rows[jCntr]["Isin"]).Trim()
                        + "^" + Convert.ToString(test.Rows[jCntr]["Isin"]).Trim()
                        + "^" + Convert.ToString(test.Rows[jCntr]["Isin"]).Trim()
                        + "^" + Convert.ToString(test.Rows[jCntr]["Isin"]).Trim()
                        + "^" + Convert.ToString(test.Rows[jCntr]["Snt"]).Trim()
                        + "^" + Convert.ToString(test.Rows[jCntr]["Snp"]).Trim()
                        + "^" + Convert.ToString(test.Rows[jCntr]["Rc"]).Trim()
                        + "^" + Convert.ToString(test.Rows[jCntr]["Rc"]).Trim()
                        + "^" + Convert.ToString(test.Rows[jCntr]["Obl"]).Trim()
                        + "^" + Convert.ToString(test.Rows[jCntr]["Snb"]).Trim()
                        + "^" + Convert.ToString(test.Rows[jCntr]["Bnb"]).Trim()
                        + "^" + Convert.ToString(test.Rows[jCntr]["Snc"]).Trim()
                        + "^" + Convert.ToString(test.Rows[jCntr]["Bnc"]).Trim()
                        + "^" + Convert.ToString(test.Rows[jCntr]["Cld"]).Trim());
                    lnCounter += 1;
                }
                if (gcSeiqtr_Export_Status != null) gcSeiqtr_Export_Status.Close();
                // File size and write time are read back from disk, so the writer must be closed
                // first for the length to include buffered text. An exception before this point
                // leaves a partial file that is never registered.
                loLdcommon.setUserImportFilesstat(tdTransactiondate, "SEIQTR", lcDatafile, "", "", 0,
                                                 Records_Count, lnCounter, new FileInfo(lcDatafile).Length,
                                                 System.IO.File.GetLastWriteTime(lcDatafile), 0, 0d);
                // This file is built after the exchange-specific one whatever tcExchangeoperation
                // holds. It always uses the xchange name with "bsefno" and holds the same rows as
                // the first file.
                lcDatafile = lcfilepath + "Seiqtr" + Convert.ToString(dtblCompanyinfo.Rows[0]["xchange"]).Trim() + "bsefno" + tdTransactiondate.ToString("yyyyMMdd") + ".txt";

                drFilename = tblFilename.NewRow();
                drFilename["Filename"] = lcDatafile;
                drFilename["Counter"] = 0;
                tblFilename.Rows.Add(drFilename);
                // The same writer variable is reused, so the first writer has to be closed before
                // it is replaced.
                gcSeiqtr_Export_Status = new System.IO.StreamWriter(lcDatafile);
                gcSeiqtr_Export_Status.WriteLine("Qindtdt^Qftype^Qmark^Qstckx^Qstcno^Qstnam^Qisin^Quts^Qsts^Qnots^Qnoms^Qrs^Qrm^Qrc^Qrmk^Qbbks^Qcbks^Qbka^Qfrbk^Qfts^Qopbks");
                Records_Count = test.Rows.Count;
                lnCounter = 0;
                for (int jCntr = 0; !(jCntr > test.Rows.Count - 1); jCntr++)
                {
                    gcSeiqtr_Export_Status.WriteLine(Convert.ToString(Convert.ToDateTime(dtDateofsettle).Date.ToString("yyyyMMdd")).Trim()
                        + "^" + Convert.ToString(test.Rows[jCntr]["Scheme"]).Trim()
                        + "^" + Convert.ToString(test.Rows[jCntr]["Exchcd"]).Trim()
                        + "^" + Convert.ToString(test.Rows[jCntr]["Isin"]).Trim()
                        + "^" + Convert.ToString(test.Rows[jCntr]["Isin"]).Trim()
                        + "^" + Convert.ToString(test.Rows[jCntr]["Isin"]).Trim()
                        + "^" + Convert.ToString(test.Rows[jCntr]["Isin"]).Trim()
                        + "^" + Convert.ToString(test.Rows[jCntr]["Snt"]).Trim()
                        + "^" + Convert.ToString(test.Rows[jCntr]["Snp"]).Trim()
                        + "^" + Convert.ToString(test.Rows[jCntr]["Rc"]).Trim()
                        + "^" + Convert.ToString(test.Rows[jCntr]["Rc"]).Trim()
                        + "^" + Convert.ToString(test.Rows[jCntr]["Obl"]).Trim()
                        + "^" + Convert.ToString(test.Rows[jCntr]["Snb"]).Trim()
                        + "^" + Convert.ToString(test.Rows[jCntr]["Bnb"]).Trim()
                        + "^" + Convert.ToString(test.Rows[jCntr]["Snc"]).Trim()
                        + "^" + Convert.ToString(test.Rows[jCntr]["Bnc"]).Trim()
                        + "^" + Convert.ToString(test.Rows[jCntr]["Cld"]).Trim());
                    lnCounter += 1;
                }

                if (gcSeiqtr_Export_Status != null) gcSeiqtr_Export_Status.Close();
                string status = loLdcommon.setUserImportFilesstat(tdTransactiondate, "SEIQTR", lcDatafile, "", "", 0,
                                                 Records_Count, lnCounter, new FileInfo(lcDatafile).Length,
                                                 System.IO.File.GetLastWriteTime(lcDatafile), 0, 0d);

                // The writer is already closed here; clearing it keeps the catch block from
                // touching it if a later step throws.
                gcSeiqtr_Export_Status?.Dispose();
                gcSeiqtr_Export_Status = null;
                drFilename = null;
                test?.Dispose(); test = null;
                // An empty message marks success for the caller, since failures leave text here.
                loLdcommon.gcErrormessage = "";
                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return true;
            }
            catch (Exception e)
            {
                int lnLine = 0;

                // Takes the line number at the end of the stack trace for the error message.
                // lnLine stays 0 when the trace does not end in digits.
                if (System.Text.RegularExpressions.Regex.IsMatch(e.StackTrace, @"\d+\s*$"))
                {
                    // Index > 0 ensures the trailing digits follow other trace text and are not
                    // the whole trace.
                    if (System.Text.RegularExpressions.Regex.Match(e.StackTrace, @"\d+\s*$").Index > 0)
                    {
                        lnLine = Convert.ToInt32(System.Text.RegularExpressions.Regex.Match(e.StackTrace, @"\d+\s*$").Value);
                    }
                }

                // Closing releases the file handle; the partial file stays on disk with the rows
                // written so far.
                if (gcSeiqtr_Export_Status != null) gcSeiqtr_Export_Status.Close();
                gcSeiqtr_Export_Status?.Dispose();
                gcSeiqtr_Export_Status = null;
                loLdcommon.gcErrormessage = "Error : " + e.Message + System.Environment.NewLine + "Module : " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Line No: " + lnLine.ToString();
                // The last SQL text built goes to the log along with the firm filter, which helps
                // trace which query or step failed.
                loLdcommon.WriteToErrorLog("SEBI QTR Export", e.StackTrace, loLdcommon.gcErrormessage, tcFirmfilter,"",lcStrsql);

                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return false;
            }
            finally
            {
                // The finally block runs after every return, including the early ones, so the
                // adapter and connection are disposed and nulled even when the method fails before
                // any query.
                loLdcommon.moDataadapter?.Dispose();
                loLdcommon.moDataadapter = null;
                // Nulling gcConn means any later call on the same loLdcommon fails the
                // open-connection check unless a new connection is assigned first.
                loLdcommon.gcConn.Dispose();
                loLdcommon.gcConn = null;
            }
        }
    }
}
