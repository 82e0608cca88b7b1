/*
 * Writes the cash-equivalent export text files for one firm and date and reports which files it
 * created in tblFilename. It first checks the connection and process bitness, loads a generation
 * XML file and a summary XML file, and reads setup parameters and a list of entry types from
 * Oracle. For each recognised entry type it opens a StreamWriter, writes one header line chosen by
 * tnGrossDebtorsCreditors, and starts a thread that fills the file through
 * dtbcash_equivalent_common. The calling thread polls every five seconds until all the threads
 * stop, then closes the writers. Errors come back as a null return plus text in
 * loLdcommon.gcErrormessage.
 */
using System;
using Oracle.ManagedDataAccess.Client;
using System.Data;
using System.Text.RegularExpressions;
using System.IO;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Reflection;
using System.Threading;
using System.Timers;

namespace DAL
{
    public partial class dalTransactionBook:DalDispose
    {
        #region : Export Cash Equivalent
        /// <summary>
        /// Returns modGlobal.M(3128) on success and null on any failure. tblFilename lists one row
        /// per file opened.
        /// </summary>
        public string ExportCashequivalent(Ldcommon.ldclasslibrary loLdcommon, string tcFilepath, string tcXmlfilename, DateTime tdTransactiondate, out DataTable tblFilename, string tcXmlsummaryfilename, int tnOnlycommodityclients, string tcExchangeOperation,int tnGrossDebtorsCreditors)
        {
            StreamWriter loFPCUN = null;
            StreamWriter loFPFUT = null;
            StreamWriter loFPFBB = null;
            StreamWriter loFPFOT = null;
            StreamWriter loFPFNA = null;
            StreamWriter loFPFFA = null;
            // Set first so that early returns leave the out table null.
            tblFilename = null;

            try
            {
                System.Data.DataTable tblGenerateNCDEXFO = new System.Data.DataTable();

                #region : Controls
                // The connection must already be open on entry; this method never opens it.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = modGlobal.M(452);
                    return null;
                }

                // A 32-bit process on a 64-bit system is refused, and the connection is closed.
                if (Environment.Is64BitOperatingSystem == true && Environment.Is64BitProcess == false)
                {
                    loLdcommon.gcErrormessage = modGlobal.M(864);
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    { loLdcommon.gcConn.Close(); }
                    return null;
                }


                // Each early return closes the connection, and the finally block disposes it as
                // well.
                if (System.IO.File.Exists(tcXmlfilename) != true)
                {
                    loLdcommon.gcErrormessage = modGlobal.M(72444) + tcXmlfilename.Trim() + modGlobal.M(4949);
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    { loLdcommon.gcConn.Close(); }
                    return null;
                }

                // DataTable.ReadXml needs a schema it can take from the file. An unreadable file
                // ends in the catch block.
                tblGenerateNCDEXFO.ReadXml(tcXmlfilename);


                if (System.IO.File.Exists(tcXmlsummaryfilename) != true)
                {
                    loLdcommon.gcErrormessage = modGlobal.M(72473) + tcXmlsummaryfilename.Trim() + modGlobal.M(4949);
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    { loLdcommon.gcConn.Close(); }
                    return null;
                }

                System.Data.DataTable tblSummary = new System.Data.DataTable();
                System.Data.XmlReadMode loReadMode = tblSummary.ReadXml(tcXmlsummaryfilename);


                string lcFilepath = string.Empty;
                // A blank or whitespace path falls back to the system temp folder. File names are
                // built by plain concatenation, so a given path needs its own trailing separator.
                if (tcFilepath.Trim() == string.Empty)
                {
                    lcFilepath = System.IO.Path.GetTempPath();
                }
                else
                {
                    lcFilepath = tcFilepath.Trim();
                }

                //create data table for generated Files
                tblFilename = new System.Data.DataTable();

                string lcquery = modGlobal.M(70801);
                loLdcommon.moDataadapter = new OracleDataAdapter(lcquery, loLdcommon.gcConn);
                // Filling from this query gives tblFilename its columns, including the
                // modGlobal.M(1716) column that the new file rows use.
                int serowsv6 = loLdcommon.moDataadapter.Fill(tblFilename);
                System.Data.DataTable tblsetupParameters = loLdcommon.getsetupparameters(1, 5);
                // Continues only if the first two characters of gcErrormessage equal
                // modGlobal.M(69689). A message shorter than two characters throws and is handled
                // by the catch.
                if (loLdcommon.gcErrormessage.Substring(0, 2) != modGlobal.M(69689))
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    { loLdcommon.gcConn.Close(); }
                    return null;
                }

