/*
 * Reads a holdings table from an XML file and writes two fixed-layout text files from the rows
 * whose clbalqty is positive. Rows whose isin begins with "IN" go to a PLD_ file, and all other
 * rows go to a PU_ file. For each file, a slip book is read through getslipbook and a slip number
 * is derived from it. The incremented lastslipno is committed to the slipbook table in its own
 * transaction before the file is written. Success is reported by setting loLdcommon.gcErrormessage
 * to "OK", filling both out paths and returning the table that was read; failures return null and
 * leave the shared connection gcConn closed.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using Oracle.ManagedDataAccess.Client;
using System.IO;
using System.Text.RegularExpressions;
using System.Reflection;
namespace jalletro
{
    /// <summary>
    /// class for reports 
    /// </summary>
    public partial class Sebienreport
    {
        /// <summary>
        /// Export Bank Pledge Unpledge for SEBI Enchanced Reporting
        /// </summary>
        public System.Data.DataTable SebiBankPledge_unpledge_export(DateTime tdTransactiondate,Ldcommon.ldclasslibrary loLdcommon, string tcFilepath,string tcFilename 
            , out string  tcExportfile, Ldcommon.ldclasslibrary loAldeRia, out string tcCdslexportfile)
        {
            // Holds the last SQL text run so the catch block can pass it to WriteToErrorLog; it
            // stays empty until the PU_ detail query is built.
            string lcSql=string.Empty;
            // Declared outside the try so the catch block can close a writer that is still open
            // when an exception is thrown.
            System.IO.StreamWriter loSw = null;
            OracleCommand loOraclecommand = loLdcommon.gcConn.CreateCommand();
            OracleTransaction loOracleTransaction = null;
            // Both out paths start as null, so any early return or exception leaves the caller
            // with no file names.
            tcExportfile = null;
            tcCdslexportfile = null;
            try
            {
                // The caller must open gcConn first. This branch appends to the existing message
                // instead of replacing it, and there is nothing to close here.
                if (loLdcommon.gcConn.State != System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = loLdcommon.gcErrormessage  + "Please Open Firm Connection ";
                    return null;
                }
                // Rejects a 32-bit process running on a 64-bit OS, closing the connection before
                // returning.
                if (System.Environment.Is64BitOperatingSystem == true && System.Environment.Is64BitProcess == false)
                {
                    loLdcommon.gcErrormessage = "64-bit DotNet programs cannot run on a 32-bit OS";
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                // tcFilename is the XML input that is read into loDatatable further down; a
                // missing file ends the call before any slip number is consumed.
                if (System.IO.File.Exists(tcFilename) == false)
                {
                    loLdcommon.gcErrormessage = "No such file exists. " + tcFilename.Trim() + " Please check";
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                string lcFullpath;
                // A blank tcFilepath falls back to the user's temp folder. A null tcFilepath
                // throws on Trim and is handled by the outer catch.
                if (tcFilepath.Trim() == "")
                {
                    lcFullpath = System.IO.Path.GetTempPath();
                }
                else
                {
                    lcFullpath = tcFilepath.Trim();
                }
                // Creates the output folder when it is missing. If creation fails, the error is
                // logged with an empty SQL text and the method returns null.
                if (System.IO.Directory.Exists(lcFullpath) == false)
                {
                    try
                    {
                        System.IO.DirectoryInfo loDir = System.IO.Directory.CreateDirectory(lcFullpath);
                    }
                    catch(Exception loException)
                    {
                        string lcLinenumber = string.Empty;
                        if (System.Text.RegularExpressions.Regex.IsMatch(loException.StackTrace, @":line\s+[0-9]+$"))
                        {
                            if (Regex.Match(loException.StackTrace, @":line\s+[0-9]+$").Index > 0)
                            {
                                lcLinenumber = System.Convert.ToString(loException.StackTrace.Substring(loException.StackTrace.IndexOf(@":line ", 0) + 6));
                            }
                        }
                        loLdcommon.gcErrormessage = "Directory " + lcFullpath + " does not exist. Please check";
                        loLdcommon.WriteToErrorLog("AldeRia", loException.StackTrace, loLdcommon.gcErrormessage,
                                                 loLdcommon.gcFirmnumber,
                                                 "", lcSql);
                        if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }
                }
                System.Data.DataTable loDatatable;
                loDatatable = new System.Data.DataTable();
                // The whole input file is loaded at once; its rows drive the counting and writing
                // passes for both export files.
                loDatatable.ReadXml(tcFilename);
                // An empty table is reported with the same message as a missing file.
                if (loDatatable.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "No such file exists. " + tcFilename.Trim() + "  Please check";
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                int lnSlipbookrno;
                lnSlipbookrno = 1;
                System.Data.DataTable loSlipbook;
                // Reads the slip book used for the PLD_ file. getslipbook reports through
                // gcErrormessage, and only a message starting with "OK" counts as success.
                loSlipbook = loAldeRia.getslipbook(1, 1, "", "lcvoutwards", "", loLdcommon);
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                // A successful call that finds no slip book row still stops the export.
                if (loSlipbook.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "Unable to Proceed Try Again " + "  Please check";
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                // The slip number is slipbookfrom plus the current lastslipno. For example, 5000 +
                // 41 gives 5041, which is written as "0005041" in every PLD_ record.
                lnSlipbookrno = System.Convert.ToInt32(loSlipbook.Rows[0]["slipbookfrom"]) + System.Convert.ToInt32(loSlipbook.Rows[0]["lastslipno"]);
                int lnLastslipno;
                lnLastslipno = System.Convert.ToInt32(loSlipbook.Rows[0]["lastslipno"]);
                // Increments lastslipno in the in-memory row; that new value is what the update
                // below binds.
                loSlipbook.Rows[0]["lastslipno"] =System.Convert.ToInt32(loSlipbook.Rows[0]["lastslipno"])+1;
                loOraclecommand = loLdcommon.gcConn.CreateCommand();
                loOraclecommand.CommandType = System.Data.CommandType.Text;
                loOracleTransaction = null;
                loOracleTransaction = loLdcommon.gcConn.BeginTransaction();
                loOraclecommand.Transaction = loOracleTransaction;
                // Parameters bind by name, so their order does not matter. financialyear is added
                // and then removed, so the update matches only on firm number, slip book id, slip
                // book serial number and slip book type.
                loOraclecommand.CommandText = @" update slipbook set lastslipno =:lastslipno";
                loOraclecommand.CommandText = loOraclecommand.CommandText + @" where firmnumber=:firmnumber and slipbookid=:slipbookid and slipbooksino=:slipbooksino ";
                loOraclecommand.CommandText = loOraclecommand.CommandText + @" and slipbooktype=:slipbooktype";
                loOraclecommand.BindByName = true;
                OracleParameter loFinyear = loOraclecommand.Parameters.Add("lastslipno", System.Convert.ToInt32(loSlipbook.Rows[0]["lastslipno"]));
                OracleParameter loFirmnumber = loOraclecommand.Parameters.Add("firmnumber", loLdcommon.gcFirmnumber);
                OracleParameter loSlipbookid = loOraclecommand.Parameters.Add("slipbookid", (loSlipbook.Rows[0]["slipbookid"]));
                OracleParameter loSlipbooktype = loOraclecommand.Parameters.Add("slipbooktype", (loSlipbook.Rows[0]["slipbooktype"]));
                OracleParameter loFinancialyear = loOraclecommand.Parameters.Add("financialyear", (loSlipbook.Rows[0]["financialyear"]));
                loOraclecommand.Parameters.Remove(loFinancialyear);
                OracleParameter loSlipbookserialno = loOraclecommand.Parameters.Add("slipbooksino", (loSlipbook.Rows[0]["slipbookno"]));
                int lnExceutenonqueryres = loOraclecommand.ExecuteNonQuery();
                // The counter is committed before the file exists, so a later failure still leaves
                // that slip number used.
                loOracleTransaction.Commit();
                int lnReportid;
                lnReportid = 1;
                string lcExportfile;
                lcExportfile = string.Empty;
                // The name is PLD_ plus the transaction date as ddMMyyyy plus "_0" and the report
                // id padded to two digits; report id 1 gives a suffix of "_001.txt". Any existing
                // file of that name is deleted first.
                lcExportfile = lcFullpath + @"\PLD_" + tdTransactiondate.ToString("ddMMyyyy") + @"_" + "0" + lnReportid.ToString().PadLeft(2, '0') + @".txt";
                if (System.IO.File.Exists(lcExportfile))
                {
                    System.IO.File.Delete(lcExportfile);
                }
                long lnCount;
                long lnTotchildledgers;
                lnCount = 0;
                lnTotchildledgers = 0;
                // First pass counting the rows for the PLD_ file: positive clbalqty and an isin
                // starting with "IN". An isin shorter than two characters throws on Substring and
                // ends in the catch.
                for (int i = 0; i <= loDatatable.Rows.Count - 1; i++)
                {
                    if (System.Convert.ToDouble(loDatatable.Rows[i]["clbalqty"]) > 0)
                    {
                        if (System.Convert.ToString(loDatatable.Rows[i]["isin"]).Trim().Substring(0, 2) == "IN")
                        {
                            lnCount = lnCount + 1;
                        }
                    }
                }
                double lnTotqty;
                lnTotqty = 0;
                int lnTotdet;
                lnTotdet = 1;
                // No PLD_ file is created when no row qualifies, and tcExportfile then stays null;
                // the PU_ part below still runs.
                if (lnCount != 0)
                {
                    loSw = new System.IO.StreamWriter(lcExportfile);
                    // Opening line; the identical literal line also closes the file after the
                    // total line.
                    loSw.WriteLine("990000000000000      " + "TXT" + "   00000" + "                                                     " + "000");
                    // Batch header line: the padded slip number, the trancode and commcode of
                    // table row 0 (whether or not that row qualified), the record count padded to
                    // five digits, the transaction date and today's date.
                    loSw.WriteLine(lnSlipbookrno.ToString().Trim().PadLeft(7, '0') + "SR        " + System.Convert.ToString(loDatatable.Rows[0]["trancode"]).Trim() + System.Convert.ToString(loDatatable.Rows[0]["commcode"]).Trim() + lnCount.ToString().Trim().PadLeft(5, '0') + tdTransactiondate.ToString("dd-MMM-yyyy") + System.DateTime.Now.ToString("dd-MMM-yyyy") + "".PadLeft(2, ' '));
                    for (int i = 0; i <= loDatatable.Rows.Count - 1; i++)
                    {
                        if (System.Convert.ToDouble(loDatatable.Rows[i]["clbalqty"]) > 0)
                        {
                            if (System.Convert.ToString(loDatatable.Rows[i]["isin"]).Trim().Substring(0, 2) == "IN")
                            {
                                double lnqty;
                                // Quantities are scaled by 1000 and left-padded with zeros to 15
                                // characters. For example, 12.5 becomes 12500 and then
                                // "000000000012500".
                                lnqty = System.Convert.ToDouble(loDatatable.Rows[i]["clbalqty"]) * 1000;
                                string lcQty;
                                lcQty = lnqty.ToString().Trim();
                                lnTotqty = lnTotqty + System.Convert.ToDouble(loDatatable.Rows[i]["clbalqty"]);
                                lcQty = lcQty.PadLeft(15, '0');
                                DateTime loLlockuntill;
                                // expirydate must be exactly dd-MMM-yyyy with English month
                                // abbreviations; any other text throws a FormatException that ends
                                // in the catch.
                                loLlockuntill = DateTime.ParseExact(System.Convert.ToString(loDatatable.Rows[i]["expirydate"]), "dd-MMM-yyyy", new System.Globalization.CultureInfo("en-us"));
                                // Detail line: slip number, a running sequence from lnTotdet
                                // padded to five digits, user_refno padded to 12, the scaled
                                // quantity, the transaction date, the lock-until date, then isin,
                                // foliono and lockinperiod with fixed padding.
                                loSw.WriteLine(lnSlipbookrno.ToString().Trim().PadLeft(7, '0') + "SD" + lnTotdet.ToString().Trim().PadLeft(5, '0') + "BSE" + "".PadLeft(2, ' ') + System.Convert.ToString(loDatatable.Rows[i]["user_refno"]).Trim().PadRight(12, ' ') + lcQty +
                                    tdTransactiondate.ToString("dd-MMM-yyyy") + "".PadLeft(1, ' ') + loLlockuntill.ToString("dd-MMM-yyyy") + System.Convert.ToString(loDatatable.Rows[i]["isin"]).Trim() + System.Convert.ToString(loDatatable.Rows[i]["foliono"]).Trim() + "".PadRight(8, ' ') + "".PadRight(20, ' ') + System.Convert.ToString(loDatatable.Rows[i]["lockinperiod"]).Trim().PadRight(20, ' ') + "          " + "".PadRight(8, ' '));
                                lnTotdet = lnTotdet + 1;
                            }
                        }
                    }
                    // lnTotdet has risen above 1 once any detail line is written, because the
                    // writing pass uses the same filter as the counting pass.
                    if (lnTotdet != 1)
                    {
                        // The total line scales the raw sum, not the per-line rounded strings. For
                        // example, rows of 12.5 and 3 give 15.5, then 15500, then
                        // "000000000015500", and this value appears twice on the line.
                        double lnQ = lnTotqty * 1000;
                        string lcTqty = lnQ.ToString().Trim();
                        lcTqty = lcTqty.PadLeft(15, '0');
                        loSw.WriteLine(lnSlipbookrno.ToString().Trim().PadLeft(7, '0') + "OK" + "".PadRight(6, ' ') + "000000000000000".PadRight(45, '0') + lcTqty + "000000000000000".PadRight(60, '0') + lcTqty);

                        loSw.WriteLine("990000000000000      " + "TXT" + "   00000" + "                                                     " + "000");
                    }
                    tcExportfile = lcExportfile;
                    if (loSw != null)
                    {
                        loSw.Close();
                    }
                    // Records the export in the user's file statistics with the record count, file
                    // size and last write time. The writer is closed first so that size and time
                    // are final.
                    string lcErrormsg = loLdcommon.setUserImportFilesstat(System.DateTime.Now, 
                        "Export", lcExportfile, "", "", 0, lnCount, 
                        lnTotchildledgers, new System.IO.FileInfo(lcExportfile).Length, 
                        System.IO.File.GetLastWriteTime(lcExportfile));
                }
                  // Second export: a separate slip book and a fresh slip number are taken,
                  // following the same read, increment and commit steps as the PLD_ file.
                  loSlipbook = new System.Data.DataTable();
                  lnSlipbookrno = 1;
                  loSlipbook = loAldeRia.getslipbook(1, 1, "", "lcvoutwards1", "", loLdcommon);
                  // The same "OK" prefix check applies. A failure here returns null even though
                  // the PLD_ file and its counter update are already done.
                  if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                  {
                      if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                      {
                          loLdcommon.gcConn.Close();
                      }
                      return null;
                  }
                  if (loSlipbook.Rows.Count == 0)
                  {
                      loLdcommon.gcErrormessage = "Unable to Proceed Try Again " + "  Please check";
                      if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                      {
                          loLdcommon.gcConn.Close();
                      }
                      return null;
                  }
                  // Same derivation as for the first file, using this slip book's slipbookfrom and
                  // lastslipno.
                  lnSlipbookrno = System.Convert.ToInt32(loSlipbook.Rows[0]["slipbookfrom"]) + System.Convert.ToInt32(loSlipbook.Rows[0]["lastslipno"]);
                   lnLastslipno = System.Convert.ToInt32(loSlipbook.Rows[0]["lastslipno"]);
                  loSlipbook.Rows[0]["lastslipno"] = System.Convert.ToInt32(loSlipbook.Rows[0]["lastslipno"]) + 1;
                  loOraclecommand = loLdcommon.gcConn.CreateCommand();
                  loOraclecommand.CommandType = System.Data.CommandType.Text;
                  loOracleTransaction = null;
                  loOracleTransaction = loLdcommon.gcConn.BeginTransaction();
                  loOraclecommand.Transaction = loOracleTransaction;
                  loOraclecommand.CommandText = @" update slipbook set lastslipno =:lastslipno";
                  loOraclecommand.CommandText = loOraclecommand.CommandText + @" where firmnumber=:firmnumber and slipbookid=:slipbookid and slipbooksino=:slipbooksino ";
                  loOraclecommand.CommandText = loOraclecommand.CommandText + @" and slipbooktype=:slipbooktype";
                   loOraclecommand.BindByName = true;
                   loFinyear = loOraclecommand.Parameters.Add("lastslipno", System.Convert.ToInt32(loSlipbook.Rows[0]["lastslipno"]));
                   loFirmnumber = loOraclecommand.Parameters.Add("firmnumber", loLdcommon.gcFirmnumber);
                   loSlipbookid = loOraclecommand.Parameters.Add("slipbookid", (loSlipbook.Rows[0]["slipbookid"]));
                   loSlipbooktype = loOraclecommand.Parameters.Add("slipbooktype", (loSlipbook.Rows[0]["slipbooktype"]));
                   loFinancialyear = loOraclecommand.Parameters.Add("financialyear", (loSlipbook.Rows[0]["financialyear"]));
                   loOraclecommand.Parameters.Remove(loFinancialyear);
                   loSlipbookserialno = loOraclecommand.Parameters.Add("slipbooksino", (loSlipbook.Rows[0]["slipbookno"]));
                    lnExceutenonqueryres = loOraclecommand.ExecuteNonQuery();
                  // Committed before the PU_ file is written, so a later failure leaves this
                  // counter advanced as well.
                  loOracleTransaction.Commit();
                  lnReportid = 1;
                  lcExportfile = string.Empty;
                  // Same naming scheme as the PLD_ file but with the PU_ prefix, and any existing
                  // file of that name is deleted first.
                  lcExportfile = lcFullpath + @"\PU_" + tdTransactiondate.ToString("ddMMyyyy") + @"_" + "0" + lnReportid.ToString().PadLeft(2, '0') + @".txt";
                  if (System.IO.File.Exists(lcExportfile))
                  {
                      System.IO.File.Delete(lcExportfile);
                  }
                   // Count and total are computed before writing because the header carries both.
                   // The filter is positive clbalqty with an isin that does not start with "IN".
                   lnCount =0;
                  lnTotqty =0;
                  for (int i = 0; i <= loDatatable.Rows.Count - 1; i++)
                  {
                      if (System.Convert.ToDouble(loDatatable.Rows[i]["clbalqty"]) > 0)
                      {
                          if (System.Convert.ToString(loDatatable.Rows[i]["isin"]).Trim().Substring(0, 2) != "IN")
                          {
                              lnCount = lnCount + 1;
                              lnTotqty = lnTotqty + System.Convert.ToDouble(loDatatable.Rows[i]["clbalqty"]);
                          }
                      }
                  }
                   lnTotchildledgers = 0;
                  // Unlike the PLD_ file, this file is always created, and with no qualifying rows
                  // it holds only the header.
                  loSw = new System.IO.StreamWriter(lcExportfile);
                  // Header line: the count padded to six digits, the unscaled total quantity
                  // padded to eight characters, the transaction date and the user id padded or cut
                  // to exactly six characters, so "AB" becomes "AB    ". Fixed zero blocks
                  // separate the fields.
                  loSw.WriteLine("HDR" +lnCount.ToString().Trim().PadLeft(6, '0') + "00000000" + lnTotqty.ToString().Trim().PadLeft(8, '0') + "00000000" + tdTransactiondate.ToString("dd-MMM-yyyy") + "00000000" + loLdcommon.gcUserid.PadRight(6, ' ').Substring(0, 6));
                  lnTotdet = 1;
                  for (int i = 0; i <= loDatatable.Rows.Count - 1; i++)
                  {
                      if (System.Convert.ToDouble(loDatatable.Rows[i]["clbalqty"]) > 0)
                      {
                          if (System.Convert.ToString(loDatatable.Rows[i]["isin"]).Trim().Substring(0, 2) != "IN")
                          {
                              double lnQty;
                              lnQty = System.Convert.ToDouble(loDatatable.Rows[i]["clbalqty"]);
                              string lcQty;
                              lcQty = lnQty.ToString().Trim();
                              DateTime loLdate;
                              // Same dd-MMM-yyyy parsing rule as for the PLD_ rows; a bad date
                              // throws into the catch.
                              loLdate = DateTime.ParseExact(System.Convert.ToString(loDatatable.Rows[i]["expirydate"]), "dd-MMM-yyyy", new System.Globalization.CultureInfo("en-us"));
                              DataTable loSlipdt;
                              loSlipdt = new DataTable();
                              // This query does not depend on the row, so each detail line reruns
                              // it and gets the same result. Its text stays in lcSql for the error
                              // log.
                              lcSql =@"select slipbookno from enkcvtrans where slipbooktype=(select othslipbooktype from owners where firmnumber=:firmnumber)" ;
                              // Replaces the shared moDataadapter field on loLdcommon on every
                              // iteration.
                              loLdcommon.moDataadapter= new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                              loLdcommon.moDataadapter.SelectCommand.Parameters.Add("firmnumber", loLdcommon.gcFirmnumber);
                               // Only the first returned row is used; an empty result makes
                               // Rows[0] throw and ends in the catch.
                               int lnSlipdtfill = loLdcommon.moDataadapter.Fill(loSlipdt);
                              // Detail line: the sequence from lnTotdet padded to at least two
                              // digits (at 100 it widens to three), the slip book number,
                              // user_refno, trancode, commcode, isin, foliono, the unscaled
                              // quantity, the slip number, lockinperiod and both dates, with zero
                              // blocks between fields.
                              loSw.WriteLine(lnTotdet.ToString().PadLeft(2, '0') + "00000000" + System.Convert.ToString(loSlipdt.Rows[0]["slipbookno"]) + "00000000"
                                  + System.Convert.ToString(loDatatable.Rows[i]["user_refno"]).Trim().PadRight(12, ' ') + "00000000"
                                  + System.Convert.ToString(loDatatable.Rows[i]["trancode"]).Trim()
                                  + System.Convert.ToString(loDatatable.Rows[i]["commcode"]).Trim() + "00000000"
                                  + System.Convert.ToString(loDatatable.Rows[i]["isin"]).Trim()
                                  + System.Convert.ToString(loDatatable.Rows[i]["foliono"]).Trim() + "00000000"
                                  + lcQty + "00000000" + lnSlipbookrno.ToString().Trim()
                                  + "000000000000" + System.Convert.ToString(loDatatable.Rows[i]["lockinperiod"]).Trim() + "00000000"
                                  + tdTransactiondate.ToString("dd-MMM-yyyy") + "00000000" + loLdate.ToString("dd-MMM-yyyy"));
                              lnTotdet = lnTotdet + 1;
                          }
                      }
                  }
                  // tcCdslexportfile is set even when the file holds only its header.
                  tcCdslexportfile = lcExportfile;
                  if (loSw != null)
                  {
                      loSw.Close();
                  }
                  // Logs the PU_ file in the same way as the PLD_ file; lnTotchildledgers is
                  // always 0 here.
                  string lcCdslErrormsg = loLdcommon.setUserImportFilesstat(System.DateTime.Now,
                     "Export", lcExportfile, "", "", 0, lnCount,
                     lnTotchildledgers, new System.IO.FileInfo(lcExportfile).Length,
                     System.IO.File.GetLastWriteTime(lcExportfile));
                  // Overwrites the "OK" left by getslipbook so the caller sees a plain success
                  // message.
                  loLdcommon.gcErrormessage = "OK";
                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
              {
                  loLdcommon.gcConn.Close();
                }
                    // Returns the table read from the input XML, not the exported lines.
                    return loDatatable;
            }
            catch (Exception loException)
            {
                int lnErrorLine = 0;
                // The line number is taken only when the stack trace ends in ":line N" from debug
                // symbols. Otherwise it stays 0. With several frames, the number of the last
                // frame is taken.
                if (System.Text.RegularExpressions.Regex.IsMatch(loException.StackTrace, @":line\s+[0-9]+$"))
                {
                    if (Regex.Match(loException.StackTrace, @":line\s+[0-9]+$").Index > 0)
                    {
                        lnErrorLine = System.Convert.ToInt32(Regex.Match(loException.StackTrace, @":line\s+([0-9]+)$").Groups[1].Value);
                    }
                }
                // The reported method name comes from reflection, and the line number is 0 when
                // the stack trace carries none.
                loLdcommon.gcErrormessage = "Error: " + loException.Message + System.Environment.NewLine +
                                           "Method: " + System.Reflection.MethodBase.GetCurrentMethod().Name +
                                           " Line Number :" + lnErrorLine;
                // Closes a writer left open by the failure, so a partly written file is released.
                if (loSw != null)
                {
                    loSw.Close();
                }
                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // Logs the stack trace, the message, the firm number, the user id joined with the
                // login IP address, and the last SQL text, which may be empty.
                loLdcommon.WriteToErrorLog("AldeRia", loException.StackTrace,
                 loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber,
                 loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, lcSql);
                // A null return together with an "Error:" message in gcErrormessage is how the
                // caller detects failure.
                return null;
            }
        }
    }
}
