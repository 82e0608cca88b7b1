/*
 * Builds fixed-width text export files from transfer rows, one file per group of rows that share
 * supplier number, SI frame id, firm number, batch and PO number. The rows are sorted so that each
 * group is contiguous. When any key changes, the open file gets a totals trailer and its stats are
 * recorded through setUserImportFilesstat; the next slip sequence is then taken from the slip
 * book, written back in its own transaction, and a new file is opened with a header line. Each row
 * adds one detail line and adds its amount to the running total. The method returns a table of
 * written file names, or null after any failure, closing the shared connection in those paths.
 */
using System;
using System.Text.RegularExpressions;
using System.Data;
using System.Reflection;
using System.IO;
using Oracle.ManagedDataAccess.Client;

namespace bentopooltransfer
{ 
    public partial class bentopoolinst
    {
        #region Method Export File

        /// <summary>
        /// Returns tblArr, which holds every firmbeneficiary row plus one added row per file
        /// written, with Name set to the file path. An empty tblbentopool throws when row 0 is
        /// read, and the catch block turns that into null.
        /// </summary>
        public DataTable speedecusaexport(string tcBackend, DataTable tblbentopool, DateTime tdExecutiondate,
            Int32 tnDirectexport, String tcTransfercriteria, string tcFilepath, string tcDpcode, Ldcommon.ldclasslibrary loLdcommon
            , Ldcommon.ldclasslibrary loAldeRia, int tnOfferforbuy)
        {
            // The firmbeneficiary query fills this table first, so the caller gets those rows
            // followed by the file rows added in the loop.
            DataTable tblArr = new DataTable();
            // Only one writer is open at a time. It stays open across loop iterations until the
            // group changes or the loop ends.
            StreamWriter txtWriter = null;
            string lcExecutiondate;
            string lccommand;
            DataTable lcSlipcount;

            string lcLastpono;
            string lcLastbatch;
            string lcsupplychainid;
            string lcBuyerban;
            string lcDdlnumber;
            Int32 lcBeforepono;
            string lcInvoicedocu;

            Int32 lnOrdernumber;
            Int32 lnLine;
            Int32 lnPono;
            Int64 lnPonumber;
            Int32 lnRowcount;
            double lnPostotal;
            Int32 lncnt;
            int lnCount;
            string lcFilename;

            try
            {
                // The invariant culture keeps the slashes fixed whatever the machine locale is.
                // The result is always 10 characters, day/month/four-digit year, and it is copied
                // into every detail line.
                lcExecutiondate = tdExecutiondate.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);

                lcInvoicedocu = string.Empty;

                lccommand = "select * from firmbeneficiary ";

                loLdcommon.moDataadapter = new OracleDataAdapter(lccommand, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(tblArr);

                // Sorting puts every row of a group next to each other. Without it, an interleaved
                // row would look like a key change and split one group across several files.
                tblbentopool.DefaultView.Sort = "suppliernumber,Pono,siframeid, batch, firmnumber,invoicedate,slipnum,credebitnote";
                tblbentopool = tblbentopool.DefaultView.ToTable();

                lcSlipcount = new DataTable();

                lcLastpono = string.Empty;
                lcLastbatch = string.Empty;
                lcBuyerban = string.Empty;
                lcsupplychainid = string.Empty;
                lnOrdernumber = 1;
                lcDdlnumber = string.Empty;
                // These start values never match a real row, so row 0 always passes the key-change
                // test below and opens the first file.
                lnLine = -1;
                lnPono = 1;
                // lnPonumber and lnPono give each row a running position within its PO number. The
                // position restarts at 1 only when pono changes.
                lnPonumber = Convert.ToInt64(tblbentopool.Rows[0]["pono"]);
                lnRowcount = tblbentopool.Rows.Count;
                lnCount = 0;
                lcFilename = "";
                lnPostotal = 0;

                for (Int32 i = 0; i <= tblbentopool.Rows.Count - 1; i++)
                {
                    // This is the group-break test. It passes on the first row, or when supplier
                    // number, SI frame id, firm number, batch or pono differs from the previous
                    // group.
                    if ((string.IsNullOrEmpty(lcLastpono) && string.IsNullOrEmpty(lcLastbatch)) || lcBuyerban != Convert.ToString(tblbentopool.Rows[i]["suppliernumber"]) ||
                          lcsupplychainid != Convert.ToString(tblbentopool.Rows[i]["siframeid"]) || lnLine != Convert.ToInt32(tblbentopool.Rows[i]["firmnumber"]) ||
                          lcLastbatch != Convert.ToString(tblbentopool.Rows[i]["batch"]) || lcLastpono != Convert.ToString(tblbentopool.Rows[i]["pono"]))
                    {
                        lccommand = string.Empty;

                        lcSlipcount.Clear();
                        DataTable ldtmsmr = new DataTable();

                        // This counts the login entries linked to the supplier's application
                        // records. Zero entries stops the whole export, and files already written
                        // for earlier groups are left on disk.
                        lccommand = " select count(*) as cnt ";
                        lccommand += " from uspapplication, userlogin ";
                        lccommand += " where uspapplication.userpurposeid = userlogin.userpurposeid ";
                        lccommand += " and uspapplication.firmnumber = :suppliernumber ";
                        lccommand += " and userlogin.firmnumber = uspapplication.firmnumber ";
                        lccommand += " and uspapplication.useridtype = userlogin.useridtype ";
                        lccommand += " and uspapplication.useridnumber = userlogin.useridnumber ";

                        OracleDataAdapter loCountadapter = new OracleDataAdapter(lccommand, loLdcommon.gcConn);
                        loCountadapter.SelectCommand.Parameters.Add("suppliernumber", Convert.ToString(tblbentopool.Rows[i]["suppliernumber"]));
                        loLdcommon.moDataadapter = loCountadapter;
                        int lcresultcount = loLdcommon.moDataadapter.Fill(ldtmsmr);

                        if (Convert.ToDouble(ldtmsmr.Rows[0]["cnt"]) == 0)
                        {
                            loLdcommon.gcErrormessage = "해당업체 공급내역을 수출실적 서류에 추가하십시요";

                            if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                            {
                                loLdcommon.gcConn.Close();
                            }

                            return null;
                        }

                        // This runs once per group, so each group takes its own slip number.
                        lcSlipcount = loAldeRia.getslipbook(1, 1, "", "SLIPTYPE", String.Empty, loLdcommon);

                        // getslipbook reports its outcome through gcErrormessage. Only a message
                        // beginning with "OK" lets the export go on.
                        if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                        {
                            if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                            {
                                loLdcommon.gcConn.Close();
                            }

                            return null;
                        }

                        // Get Last Sequence After Update
                        lcSlipcount.Rows[0]["slipnum"] = Convert.ToDouble(lcSlipcount.Rows[0]["slipnum"]) + 1;

                        OracleCommand MyCommand2;
                        OracleTransaction transaction;

                        MyCommand2 = loLdcommon.gcConn.CreateCommand();
                        MyCommand2.CommandType = CommandType.Text;
                        transaction = null;
                        transaction = loLdcommon.gcConn.BeginTransaction();
                        MyCommand2.Transaction = transaction;

                        MyCommand2.CommandText = " update firmimexdocheader set nextsequence = :nextsequence ";
                        MyCommand2.CommandText += " WHERE firmnumber = :firmnumber AND exportdocutype = :exportdocutype AND nextsequencegrp = :nextsequencegrp ";
                        MyCommand2.CommandText += " AND printkind = :printkind AND headernumkind = :headernumkind ";

                        // The incremented slipnum is stored back as nextsequence. The row's
                        // suppliernumber column is the value matched against headernumkind.
                        MyCommand2.Parameters.Add("nextsequence", Convert.ToInt32(lcSlipcount.Rows[0]["slipnum"]));
                        MyCommand2.Parameters.Add("firmnumber", loLdcommon.gcFirmnumber);
                        MyCommand2.Parameters.Add("exportdocutype", lcSlipcount.Rows[0]["exportdocutype"]);
                        MyCommand2.Parameters.Add("nextsequencegrp", lcSlipcount.Rows[0]["nextsequencegrp"]);
                        MyCommand2.Parameters.Add("printkind", lcSlipcount.Rows[0]["printkind"]);
                        MyCommand2.Parameters.Add("headernumkind", lcSlipcount.Rows[0]["suppliernumber"]);

                        int result = MyCommand2.ExecuteNonQuery();
                        // The sequence is committed before the group's file is written. A failure
                        // later in the group still leaves the sequence advanced.
                        transaction.Commit();  // Good All Entrys Commit        

                        // The previous group's order number and keys are saved before they are
                        // overwritten, because the previous file's trailer and stats must use
                        // them.
                        lcBeforepono = lnOrdernumber;
                        string lcBeforebuyerban = lcBuyerban;
                        string lcBeforesupplychainid = lcsupplychainid;
                        Int32 lnBeforeline = lnLine;
                        // Example: slipstartnum 100000 and slipnum 5 after the increment give
                        // order number 100005. It is written as "0100005" at the start of every
                        // line in this file.
                        lnOrdernumber = Convert.ToInt32(lcSlipcount.Rows[0]["slipstartnum"]) + Convert.ToInt32(lcSlipcount.Rows[0]["slipnum"]);

                        lcLastbatch = Convert.ToString(tblbentopool.Rows[i]["batch"]);
                        lcLastpono = Convert.ToString(tblbentopool.Rows[i]["pono"]);
                        lcBuyerban = Convert.ToString(tblbentopool.Rows[i]["suppliernumber"]); // Buyer Ban Number
                        lcsupplychainid = Convert.ToString(tblbentopool.Rows[i]["siframeid"]);   // Last SI Frame id
                        lnLine = Convert.ToInt32(tblbentopool.Rows[i]["firmnumber"]);
                        lcDdlnumber = Convert.ToString(tblbentopool.Rows[i]["ddlnumber"]);

                        // A credebitnote of "2" with tnOfferforbuy 0 builds the document number
                        // from characters 2–3 and 7–8 of gcFinancialyear, followed by a
                        // three-character part taken from the firm number.
                        if(Convert.ToString(tblbentopool.Rows[i]["credebitnote"]).Trim() == "2" && tnOfferforbuy == 0)
                        {
							if(lnLine.ToString().Trim().Length >= 6 )
							{
								// For firm numbers of 6 or more digits, takes the 3 characters
								// starting at index 4. A 6-digit value has only 2 characters
								// there, which are taken and padded to 3.
								String lccredeitnoteconnum = lnLine.ToString().Trim().Substring(4, Math.Min(3, lnLine.ToString().Trim().Length - 4));
								int lncredeitnoteconnum = Convert.ToInt32(lccredeitnoteconnum);
								lccredeitnoteconnum = lccredeitnoteconnum.Trim();
								lccredeitnoteconnum = lccredeitnoteconnum.PadLeft(3, '0');
								lcInvoicedocu = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + lccredeitnoteconnum;
							}
							else
							{
                                string lcdocunum = lnLine.ToString().Trim();
								lcdocunum = lcdocunum.PadLeft(3, '0');
								lcInvoicedocu = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + lcdocunum;                        
							}
                        }
                        else
                        {
                            // In every other case the firm number is padded to 7 digits. For
                            // example, 42 becomes "0000042".
                            lcInvoicedocu = Convert.ToString(lnLine).PadLeft(7, '0');
                        }

                        // This counts the rows in the new group. The header writes the count as 5
                        // digits, so a group of 12 rows gives "00012".
                        DataRow[] loTmprataRow2 = tblbentopool.Select("pono = '" + lcLastpono + "' and batch = '" + lcLastbatch + "' and suppliernumber = '" + lcBuyerban + "' and siframeid = '" + lcsupplychainid + "' and firmnumber = " + lnLine);
                        lncnt = loTmprataRow2.Length;

                        if (txtWriter != null)
                        {
                            // The trailer holds the order number, record type 99, 180 zeros, and
                            // then the group total times 1000 in 15 digits. The same total is
                            // written again after two zero fields and 7 spaces.
                            txtWriter.WriteLine(lcBeforepono.ToString().Trim().PadLeft(7, '0') + "   99" + "0".PadLeft(180, '0') + (lnPostotal * 1000).ToString().Trim().PadLeft(15, '0') + "0".PadLeft(15, '0')
                                                + "0".PadLeft(15, '0') + " ".PadLeft(7, ' ') + ((lnPostotal) * 1000).ToString().PadLeft(15, '0'));

                            txtWriter.WriteLine("A");

                            txtWriter.Close();

                            // The stats are recorded after Close, so the file length and
                            // last-write time reflect the finished file.
                            loLdcommon.setUserImportFilesstat(tdExecutiondate, "선화", lcFilename, lcBeforebuyerban, lcBeforesupplychainid
                                                                              , lnBeforeline, lnRowcount, lnCount, new FileInfo(lcFilename).Length
                                                                              , System.IO.File.GetLastWriteTime(lcFilename));
                            lnCount = 0;
                        }

                        // The total restarts for each file, and only the unscaled amounts are
                        // summed. The trailer applies the factor of 1000.
                        lnPostotal = 0;

                        String lcfilefullpath;
                        lcfilefullpath = String.Empty;


                        loLdcommon.Createdirectory(tcFilepath);

                        // A blank path sends the files to the system temp folder.
                        if (tcFilepath.Trim() == "")
                        {
                            lcfilefullpath = System.IO.Path.GetTempPath(); 
                        }                           
                        else
                        {
                            lcfilefullpath = tcFilepath.Trim();
                        }

                        // The random part keeps file names distinct even when the same keys appear
                        // in more than one run.
                        lcFilename = lcfilefullpath + "\\" + lcBuyerban.Trim() + "_" + lcsupplychainid.Trim() + "_" + Convert.ToString(lnLine).Trim() + "_" + lcLastbatch.Trim() + "_" + lcLastpono.Trim() + "_" + System.IO.Path.GetRandomFileName() + ".txt";

                        try
                        {
                            if (File.Exists(lcFilename))
                            {
                                System.IO.File.Delete(lcFilename);
                            }
                        }
                        catch (Exception)
                        {
                            // A file that cannot be deleted only sets a warning. The code goes on
                            // and opens the writer on the same path.
                            loLdcommon.gcWarningmessage = (" 파일 " + lcFilename + " ");
                        }

                        DataRow rowArray2 = tblArr.NewRow();

                        rowArray2["Name"] = lcFilename;
                        rowArray2["Error"] = " ";

                        tblArr.Rows.Add(rowArray2);

                        txtWriter = new StreamWriter(lcFilename);

                        txtWriter.WriteLine("A");
                        // The header holds the order number, record type 00, the batch, the group
                        // row count, and the fixed text "0N ".
                        txtWriter.WriteLine(lnOrdernumber.ToString().Trim().PadLeft(7, '0') + "   00" + Convert.ToString(tblbentopool.Rows[i]["batch"]) + lncnt.ToString().PadLeft(5, '0') + "0N ");
                    }

                    // Because pono is part of the group key, a new file does not always reset
                    // lnPono. Two groups with the same pono but different batches keep counting
                    // from where the first group stopped.
                    if (lnPonumber != Convert.ToInt64(tblbentopool.Rows[i]["pono"]))
                    {
                        lnPono = 1;
                        lnPonumber = Convert.ToInt64(tblbentopool.Rows[i]["pono"]);
                    }

                    String lcTotalsupportedlc;
                    lcTotalsupportedlc = String.Empty;

                    // Example: a row with dbamt 12.5 writes "000000000012500" and adds 12.5 to the
                    // total.
                    if (Convert.ToString(tblbentopool.Rows[i]["credebitnote"]).Trim() != "9003")
                    {
                        lcTotalsupportedlc = (Convert.ToDouble(tblbentopool.Rows[i]["dbamt"]) * 1000).ToString().Trim();
                        lnPostotal = lnPostotal + Convert.ToDouble(tblbentopool.Rows[i]["dbamt"]);
                        lcTotalsupportedlc = lcTotalsupportedlc.PadLeft(15, '0');
                    }
                    else
                    {
                     // Supplier의 매입 Conting 율을 이용하여 Conting부분.
                        lcTotalsupportedlc = (Convert.ToDouble(tblbentopool.Rows[i]["dbamt"]) * 1000 * Convert.ToDouble(tblbentopool.Rows[i]["counting"])).ToString().Trim();
                        lnPostotal = lnPostotal + Convert.ToDouble(tblbentopool.Rows[i]["dbamt"]) * Convert.ToDouble(tblbentopool.Rows[i]["counting"]);
                        lcTotalsupportedlc = lcTotalsupportedlc.PadLeft(15, '0');
                    }

                    String lcPurchaseconttransfer;

                    lcPurchaseconttransfer = Convert.ToString(tblbentopool.Rows[i]["purchasecounting"]);

                    String lcinvoicenum;
                    lcinvoicenum = String.Empty;

                    // This uses the same credit-note condition as the document number above, but
                    // the three-character part comes from invoicedate instead of the firm number.
                    if(Convert.ToString(tblbentopool.Rows[i]["credebitnote"]).Trim() == "2" && tnOfferforbuy == 0)
					{
                        int lnFinancialyear = Convert.ToInt32(tblbentopool.Rows[i]["invoicedate"]);
						if(lnFinancialyear.ToString().Trim().Length >= 6 )
						{
                            Int32 lncredeitnoteconnum = Convert.ToInt32(tblbentopool.Rows[i]["invoicedate"]);                        

							// The same slice of up to 3 characters from index 4 applies here, so a
							// 6-digit value yields 2 characters, padded to 3.
							String lccredeitnoteconnum = lncredeitnoteconnum.ToString().Trim().Substring(4, Math.Min(3, lncredeitnoteconnum.ToString().Trim().Length - 4));
							int lncredeitnotecoun = Convert.ToInt32(lccredeitnoteconnum);
							lccredeitnoteconnum = lccredeitnoteconnum.Trim();
							lccredeitnoteconnum = lccredeitnoteconnum.PadLeft(3, '0');

                            // The financial-year prefix is used only when the first four digits of
                            // invoicedate equal gnFinancialyear. Otherwise the whole invoicedate
                            // value is written unchanged.
                            if (Convert.ToInt32(tblbentopool.Rows[i]["invoicedate"].ToString().Trim().Substring(0, 4)) == loLdcommon.gnFinancialyear)
                            {
								lcinvoicenum = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + lccredeitnoteconnum;
							}
							else
							{
								lcinvoicenum = Convert.ToString(tblbentopool.Rows[i]["invoicedate"]);
							}
					    }
							else
							{
                            // Example: an invoicedate of 7 is padded to "007" and written after
                            // the year prefix.
                            Int32 invoicenumint2 = Convert.ToInt32(tblbentopool.Rows[i]["invoicedate"]);
							String lccredeitnoteconnum = invoicenumint2.ToString().Trim();
							lccredeitnoteconnum = lccredeitnoteconnum.PadLeft(3, '0');
							lcinvoicenum = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + lccredeitnoteconnum;                        
							}
						}
					else
					{
						// Converting to double first drops leading zeros and any trailing
						// fractional zeros before the value is written as text.
						lcinvoicenum = Convert.ToString(Convert.ToDouble(tblbentopool.Rows[i]["invoicedate"]));
					}

                    // Each detail line holds the order number, the MTI!@ marker, the 5-digit
                    // position within the PO, and 7 spaces. It then adds cedkind, the amount,
                    // purchasecounting, the invoice number and the execution date, followed by 16
                    // spaces, the ddl number, the document number, the PO number right-padded with
                    // zeros to 20 characters, the bank code and 478 spaces.
                    txtWriter.WriteLine(lnOrdernumber.ToString().PadLeft(7, '0') + "MTI!@" + lnPono.ToString().Trim().PadLeft(5, '0') + "!" + " ".PadLeft(7, ' ') + Convert.ToString(tblbentopool.Rows[i]["cedkind"]) + lcTotalsupportedlc + lcPurchaseconttransfer
                                       + lcinvoicenum + lcExecutiondate + " ".PadLeft(16, ' ') + lcDdlnumber + lcInvoicedocu + lnPonumber.ToString().PadRight(20, '0') + Convert.ToString(tblbentopool.Rows[i]["paymentinaiderembankcode"]) + " ".PadLeft(22, ' ') + " ".PadLeft(456, ' '));

                    lnPono++;
                    lnCount++;
                }

                // The loop closes a file only when the next group starts, so the last group's
                // trailer, close and stats are done here using the current keys.
                if (txtWriter != null)
                {
                    txtWriter.WriteLine(lnOrdernumber.ToString().Trim().PadLeft(7, '0') + "   99" + "0".PadLeft(180, '0') + (lnPostotal * 1000).ToString().Trim().PadLeft(15, '0') + "0".PadLeft(15, '0')
                                        + "0".PadLeft(15, '0') + " ".PadLeft(7, ' ') + ((lnPostotal) * 1000).ToString().PadLeft(15, '0'));

                    txtWriter.WriteLine("A");

                    txtWriter.Close();

                    loLdcommon.setUserImportFilesstat(tdExecutiondate, "선화", lcFilename, lcBuyerban, lcsupplychainid
                                                                      , lnLine, lnRowcount, lnCount, new FileInfo(lcFilename).Length
                                                                      , System.IO.File.GetLastWriteTime(lcFilename));
                }

                // The success text overwrites whatever getslipbook left in gcErrormessage.
                loLdcommon.gcErrormessage = "성공";
                return tblArr;
            }

            catch (Exception e)
            {
                int lnLinenumber = 0;

                // The pattern also matches "lin" followed by several e's. A match at the very
                // start of the trace leaves the number at 0.
                if (System.Text.RegularExpressions.Regex.IsMatch(e.StackTrace, @"line+ \d"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(e.StackTrace, @"line+ \d").Index > 0)
                    {
                        // Reads only the digits that follow the first "line " in the trace.
                        lnLinenumber = Convert.ToInt32(System.Text.RegularExpressions.Regex.Match(e.StackTrace, @"line+ (\d+)").Groups[1].Value);
                    }
                }

                // GetCurrentMethod is evaluated inside this method, so the message names
                // speedecusaexport.
                loLdcommon.gcErrormessage = "오류메시지: " + e.Message + Environment.NewLine +
                                              "프로그램명: " + MethodBase.GetCurrentMethod().Name + " Error Line: " + lnLinenumber;

                loLdcommon.WriteToErrorLog("ERROR", e.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, "");
    
                // The open writer is closed here so that a partly written file is not left locked.
                // That file stays on disk without its trailer.
                if (txtWriter != null)
                {
                    txtWriter.Close();
                }

                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                return null;
            }
        }

        #endregion
    }
}