                lcquery = string.Empty;
                System.Data.DataTable lotblTranspass = new System.Data.DataTable();
                
                // The query is assembled from fixed parts plus the financial year and firm number.
                // The exchange-operation filter is added only when tnOnlycommodityclients is 1.
                lcquery = modGlobal.M(4994);
                lcquery = lcquery + modGlobal.M(4953);
                lcquery = lcquery + modGlobal.M(23497);
                lcquery = lcquery + modGlobal.M(72502);
                lcquery = lcquery + modGlobal.M(72580);
                lcquery = lcquery + modGlobal.M(4047) + loLdcommon.gcFinancialyear + modGlobal.M(72712);
                lcquery = lcquery + modGlobal.M(72719) + loLdcommon.gcFirmnumber + modGlobal.M(72712);
                lcquery = lcquery + modGlobal.M(72776);
                if (tnOnlycommodityclients == 1)
                { lcquery = lcquery + modGlobal.M(72831) + tcExchangeOperation + modGlobal.M(72712); }
                lcquery = lcquery + modGlobal.M(72988);

                loLdcommon.moDataadapter = new OracleDataAdapter(lcquery, loLdcommon.gcConn);
                int lnRowsvb6 = loLdcommon.moDataadapter.Fill(lotblTranspass);
                // With no entry types there is nothing to write, so the method returns null with
                // an error set.
                if (lotblTranspass.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = modGlobal.M(73048);
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    { loLdcommon.gcConn.Close(); }
                    return null;
                }

                // One thread slot per entry type; a slot still null means that type was absent.
                Thread T1 = null;
                Thread T2 = null;
                Thread T3 = null;
                Thread T4 = null;
                Thread T5 = null;
                Thread T6 = null;


