/*
 * Writes pledge requests out as padded text files and marks the exported requests in Oracle.
 * SpeedePledgeExport first checks the connection and the process bitness, prepares the output
 * folder and reads the exchange parameters and the slip-book transmission counter through
 * loAldeRia. It then selects the etransfer rows for one BO id and trade date, where that id may be
 * on the pledgor or the non-pledgor side. Rows go into files of at most 5000 detail lines, and
 * each file gets its own transmission number from the counter, which is advanced and committed
 * before the file is written. Each exported reference and serial number is then stamped with its
 * transmission number. Status is reported through loLdcommon.gcErrormessage, and failures return
 * null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;

namespace exportdemat
{
    public partial class expodem
    {
        /// <summary>
        /// Demat Delivery Export to Speed-e
        /// </summary>
        /// <param name="tnEntireseries">Complete Export (1=Complete; 0=From-To)</param>
        /// <param name="tnStartserialno">Starting numbers</param>
        /// <param name="tnEndserialno">Ending numbers</param>
        /// <param name="tnTransnet">Current numbers</param>
        /// <param name="loLdcommon">ws instance</param>
        /// <param name="tcFilePath">Temp File Path - 7.7.3.2</param>
        /// <param name="tdExecutiondate">Execution Date</param>
        /// <param name="tnDirectexport">If set, it will directly export using the export engine. else the export should be called after transaction entry</param>
        /// <param name="tcExchangecode">Exg Code : 7.16.1.17 </param>
        /// <param name="tcExchangeoperation">Exchange</param>
        /// <param name="tcBackend">Backend</param>
        /// <param name="tcPledgordpid">BO/DP id or Address...</param>
        /// <param name="tblOutExportpledge">Exported Pledge Serialno</param>
        public DataTable SpeedePledgeExport(int tnEntireseries, Int64 tnStartserialno, Int64 tnEndserialno, int tnTransnet, Ldcommon.ldclasslibrary loLdcommon, string tcFilePath, DateTime tdExecutiondate, int tnDirectexport, string tcExchangecode, string tcExchangeoperation, string tcBackend, Ldcommon.ldclasslibrary loAldeRia, string tcPledgordpid, out DataTable tblOutExportpledge, string tcPoaid)
        {
            string tcReference = string.Empty;
            // Declared outside the try so the catch block can close a half-written file.
            StreamWriter Pledgecorp = null;
            string tcPath;
            string tcSql;
            DataTable rstExchangeparameter;
            DataTable tblInExportpledge;
            // One command serves both the counter updates and the request-marking updates. Its
            // parameters are cleared before every reuse after the first.
            OracleCommand oCmd = loLdcommon.gcConn.CreateCommand();
            // Holds whichever transaction is open. It is set back to null after each commit, so
            // the catch block rolls back only an uncommitted one.
            OracleTransaction ohTran = null;
            int lnTransnet;
            DataTable rstSender;

            // An out parameter must be assigned on every return path, including the early null
            // returns.
            tblOutExportpledge = null;
            try
            {
                // This method never opens the connection. It only closes it when returning on
                // failure.
                if (loLdcommon.gcConn.State != System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "FT - 201 - Connection is closed.Open connection and try again";
                    return null;
                }

                // A 32-bit process on a 64-bit OS is refused. A 32-bit OS is not checked further.
                if (Environment.Is64BitOperatingSystem == true)
                {
                    if (Environment.Is64BitProcess == false)
                    {
                        loLdcommon.gcErrormessage = "Please open account for this terminal to export 64-Bit Export";
                        if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                            loLdcommon.gcConn.Close();
                        return null;
                    }
                }
                // A path that is blank or made only of spaces falls back to the current user's
                // temp folder.
                if (tcFilePath.Trim() == "")
                {
                    tcPath = Path.GetTempPath();
                }
                else
                {
                    tcPath = tcFilePath.Trim();
                }

                try
                {
                    // CreateDirectory does nothing when the folder already exists, so this fails
                    // only for a bad path or missing rights.
                    DirectoryInfo di = Directory.CreateDirectory(tcPath);
                }
                catch (Exception loEx)
                {
                    string TracelineNumber = string.Empty;
                    if (Regex.IsMatch(loEx.StackTrace, @":line \d+$"))
                    {
                        if (Regex.Match(loEx.StackTrace, @":line \d+$").Index > 0)
                        {
                            TracelineNumber = Convert.ToString(loEx.StackTrace.Substring(loEx.StackTrace.IndexOf(":line", 0) + 6));
                        }

                    }
                    // The failure is logged with its stack trace, and the connection is closed
                    // before null is returned.
                    loLdcommon.gcErrormessage = "FT - 201 - Error in Creating Directory in " + tcPath + ".Set MIC-MAC Impersonation in ILdiview";
                    loLdcommon.WriteToErrorLog("Speede Delivery", loEx.StackTrace, loLdcommon.gcErrormessage, "", "", tcReference);
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    return null;
                }

                rstExchangeparameter = new DataTable();

                // Each text value is put inside a quoted literal after EscapeSqlLiteral doubles
                // its single quotes.
                tcSql = "Select * from mexchangecontrol where invalidtime=0 and upper(exchangecode)='" + EscapeSqlLiteral(tcExchangecode) + "' and firmnumber='" + EscapeSqlLiteral(loLdcommon.gcFinancialyear) + "'";

                // Only the first row of this result is read later, for membercode, derivativeflag,
                // cmbpid and ccid.
                rstExchangeparameter = loAldeRia.getExchangeparameter(1, 1, tcSql, "", tcBackend, "", tcExchangecode, tcExchangeoperation, loLdcommon);

                // The helper signals success by leaving a message that starts with OK. Any other
                // prefix ends the export, and the helper's message stays for the caller.
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    return null;
                }

                // The pending etrarequest rows become the returned table. Rows holding only a
                // FILENAME are appended to it later, so this select must supply a FILENAME column.
                tblInExportpledge = new DataTable();
                tcSql = "";
                tcSql = "Select * from etrarequest a where BEGIN_TIM=0 and responsecode is null and transactioncode in (568768,569343,569347,569633,568773) AND requeststatus <> 3";

                // The adapter is stored on loLdcommon and replaces whatever adapter it held.
                loLdcommon.moDataadapter = new OracleDataAdapter(tcSql, loLdcommon.gcConn);

                int count = loLdcommon.moDataadapter.Fill(tblInExportpledge);

                DataTable dtExport = new DataTable();
                tcSql = string.Empty;
                // The two union branches differ in which side matches the BO id. The first matches
                // pledgorbo, and also needs actioncode to equal the exchange operation and, when
                // one is given, the POA id. The second matches nonpledgorbo with neither filter.
                // UNION drops rows that both branches select identically.
                tcSql += "select etransfer.referencenumber,transactiondate,transactionserialno,tradedate,tradetype,quantity,transactioncode,actioncode,settlementnoexchange,areacode,requestnumber,pledgorpoa,pledgorbo,pledgorcpid,nonpledgorpoa, ";
                tcSql += "nonpledgorbo,nonpledgorcpid,exchangecode,isin,brentryno,slipserialnofrom,slipserialnoto,expirydate,settlementno,userfield,g.branchcode as exchangebranch,h.branchcode as pledgorbranch, ";
                // ExchangeCount is the number of rows sharing the row's segment, counted within
                // its own branch of the union. It sizes the header of a file that starts at a
                // segment change.
                tcSql += "etransfer.exchangecurrentsegment as EXCHANGECURRENTSEGMENT,count(*) over (partition by etransfer.exchangecurrentsegment) as ExchangeCount, ";
                // nvl turns a missing party name into a single space.
                tcSql += "nvl(j.partyname,' ') WARE_COMPANY,nvl(k.partyname,' ') WARE_SP,nvl(l.partyname,' ') REGI_COMPANY, ";
                tcSql += "nvl(m.partyname,' ') REGI_SP,nvl(n.partyname,' ') BANK_COULMN,nvl(o.partyname,' ') DP_COLUMN,nvl(p.partyname,' ') CM_COLUMN from etransfer Inner join efromfile ";
                tcSql = tcSql + "On Etransfer.Tranche = Efromfile.Fromfile and etransfer.actioncode = '" + EscapeSqlLiteral(tcExchangeoperation) + "' ";
                // These joins drop the first two characters of the POA or BO id. For a
                // 10-character id, characters 3 to 10 are compared with the trimmed account
                // number.
                tcSql += "left join ccmaster h On Trim(h.accountnumber) = substr(etransfer.pledgorpoa,3,length(etransfer.pledgorpoa)-2) ";
                tcSql += "left join ccmaster g On Trim(g.accountnumber) = substr(etransfer.pledgorbo,3,length(etransfer.pledgorbo)-2) Left Outer Join ";
                tcSql += "( select loclientcode,upper(typecode) as typecode,partyname from GLBPARTYINFO where upper(typecode)=upper('WARE_COMPANY') and invalidtime=0) j on etransfer.loclientcode = j.loclientcode Left Outer Join ";
                tcSql += "( select loclientcode,upper(typecode) as typecode,partyname from GLBPARTYINFO where upper(typecode)=upper('WARE_SP') and invalidtime=0) k on etransfer.loclientcode = k.loclientcode Left Outer Join ";
                tcSql += "( select loclientcode,upper(typecode) as typecode,partyname from GLBPARTYINFO where upper(typecode)=upper('REGI_COMPANY') and invalidtime=0) l on etransfer.loclientcode = l.loclientcode Left Outer Join ";
                tcSql += "( select loclientcode,upper(typecode) as typecode,partyname from GLBPARTYINFO where upper(typecode)=upper('REGI_SP') and invalidtime=0) m on etransfer.loclientcode = m.loclientcode Left Outer Join ";
                tcSql += "( select loclientcode,upper(typecode) as typecode,partyname from GLBPARTYINFO where upper(typecode)=upper('BANK_COULMN') and invalidtime=0) n on etransfer.loclientcode = n.loclientcode Left Outer Join ";
                tcSql += "( select loclientcode,upper(typecode) as typecode,partyname from GLBPARTYINFO where upper(typecode)=upper('DP_COLUMN') and invalidtime=0) o on etransfer.loclientcode = o.loclientcode Left Outer Join ";
                tcSql += "( select loclientcode,upper(typecode) as typecode,partyname from GLBPARTYINFO where upper(typecode)=upper('CM_COLUMN') and invalidtime=0) p on etransfer.loclientcode = p.loclientcode ";
                tcSql += "where etransfer.transactionserialno <> 0 and settlementnoexchange is not null and AREA_CODE is not null and REQUESTNUMBER is not null ";
                tcSql = tcSql + "and etransfer.firmnumber = '" + EscapeSqlLiteral(loLdcommon.gcFirmnumber) + "'";
                // Only rows traded on the execution date match, because the format drops the time
                // part of tdExecutiondate.
                tcSql = tcSql + " and etransfer.tradedate = to_date('" + tdExecutiondate.ToString("dd/MMM/yyyy") + "','dd/MON/yyyy')";
                tcSql = tcSql + " and etransfer.pledgorbo = '" + EscapeSqlLiteral(tcPledgordpid) + "'";
                tcSql += " and areacode <> 'IBLIPLEDDEM'";
                // When tnEntireseries is 1 the whole day is exported. Any other value limits
                // transactionserialno to the inclusive range from tnStartserialno to
                // tnEndserialno.
                if (tnEntireseries != 1)
                {
                    tcSql = tcSql + " and transactionserialno >= " + tnStartserialno + " and transactionserialno <=" + tnEndserialno + string.Empty;
                }
                // The POA filter applies only to the pledgor branch.
                if (!string.IsNullOrEmpty(tcPoaid))
                {
                    tcSql = tcSql + " and etransfer.pledgorpoa = '" + EscapeSqlLiteral(tcPoaid) + "'";
                }
                tcSql += " union ";
                tcSql += "select etransfer.referencenumber,transactiondate,transactionserialno,tradedate,tradetype,quantity,transactioncode,actioncode,settlementnoexchange,areacode,requestnumber,pledgorpoa,pledgorbo,pledgorcpid,nonpledgorpoa, ";
                tcSql += "nonpledgorbo,nonpledgorcpid,exchangecode,isin,brentryno,slipserialnofrom,slipserialnoto,expirydate,settlementno,userfield,g.branchcode as exchangebranch,h.branchcode as pledgorbranch, ";
                tcSql += "etransfer.exchangecurrentsegment as EXCHANGECURRENTSEGMENT,count(*) over (partition by etransfer.exchangecurrentsegment) as ExchangeCount, ";
                tcSql += "nvl(j.partyname,' ') WARE_COMPANY,nvl(k.partyname,' ') WARE_SP,nvl(l.partyname,' ') REGI_COMPANY, ";
                tcSql += "nvl(m.partyname,' ') REGI_SP,nvl(n.partyname,' ') BANK_COULMN,nvl(o.partyname,' ') DP_COLUMN,nvl(p.partyname,' ') CM_COLUMN from etransfer Inner join efromfile ";
                tcSql += "On Etransfer.Tranche = Efromfile.Fromfile ";
                // This branch joins ccmaster on the non-pledgor POA and BO, so both branch columns
                // come from that side.
                tcSql += "left join ccmaster h On Trim(h.accountnumber) = substr(etransfer.nonpledgorpoa,3,length(etransfer.nonpledgorpoa)-2) ";
                tcSql += "left join ccmaster g On Trim(g.accountnumber) = substr(etransfer.nonpledgorbo,3,length(etransfer.nonpledgorbo)-2) Left Outer Join ";
                tcSql += "( select loclientcode,upper(typecode) as typecode,partyname from GLBPARTYINFO where upper(typecode)=upper('WARE_COMPANY') and invalidtime=0) j on etransfer.loclientcode = j.loclientcode Left Outer Join ";
                tcSql += "( select loclientcode,upper(typecode) as typecode,partyname from GLBPARTYINFO where upper(typecode)=upper('WARE_SP') and invalidtime=0) k on etransfer.loclientcode = k.loclientcode Left Outer Join ";
                tcSql += "( select loclientcode,upper(typecode) as typecode,partyname from GLBPARTYINFO where upper(typecode)=upper('REGI_COMPANY') and invalidtime=0) l on etransfer.loclientcode = l.loclientcode Left Outer Join ";
                tcSql += "( select loclientcode,upper(typecode) as typecode,partyname from GLBPARTYINFO where upper(typecode)=upper('REGI_SP') and invalidtime=0) m on etransfer.loclientcode = m.loclientcode Left Outer Join ";
                tcSql += "( select loclientcode,upper(typecode) as typecode,partyname from GLBPARTYINFO where upper(typecode)=upper('BANK_COULMN') and invalidtime=0) n on etransfer.loclientcode = n.loclientcode Left Outer Join ";
                tcSql += "( select loclientcode,upper(typecode) as typecode,partyname from GLBPARTYINFO where upper(typecode)=upper('DP_COLUMN') and invalidtime=0) o on etransfer.loclientcode = o.loclientcode Left Outer Join ";
                tcSql += "( select loclientcode,upper(typecode) as typecode,partyname from GLBPARTYINFO where upper(typecode)=upper('CM_COLUMN') and invalidtime=0) p on etransfer.loclientcode = p.loclientcode ";
                tcSql += "where etransfer.transactionserialno <> 0 and settlementnoexchange is not null and AREA_CODE is not null and REQUESTNUMBER is not null ";
                tcSql = tcSql + "and etransfer.firmnumber = '" + EscapeSqlLiteral(loLdcommon.gcFirmnumber) + "'";
                tcSql = tcSql + " and etransfer.tradedate = to_date('" + tdExecutiondate.ToString("dd/MMM/yyyy") + "','dd/MON/yyyy')";
                tcSql = tcSql + " and etransfer.nonpledgorbo = '" + EscapeSqlLiteral(tcPledgordpid) + "'";
                tcSql += " and areacode <> 'IBLIPLEDDEM'";
                if (tnEntireseries != 1)
                {
                    tcSql = tcSql + " and transactionserialno >= " + tnStartserialno + " and transactionserialno <=" + tnEndserialno + string.Empty;
                }
                // The ordering covers the whole union. Files roll over by position in this order,
                // so each switch between segments in this sequence starts a new file.
                tcSql = tcSql + " order by referencenumber,transactionserialno";
                loLdcommon.moDataadapter = new OracleDataAdapter(tcSql, loLdcommon.gcConn);
                count = loLdcommon.moDataadapter.Fill(dtExport);

                // An empty selection is reported as a failure: the connection is closed, null is
                // returned and no counter is advanced.
                if (dtExport.Rows.Count == 0)
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    loLdcommon.gcErrormessage = "No Rows Selected for Export";
                    return null;
                }
                // These lists are filled in the same row order and are later array-bound together,
                // so index n in each must describe the same row.
                List<Int64> lstReferenceNumber = new List<Int64>();
                List<Int64> lstTransactionSerialNumber = new List<Int64>();
                List<Int64> lstTransactionNumber = new List<Int64>();


                // After the loop these hold the settlement number and area code of the last row,
                // which go into every file header.
                String strSettlementNoExchange = string.Empty;
                String strAreaCode = string.Empty;
                int intCount = 0;

                int i = 0;
                while (i <= dtExport.Rows.Count - 1)
                {
                    lstReferenceNumber.Add(Convert.ToInt64(dtExport.Rows[i]["referencenumber"]));
                    lstTransactionSerialNumber.Add(Convert.ToInt64(dtExport.Rows[i]["transactionserialno"]));

                    intCount = intCount + 1;
                    strSettlementNoExchange = Convert.ToString(dtExport.Rows[i]["settlementnoexchange"]);
                    strAreaCode = Convert.ToString(dtExport.Rows[i]["areacode"]);

                    i = i + 1;
                }

                DataRow dr = default(DataRow);
                // This is always true here, since an empty selection has already returned.
                if (intCount != 0)
                {
                    lnTransnet = 1;
                    // The slip-book setup for the exchange supplies the transmission counter.
                    // Without a row the export stops.
                    rstSender = loAldeRia.getslipbook(1, 1, "", "Exchangecode = '" + EscapeSqlLiteral(tcExchangecode) + "'", "", loLdcommon);

                    if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                    {
                        if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                            loLdcommon.gcConn.Close();
                        return null;
                    }

                    if (rstSender.Rows.Count == 0)
                    {
                        loLdcommon.gcErrormessage = "Slip book file checksetup is not exists";
                        if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                            loLdcommon.gcConn.Close();
                        return null;
                    }

                    // The transmission number is the base plus the current counter. For example,
                    // TRANSMISSIONNUMBER 1000 and CURRENTTRANSMISSION 5 give 1005, and the counter
                    // then becomes 6.
                    lnTransnet = Convert.ToInt32(rstSender.Rows[0]["TRANSMISSIONNUMBER"]) + Convert.ToInt32(rstSender.Rows[0]["CURRENTTRANSMISSION"]);
                    rstSender.Rows[0]["CURRENTTRANSMISSION"] = Convert.ToInt32(rstSender.Rows[0]["CURRENTTRANSMISSION"]) + 1;

                    oCmd.CommandType = System.Data.CommandType.Text;

                    // The counter update is committed on its own before any file is written, so a
                    // later failure leaves that number used.
                    ohTran = loLdcommon.gcConn.BeginTransaction();

                    oCmd.Transaction = ohTran;
                    oCmd.CommandText = "Update user_accounts.ebankslipwork ";
                    oCmd.CommandText += "Set Currenttransmission = :CurrentTransmission Where Sequenceno = 0 And Invalidtime = 0 ";
                    oCmd.CommandText += "And exchangecode = :Exchangecode";
                    // Oracle binds by position by default, so only the counter and the exchange
                    // code are added, in the order of the two placeholders.
                    OracleParameter Updatetransmission = oCmd.Parameters.Add("CurrentTransmission", Convert.ToInt32(rstSender.Rows[0]["CURRENTTRANSMISSION"]));
                    OracleParameter updateexchangecode = oCmd.Parameters.Add("exchangecode", rstSender.Rows[0]["exchangecode"]);

                    int rows = oCmd.ExecuteNonQuery();
                    ohTran.Commit();
                    ohTran = null;
                    //writing the file

                    string sFile;
                    // A random file name makes a name clash unlikely, so the delete below seldom
                    // has anything to remove. The exchange-code subfolder is created if missing.
                    sFile = tcPath + @"\" + tcExchangecode.Trim() + @"\PLE_" + System.IO.Path.GetRandomFileName() + ".tmp";
                    // Only the first file creates the exchange-code subfolder; rollover files
                    // reuse it.
                    System.IO.Directory.CreateDirectory(tcPath + @"\" + tcExchangecode.Trim());

                    //delete file
                    try
                    {
                        if (System.IO.File.Exists(sFile))
                        {
                            System.IO.File.Delete(sFile);
                        }

                    }
                    catch (Exception ex)
                    {
                        // A failed delete only sets a warning. The StreamWriter below replaces any
                        // existing content of the file anyway.
                        loLdcommon.gcWarningmessage = "Temp Files Deletion Failed in Temp Folder -" + sFile;
                    }

                    Pledgecorp = new StreamWriter(sFile);



                    // Each output file adds one row to the returned table, carrying only its
                    // FILENAME.
                    dr = tblInExportpledge.NewRow();
                    dr["FILENAME"] = sFile;
                    tblInExportpledge.Rows.Add(dr);


                    int dtCount;


                    // The header count is capped at 5000 because a file holds at most 5000 detail
                    // lines. This first header counts the selected rows of every segment.
                    if (intCount > 5000)
                    {
                        dtCount = 5000;
                    }
                    else
                    {
                        dtCount = intCount;
                    }

                    // Each file starts and ends with this fixed marker line.
                    Pledgecorp.WriteLine("9999999999");
                    // The header holds the transmission number padded to 7, PLDH, the member code
                    // padded to 8, the settlement number, the area code, the count padded to 5, a
                    // segment label and 12 spaces. The label is CASH when the first row's segment
                    // is 1, otherwise NORMAL if derivativeflag is 1, else six spaces. For example,
                    // transmission 1005 with 120 rows begins 0001005PLDH and carries 00120.
                    Pledgecorp.WriteLine(lnTransnet.ToString().Trim().PadLeft(7, '0') + "PLDH" + rstExchangeparameter.Rows[0]["membercode"].ToString().Trim().ToUpper().PadRight(8, ' ') + strSettlementNoExchange.Trim().ToUpper() + strAreaCode.Trim().ToUpper() + dtCount.ToString().Trim().PadLeft(5, '0') + ((Convert.ToInt16(dtExport.Rows[0]["EXCHANGECURRENTSEGMENT"]) == 1) ? "CASH" : (Convert.ToInt16(rstExchangeparameter.Rows[0]["derivativeflag"]) == 1 ? "NORMAL" : "      ")) + string.Empty.PadLeft(12, ' '));

                    // ReccNum is the total number of selected rows. Reccnt counts the detail lines
                    // written so far across all files, and both are passed with each file's
                    // statistics.
                    int ReccNum = dtExport.Rows.Count;
                    int Reccnt = 0;
                    string sRecord = string.Empty;
                    double lnTransactions = 0;
                    // cnt numbers the detail lines from 1 within each file. count1 counts the
                    // lines in the current file, and lnTransactions sums their quantities for the
                    // trailer.
                    int cnt = 1;
                    int count1 = 0;
                    // The value -1 means no row has been written yet, so the first row never
                    // triggers a rollover.
                    int transactionType = -1;
                    string sQuantity = string.Empty;
                    int Counter = 0;
                    while (Counter <= dtExport.Rows.Count - 1)
                    {
                        // A new file starts when the segment differs from the previous row's, or
                        // when the current file already has 5000 detail lines.
                        if ((transactionType != -1 && transactionType != Convert.ToInt16(dtExport.Rows[Counter]["EXCHANGECURRENTSEGMENT"])) || count1 == 5000)
                        {
                            // The trailer total is the quantity sum times 1000, zero-padded to 15,
                            // so a total of 12.5 gives 000000000012500. It is written twice, with
                            // zero and space fillers between.
                            double it = (lnTransactions) * 1000;
                            sQuantity = it.ToString().Trim();
                            sQuantity = sQuantity.PadLeft(15, '0');
                            Pledgecorp.WriteLine(lnTransnet.ToString().Trim().PadLeft(7, '0') + "PLDS" + "0".PadLeft(120, '0') + sQuantity + "0".PadLeft(90, '0') + "".PadLeft(7, ' ') + sQuantity);
                            Pledgecorp.WriteLine("9999999999");
                            if (Pledgecorp != null)
                            {
                                Pledgecorp.Close();
                                // Statistics are recorded under MEMBER_DMPLEDGE. Size and write
                                // time are read after Close, so they describe the flushed file.
                                loLdcommon.setUserImportFilesstat(tdExecutiondate, "MEMBER_DMPLEDGE", sFile, tcExchangecode, "", 0, ReccNum, Reccnt, new FileInfo(sFile).Length, System.IO.File.GetLastWriteTime(sFile));
                            }

                            // Each rollover file takes the next transmission number and commits
                            // the advanced counter, the same way the first file does.
                            lnTransnet = Convert.ToInt32(rstSender.Rows[0]["TRANSMISSIONNUMBER"]) + Convert.ToInt32(rstSender.Rows[0]["CURRENTTRANSMISSION"]);
                            rstSender.Rows[0]["CURRENTTRANSMISSION"] = Convert.ToInt32(rstSender.Rows[0]["CURRENTTRANSMISSION"]) + 1;

                            oCmd.CommandType = System.Data.CommandType.Text;

                            ohTran = loLdcommon.gcConn.BeginTransaction();

                            oCmd.Transaction = ohTran;
                            oCmd.CommandText = "Update user_accounts.ebankslipwork ";
                            oCmd.CommandText += "Set Currenttransmission = :CurrentTransmission Where Sequenceno = 0 And Invalidtime = 0 ";
                            oCmd.CommandText += "And exchangecode = :Exchangecode";
                            // The values from the previous update are removed so the two
                            // positional values bind afresh.
                            oCmd.Parameters.Clear();
                            OracleParameter transmission = oCmd.Parameters.Add("CurrentTransmission", Convert.ToInt32(rstSender.Rows[0]["CURRENTTRANSMISSION"]));
                            OracleParameter exchangecode = oCmd.Parameters.Add("exchangecode", rstSender.Rows[0]["exchangecode"]);

                            int rows1 = oCmd.ExecuteNonQuery();
                            ohTran.Commit();
                            ohTran = null;

                            //writing the file

                            sFile = tcPath + @"\" + tcExchangecode.Trim() + @"\PLE_" + System.IO.Path.GetRandomFileName() + ".tmp";

                            //delete file
                            try
                            {
                                if (System.IO.File.Exists(sFile))
                                {
                                    System.IO.File.Delete(sFile);
                                }

                            }
                            catch (Exception ex)
                            {
                                loLdcommon.gcWarningmessage = "Temp Files Deletion Failed in Temp Folder -" + sFile;
                            }

                            Pledgecorp = new StreamWriter(sFile);

                            dr = tblInExportpledge.NewRow();
                            dr["FILENAME"] = sFile;
                            tblInExportpledge.Rows.Add(dr);

                            // At a segment change the header count is the new segment's
                            // ExchangeCount. On a 5000-line split within one segment, 5000 is
                            // taken off the remaining count. So 12000 rows of one segment give
                            // headers of 5000, 5000 and 2000.
                            if (transactionType != Convert.ToInt16(dtExport.Rows[Counter]["EXCHANGECURRENTSEGMENT"]))
                            {
                                intCount = Convert.ToInt32(dtExport.Rows[Counter]["ExchangeCount"]);
                            }
                            else
                            {
                                intCount = intCount - 5000;
                            }
                            // The line numbering, line count and quantity total restart for the
                            // new file.
                            cnt = 1;


                            dtCount = intCount;
                            if (intCount > 5000)
                            {
                                dtCount = 5000;
                            }

                            count1 = 0;
                            lnTransactions = 0;

                            Pledgecorp.WriteLine("9999999999");
                            Pledgecorp.WriteLine(lnTransnet.ToString().Trim().PadLeft(7, '0') + "PLDH" + rstExchangeparameter.Rows[0]["membercode"].ToString().Trim().ToUpper().PadRight(8, ' ') + strSettlementNoExchange.Trim().ToUpper() + strAreaCode.Trim().ToUpper() + dtCount.ToString().Trim().PadLeft(5, '0') + ((Convert.ToInt16(dtExport.Rows[Counter]["EXCHANGECURRENTSEGMENT"]) == 1) ? "CASH" : (Convert.ToInt16(rstExchangeparameter.Rows[0]["derivativeflag"]) == 1 ? "NORMAL" : "      ")) + string.Empty.PadLeft(12, ' '));
                        }

                        // This is remembered for the rollover test on the next row.
                        transactionType = Convert.ToInt16(dtExport.Rows[Counter]["EXCHANGECURRENTSEGMENT"]);
                        // Each row records the transmission number of the file it lands in; that
                        // number is later written to BEGIN_TIM.
                        lstTransactionNumber.Add(lnTransnet);
                        // Quantities are scaled by 1000 and printed as digits, so 3 becomes
                        // 000000000003000.
                        double itRecord = Convert.ToDouble(dtExport.Rows[Counter]["quantity"]) * 1000;
                        sQuantity = itRecord.ToString().Trim();
                        sQuantity = sQuantity.PadLeft(15, '0');
                        // The detail line holds the transmission number, PLDD, the line number
                        // padded to 5, P, the ISIN, the scaled quantity and the date as ddMMyyyy.
                        // Next come the pledgor CP id and BO id (for rows of either branch),
                        // settlement, area, and the request number padded to 20. After blank
                        // fillers it has cmbpid (only when the segment is not 0), ccid and the
                        // trade type. Then comes a label chosen by tcExchangeoperation 0 to 4, or
                        // N for any other value. It ends with the settlement number padded to 2
                        // (blanks in segment 1), the user field, Y and 402 spaces.
                        Pledgecorp.WriteLine(lnTransnet.ToString().Trim().PadLeft(7, '0') + "PLDD" + cnt.ToString().Trim().PadLeft(5, '0') + "P"
                            + Convert.ToString(dtExport.Rows[Counter]["isin"]) + sQuantity + tdExecutiondate.ToString("ddMMyyyy") + string.Empty.PadRight(8, ' ')
                            + Convert.ToString(dtExport.Rows[Counter]["pledgorcpid"]).Trim() + Convert.ToString(dtExport.Rows[Counter]["pledgorbo"]).Trim()
                            + Convert.ToString(dtExport.Rows[Counter]["settlementnoexchange"]).Trim() + Convert.ToString(dtExport.Rows[Counter]["areacode"]).Trim()
                            + Convert.ToString(dtExport.Rows[Counter]["requestnumber"]).Trim().PadLeft(20, '0')
                            + string.Empty.PadLeft(20, ' ') + string.Empty.PadLeft(2, ' ') + string.Empty.PadLeft(8, ' ')
                            + (Convert.ToInt16(dtExport.Rows[Counter]["EXCHANGECURRENTSEGMENT"]) == 0 ? string.Empty.PadRight(8, ' ') : Convert.ToString(rstExchangeparameter.Rows[0]["cmbpid"]).Trim().PadRight(8, ' '))
                            + Convert.ToString(rstExchangeparameter.Rows[0]["ccid"]).Trim().PadRight(8, ' ')
                            + Convert.ToString(dtExport.Rows[Counter]["tradetype"])
                            + (tcExchangeoperation.Trim() == "0" ? "      " : tcExchangeoperation.Trim() == "1" ? "PLDD" : tcExchangeoperation.Trim() == "2" ? "T" : tcExchangeoperation.Trim() == "3" ? "CASH" : tcExchangeoperation.Trim() == "4" ? "NORMAL" : "N")
                            + (Convert.ToInt16(dtExport.Rows[Counter]["EXCHANGECURRENTSEGMENT"]) == 1 ? "      " : Convert.ToString(dtExport.Rows[Counter]["settlementno"]).Trim().PadLeft(2, '0'))
                            + Convert.ToString(dtExport.Rows[Counter]["userfield"]).Trim().PadRight(8, ' ')
                            + string.Empty.PadLeft(12, ' ') + "Y" + string.Empty.PadLeft(402, ' '));

                        Reccnt = Reccnt + 1;
                        cnt = cnt + 1;
                        count1 = count1 + 1;
                        lnTransactions = lnTransactions + Convert.ToDouble(dtExport.Rows[Counter]["quantity"]);
                        Counter += 1;
                    }

                    // The last file has no following row to trigger a rollover, so its trailer and
                    // statistics are written here.
                    double it1 = (lnTransactions) * 1000;
                    sQuantity = it1.ToString().Trim();
                    sQuantity = sQuantity.PadLeft(15, '0');
                    Pledgecorp.WriteLine(lnTransnet.ToString().Trim().PadLeft(7, '0') + "PLDS" + "0".PadLeft(120, '0') + sQuantity + "0".PadLeft(90, '0') + "".PadLeft(7, ' ') + sQuantity);
                    Pledgecorp.WriteLine("9999999999");
                    if (Pledgecorp != null)
                    {
                        Pledgecorp.Close();
                        string import = loLdcommon.setUserImportFilesstat(tdExecutiondate, "MEMBER_DMPLEDGE", sFile, tcExchangecode, "", 0, ReccNum, Reccnt, new FileInfo(sFile).Length, System.IO.File.GetLastWriteTime(sFile));
                    }
                    // This message is replaced by OK once the requests are marked.
                    loLdcommon.gcErrormessage = "Export file Generated";
                }


                // This runs whenever rows were selected, since every selected row added a
                // reference number.
                if (lstReferenceNumber.Count > 0)
                {
                    // Both table updates share one transaction, which is committed after the two
                    // statements.
                    ohTran = loLdcommon.gcConn.BeginTransaction();
                    oCmd.Transaction = ohTran;
                    OracleParameter param = new OracleParameter("param", OracleDbType.NChar);
                    OracleParameter param1 = new OracleParameter("param1", OracleDbType.NChar);
                    OracleParameter param2 = new OracleParameter("param2", OracleDbType.NChar);

                    // With ArrayBindCount n, the statement runs once for each of the n list
                    // entries: each reference and serial number receives its own transmission
                    // number in BEGIN_TIM. Only rows whose responsecode is empty, not R003, or
                    // equal to 000 change. Once BEGIN_TIM moves away from 0, those requests leave
                    // the pending query above.
                    tcSql = "UPDATE etrarequest";
                    tcSql += " SET BEGIN_TIM = :PARAM2, USER_ID = '" + EscapeSqlLiteral(loLdcommon.gcUserid) + "', UPD_BY = 'HOCS', TIME_STAMP = sysdate";
                    tcSql += " WHERE REFERENCENUMBER = :PARAM";
                    tcSql += " AND TRANSACTIONSERIALNO = :PARAM1";
                    tcSql += " AND FIRMNUMBER = '" + EscapeSqlLiteral(loLdcommon.gcFirmnumber) + "'";
                    tcSql += " AND (responsecode <> 'R003' or responsecode is null or responsecode = 000)";

                    oCmd.CommandText = tcSql;
                    oCmd.ArrayBindCount = Convert.ToInt32(lstReferenceNumber.Count);
                    oCmd.Parameters.Clear();
                    // Values are added in the order their placeholders appear in the text (PARAM2,
                    // PARAM, PARAM1), because binding is by position.
                    oCmd.Parameters.Add(param2).Value = lstTransactionNumber.ToArray();
                    oCmd.Parameters.Add(param).Value = lstReferenceNumber.ToArray();
                    oCmd.Parameters.Add(param1).Value = lstTransactionSerialNumber.ToArray();

                    var rowsudated = oCmd.ExecuteNonQuery();

                    // The same marking is repeated on etrarequest_isqs with the same three arrays.
                    tcSql = "UPDATE etrarequest_isqs";
                    tcSql += " SET BEGIN_TIM = :PARAM2, USER_ID = '" + EscapeSqlLiteral(loLdcommon.gcUserid) + "', UPD_BY = 'HOCS', TIME_STAMP = sysdate";
                    tcSql += " WHERE REFERENCENUMBER = :PARAM";
                    tcSql += " AND TRANSACTIONSERIALNO = :PARAM1";
                    tcSql += " AND FIRMNUMBER = '" + EscapeSqlLiteral(loLdcommon.gcFirmnumber) + "'";
                    tcSql += " AND (responsecode <> 'R003' or responsecode is null or responsecode = 000)";
                    oCmd.CommandText = tcSql;
                    oCmd.ArrayBindCount = Convert.ToInt32(lstReferenceNumber.Count);
                    oCmd.Parameters.Clear();
                    oCmd.Parameters.Add(param2).Value = lstTransactionNumber.ToArray();
                    oCmd.Parameters.Add(param).Value = lstReferenceNumber.ToArray();
                    oCmd.Parameters.Add(param1).Value = lstTransactionSerialNumber.ToArray();

                    var rowsudated1 = oCmd.ExecuteNonQuery();
                }

                // ohTran is the update transaction here, or null if no rows were marked (each
                // counter transaction is set to null once committed).
                if (ohTran != null)
                {
                    ohTran.Commit();
                }
                // OK replaces the earlier status. On this path the connection stays open.
                loLdcommon.gcErrormessage = "OK";
                // The out table gets every exported etransfer row, in the order they were written
                // to the files.
                tblOutExportpledge = dtExport;


                return tblInExportpledge;
            }
            catch (Exception ex)
            {
                // The line number is taken from the final frame of the stack trace when it ends
                // with ":line N", and stays 0 otherwise.
                int ErrorLineNo = 0;
                if (Regex.IsMatch(ex.StackTrace, @":line \d+$"))
                {
                    if (Regex.Match(ex.StackTrace, @":line \d+$").Index > 0)
                    {
                        int.TryParse(Regex.Match(ex.StackTrace, @":line (\d+)").Groups[1].Value, out ErrorLineNo);
                    }

                }
                loLdcommon.gcErrormessage = "Error Message - " + ex.Message + Environment.NewLine + "Error Method - " + System.Reflection.MethodBase.GetCurrentMethod().Name + Environment.NewLine + "Error Line no. - " + ErrorLineNo;
                loLdcommon.WriteToErrorLog("Speede Delivery", ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, tcReference);
                // Only the open transaction is undone. Counter updates committed for files already
                // written stay in place.
                if (ohTran != null)
                    ohTran.Rollback();
                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    loLdcommon.gcConn.Close();
                // A file that was still being written is closed so its handle is released.
                if (Pledgecorp != null)
                    Pledgecorp.Close();
                return null;
            }

        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal, so a'b becomes
        /// a''b. A null input stays null, which adds nothing when concatenated.
        /// </summary>
        private static string EscapeSqlLiteral(string tcValue)
        {
            return tcValue == null ? null : tcValue.Replace("'", "''");
        }
    }
}