                for (int cy = 0; cy <= lotblTranspass.Rows.Count - 1; cy++)
                {

                    // The trimmed entry type is compared against six values, and any other value
                    // is skipped without creating a file.
                    string lcEntryType = Convert.ToString(lotblTranspass.Rows[cy][modGlobal.M(72564)]).Trim();
                    if (lcEntryType == modGlobal.M(73064))
                    {



                            string lcCUNFilename = string.Empty;
                            // Name = base path + prefix + first setup-parameter row value +
                            // separator + formatted transaction date + extension. This requires at
                            // least one setup row.
                            lcCUNFilename = lcFilepath + modGlobal.M(73115) + Convert.ToString(tblsetupParameters.Rows[0][modGlobal.M(56708)]).Trim() + modGlobal.M(73122) + tdTransactiondate.ToString(modGlobal.M(4055)) + modGlobal.M(73237);

                            // Each file is recorded as soon as it is named, so tblFilename also
                            // lists files whose thread later fails.
                            System.Data.DataRow dtNewRow = tblFilename.NewRow();
                            dtNewRow[modGlobal.M(1716)] = lcCUNFilename;
                            tblFilename.Rows.Add(dtNewRow);



                            loFPCUN = new StreamWriter(lcCUNFilename);


                            // The header is written on the calling thread before the worker
                            // starts, so it is always the first line.
                            if (tnGrossDebtorsCreditors == 0)
                            { loFPCUN.WriteLine(modGlobal.M(73253)); }
                            else
                            { loFPCUN.WriteLine(modGlobal.M(73283)); }

                            // Copied into a local so the lambda captures this iteration's value
                            // and not a later one.
                            string lcEntryTypeForCUN = Convert.ToString(lotblTranspass.Rows[cy][modGlobal.M(72564)]).Trim();
                            // The lambda captures the writer variable itself and passes it by ref.
                            // The writer is closed on the calling thread only after the polling
                            // loop ends.
                            var ThreadStart1 = new ThreadStart(() =>
                            {
                                #region :Generate CUN
                                dtbcash_equivalent_common(ref loFPCUN, tblGenerateNCDEXCUN, tblsummaryNCDEXCUN, lotblTranspass, lcEntryTypeForCUN);
                                #endregion
                            });
                            T1 = new Thread(ThreadStart1);

                            T1.Name = modGlobal.M(73302);

                            T1.Start();
                    }
                    else if (lcEntryType == modGlobal.M(73058))
                    {


                            string lcFUTFilename = string.Empty;
                            lcFUTFilename = lcFilepath + modGlobal.M(73305) + Convert.ToString(tblsetupParameters.Rows[0][modGlobal.M(56708)]).Trim() + modGlobal.M(73122) + tdTransactiondate.ToString(modGlobal.M(4055)) + modGlobal.M(73237);

                            System.Data.DataRow dtNewRow1 = tblFilename.NewRow();
                            dtNewRow1[modGlobal.M(1716)] = lcFUTFilename;
                            tblFilename.Rows.Add(dtNewRow1);

                            loFPFUT = new StreamWriter(lcFUTFilename);

                            // These are references to the same tables, not copies, so all threads
                            // read the same DataTable instances.
                            System.Data.DataTable tblGenerateNCDEXFUT = tblGenerateNCDEXFO;
                            System.Data.DataTable tblsummaryNCDEXFUT = tblSummary;



                            if (tnGrossDebtorsCreditors == 0)
                            { loFPFUT.WriteLine(modGlobal.M(73253)); }
                            else
                            { loFPFUT.WriteLine(modGlobal.M(73283)); }


                            string lcEntryTypeForFUT = Convert.ToString(lotblTranspass.Rows[cy][modGlobal.M(72564)]).Trim();
                            var ThreadStart2 = new ThreadStart(() =>
                            {
                                #region :Generate FUT
                                dtbcash_equivalent_common(ref loFPFUT, tblGenerateNCDEXFUT, tblsummaryNCDEXFUT, lotblTranspass, lcEntryTypeForFUT);
                                #endregion
                            });
                            T2 = new Thread(ThreadStart2);
                            T2.Name = modGlobal.M(73320);
                            T2.Start();
                    }
                    else if (lcEntryType == modGlobal.M(70566))
                    {



                            string lcFBBfilename = string.Empty;
                            lcFBBfilename = lcFilepath + modGlobal.M(73337) + Convert.ToString(tblsetupParameters.Rows[0][modGlobal.M(56708)]).Trim() + modGlobal.M(73122) + tdTransactiondate.ToString(modGlobal.M(4055)) + modGlobal.M(73237);

                            System.Data.DataRow dtNewRow2 = tblFilename.NewRow();
                            dtNewRow2[modGlobal.M(1716)] = lcFBBfilename;
                            tblFilename.Rows.Add(dtNewRow2);

                            loFPFBB = new StreamWriter(lcFBBfilename);



                            System.Data.DataTable tblGenerateNCDEXFBB = tblGenerateNCDEXFO;
                            System.Data.DataTable tblsummaryNCDEXFBB = tblSummary;

                            if (tnGrossDebtorsCreditors == 0)
                            { loFPFBB.WriteLine(modGlobal.M(73253)); }
                            else
                            { loFPFBB.WriteLine(modGlobal.M(73283)); }

                            string lcEntryTypeForFBB = Convert.ToString(lotblTranspass.Rows[cy][modGlobal.M(72564)]).Trim();
                            var ThreadStart3 = new ThreadStart(() =>
                            {
                                #region :Generate FBB
                                dtbcash_equivalent_common(ref loFPFBB, tblGenerateNCDEXFBB, tblsummaryNCDEXFBB, lotblTranspass, lcEntryTypeForFBB);
                                #endregion
                            });
                            T3 = new Thread(ThreadStart3);

                            T3.Name = modGlobal.M(73380);

                            T3.Start();
                    }
                    else if (lcEntryType == modGlobal.M(70565))
                    {



                            string lcFOTfilename = string.Empty;
                            // Unlike the other files, this name takes column modGlobal.M(73408)
                            // from the first row of lotblTranspass and uses its own separator and
                            // extension.
                            lcFOTfilename = lcFilepath + modGlobal.M(73385) + Convert.ToString(lotblTranspass.Rows[0][modGlobal.M(73408)]).Trim() + modGlobal.M(73416) + tdTransactiondate.ToString(modGlobal.M(4055)) + modGlobal.M(73483);

                            System.Data.DataRow dtNewRow3 = tblFilename.NewRow();
                            dtNewRow3[modGlobal.M(1716)] = lcFOTfilename;
                            tblFilename.Rows.Add(dtNewRow3);

                            loFPFOT = new StreamWriter(lcFOTfilename);

                            System.Data.DataTable tblGenerateNCDEXFBB = tblGenerateNCDEXFO;
                            System.Data.DataTable tblsummaryNCDEXFBB = tblSummary;


                            if (tnGrossDebtorsCreditors == 0)
                            { loFPFOT.WriteLine(modGlobal.M(73253)); }
                            else
                            { loFPFOT.WriteLine(modGlobal.M(73283)); }


                            string lcEntryTypeForFOT = Convert.ToString(lotblTranspass.Rows[cy][modGlobal.M(72564)]).Trim();
                            var ThreadStart4 = new ThreadStart(() =>
                            {
                                #region :Generate FOT
                                dtbcash_equivalent_common(ref loFPFOT, tblGenerateNCDEXFBB, tblsummaryNCDEXFBB, lotblTranspass, lcEntryTypeForFOT);
                                #endregion
                            });
                            T4 = new Thread(ThreadStart4);

                            T4.Name = modGlobal.M(73500);

                            T4.Start();
                    }
                    else if (lcEntryType == modGlobal.M(70567))
                    {



                            string lcFNAfilename = string.Empty;
                            // This name uses a different date format and no setup-parameter value.
                            lcFNAfilename = lcFilepath + modGlobal.M(73536) + tdTransactiondate.ToString(modGlobal.M(58867)) + modGlobal.M(72990);

                            System.Data.DataRow dtNewRow4 = tblFilename.NewRow();
                            dtNewRow4[modGlobal.M(1716)] = lcFNAfilename;
                            tblFilename.Rows.Add(dtNewRow4);

                            loFPFNA = new StreamWriter(lcFNAfilename);


                            if (tnGrossDebtorsCreditors == 0)
                            { loFPFNA.WriteLine(modGlobal.M(73253)); }
                            else
                            { loFPFNA.WriteLine(modGlobal.M(73283)); }

                            string lcEntryTypeForFNA = Convert.ToString(lotblTranspass.Rows[cy][modGlobal.M(72564)]).Trim();
                            var ThreadStart5 = new ThreadStart(() =>
                            {
                                #region :Generate FNA
                                dtbcash_equivalent_common(ref loFPFNA, tblGenerateNCDEXFO, tblSummary, lotblTranspass, lcEntryTypeForFNA);
                                #endregion
                            });
                            T5 = new Thread(ThreadStart5);

                            T5.Name = modGlobal.M(73549);

                            T5.Start();
                    }
                    else if (lcEntryType == modGlobal.M(70568))
                    {



                            string lcFFAfilename = string.Empty;
                            lcFFAfilename = lcFilepath + modGlobal.M(58797) + tdTransactiondate.ToString(modGlobal.M(58804)) + modGlobal.M(73597);

                            System.Data.DataRow dtNewRow5 = tblFilename.NewRow();
                            dtNewRow5[modGlobal.M(1716)] = lcFFAfilename;
                            tblFilename.Rows.Add(dtNewRow5);

                            loFPFFA = new StreamWriter(lcFFAfilename);

                            if (tnGrossDebtorsCreditors == 0)
                            { loFPFFA.WriteLine(modGlobal.M(73253)); }
                            else
                            { loFPFFA.WriteLine(modGlobal.M(73283)); }

                            string lcEntryTypeForFFA = Convert.ToString(lotblTranspass.Rows[cy][modGlobal.M(72564)]).Trim();
                            var ThreadStart6 = new ThreadStart(() =>
                            {
                                #region :Generate FFA
                                dtbcash_equivalent_common(ref loFPFFA, tblGenerateNCDEXFO, tblSummary, lotblTranspass, lcEntryTypeForFFA);
                                #endregion
                            });
                            T6 = new Thread(ThreadStart6);

                            T6.Name = modGlobal.M(73610);

                            T6.Start();
                    }
                }


                // Leaves when every slot is null, Stopped or Unstarted. A thread in any other
                // state, such as WaitSleepJoin, keeps the loop running.
                while (true)
                {
                    if ((T1 == null || T1.ThreadState == System.Threading.ThreadState.Stopped || T1.ThreadState == System.Threading.ThreadState.Unstarted) &&
                        (T2 == null || T2.ThreadState == System.Threading.ThreadState.Stopped || T2.ThreadState == System.Threading.ThreadState.Unstarted) &&
                        (T3 == null || T3.ThreadState == System.Threading.ThreadState.Stopped || T3.ThreadState == System.Threading.ThreadState.Unstarted) &&
                        (T4 == null || T4.ThreadState == System.Threading.ThreadState.Stopped || T4.ThreadState == System.Threading.ThreadState.Unstarted) &&
                        (T5 == null || T5.ThreadState == System.Threading.ThreadState.Stopped || T5.ThreadState == System.Threading.ThreadState.Unstarted) &&
                        (T6 == null || T6.ThreadState == System.Threading.ThreadState.Stopped || T6.ThreadState == System.Threading.ThreadState.Unstarted))
                    { break; }

                    // If an error appears whose first two characters differ from
                    // modGlobal.M(69689), the method waits for every thread to finish with Join
                    // rather than stopping them.
                    if (!string.IsNullOrEmpty(loLdcommon.gcErrormessage) && loLdcommon.gcErrormessage.Substring(0, 2) != modGlobal.M(69689))
                    {
                        T1?.Join();
                        T2?.Join();
                        T3?.Join();
                        T4?.Join();
                        T5?.Join();
                        T6?.Join();
                        break;
                    }

                    // The check runs every five seconds, so up to five seconds can pass after the
                    // last thread ends.
                    Thread.Sleep(5000);
                   

                }

                // Closing flushes each writer's buffered text, which is safe only because all
                // threads have stopped.
                loFPCUN?.Close();
                loFPFUT?.Close();
                loFPFBB?.Close();
                loFPFOT?.Close();
                loFPFNA?.Close();
                loFPFFA?.Close();

                loFPCUN?.Dispose();
                loFPFUT?.Dispose();
                loFPFBB?.Dispose();
                loFPFOT?.Dispose();
                loFPFNA?.Dispose();
                loFPFFA?.Dispose();

                loFPCUN = null;
                loFPFUT = null;
                loFPFBB = null;
                loFPFOT = null;
                loFPFNA = null;
                loFPFFA = null;


                lotblTranspass.Dispose();
                tblGenerateNCDEXFO.Dispose();
                tblSummary.Dispose();
                tblsetupParameters.Dispose();

                lotblTranspass = null;
                tblGenerateNCDEXFO = null;
                tblSummary = null;
                tblsetupParameters = null;
                lcquery = null;

                // Success is returned even if the polling loop ended on an error message;
                // gcErrormessage then still holds that text.
                return modGlobal.M(3128);

                #endregion

            }
            catch (Exception ex)
            {
                int lnlinenumber = 0;
                // lnlinenumber stays 0 unless the stack trace matches modGlobal.M(73618) at an
                // index above 0. In that case, the text from six characters past the first
                // modGlobal.M(4948) to the end is parsed as the line number.
                if (Regex.IsMatch(ex.StackTrace, modGlobal.M(73618)))
                {
                    if (Regex.Match(ex.StackTrace, modGlobal.M(73618)).Index > 0)
                    { lnlinenumber = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf(modGlobal.M(4948), 0) + 6)); }
                }

                // Writers are closed here too, so files opened before the failure are flushed and
                // released.
                loFPCUN?.Close();
                loFPFUT?.Close();
                loFPFBB?.Close();
                loFPFOT?.Close();
                loFPFNA?.Close();
                loFPFFA?.Close();

                loFPCUN?.Dispose();
                loFPFUT?.Dispose();
                loFPFBB?.Dispose();
                loFPFOT?.Dispose();
                loFPFNA?.Dispose();
                loFPFFA?.Dispose();

                loFPCUN = null;
                loFPFUT = null;
                loFPFBB = null;
                loFPFOT = null;
                loFPFNA = null;
                loFPFFA = null;


                // The error text combines the exception message, the method name and the parsed
                // line number, and is sent to WriteToErrorLog.
                loLdcommon.gcErrormessage = modGlobal.M(73631) + ex.Message + Environment.NewLine + modGlobal.M(73674) + System.Reflection.MethodBase.GetCurrentMethod().Name + modGlobal.M(73709) + lnlinenumber.ToString();
                loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, modGlobal.M(3128));

                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                return null;
            }
            finally
            {

                // Runs on every path. loLdcommon.gcConn is therefore disposed and null after any
                // call, and the caller must set up a new connection before using loLdcommon again.
                loLdcommon.moDataadapter.Dispose();
                loLdcommon.gcConn.Dispose();
                loLdcommon.gcConn = null;


            }
        }
        #endregion
    }
}
