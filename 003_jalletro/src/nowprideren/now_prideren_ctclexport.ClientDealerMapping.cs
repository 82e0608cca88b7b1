/*
 * Exports dealer rows to a pipe-delimited text file and also returns them as a DataTable.
 * ClientDealermapping first checks the connection and process bitness, then picks or creates the
 * output folder. It builds an Oracle SELECT over lddealers joined to ldcustomersmaster, in one of
 * two shapes depending on whether a user-defined column supplies the mapping. Client patterns and
 * firm lists go through AddSqlParameter and AddSqlParameters, which share one growing parameter
 * list so every placeholder gets a unique name, while dates and the user-defined column number go
 * into the text directly. After filling the table it writes the file, records file statistics
 * through the shared loLdcommon object and closes the connection; on failure it logs, closes, and
 * returns null with a null file path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using System.IO;
using System.Text.RegularExpressions;
using Ldcommon;
using nowprideren;


namespace nowprideren
{
    #region

    public partial class now_prideren_ctclexport
    {
        #region

        /*************************************
        * DUPLICATE DEALER EXCHANGE METHOD
        **************************************/
        public System.Data.DataTable ClientDealermapping(ldclasslibrary loLdcommon, string tcFilepath, int tnEntirefirm, string tcFirmfilter, int tnEntiredate, DateTime tdStartdate, DateTime tdEnddate,
            int tnEntireclient, string tcClientlike, int tnActiveclient, int tnEntireDealer, string tcVersionnumber, out string tcDealerclfile, bool tlPriderenfile, int tnIgnoreprovider,
            int tnUserdefinedfield1, int tnOnlymodified, int tnDealerexchangeselection, int tnDealerHomapping)

        {
            // The connection on loLdcommon must already be open, because the method never opens
            // it. The out parameter is still assigned here, as C# requires, and the null return
            // signals the error, whose text the caller reads from gcErrormessage.
            if (loLdcommon.gcConn.State != ConnectionState.Open)
            {
                loLdcommon.gcErrormessage = new initconnect.InitializationClass().DatabaseNotOpen_;
                tcDealerclfile = null;
                return null;
            }

            if (Environment.Is64BitOperatingSystem)
            {
                // A 32-bit process on a 64-bit OS is rejected. From here on every exit closes the
                // shared connection, so a caller must reopen it before the next call.
                if (Environment.Is64BitProcess == false)
                {
                    loLdcommon.gcErrormessage = new initconnect.InitializationClass().appPoolNotSet;// Cannot run in 32bit for 64bit OS.Please check the AppPool AppSettings for 32bit and 64bit
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    tcDealerclfile = null;
                    return null;
                }
            }

            #region
            StreamWriter loStreamwriter = null;
            string lcSqlstatement = String.Empty; string lcFiletempdirectory; string lcFilepath; System.Data.DataTable loaDatatable; int lnTotalrecords; int lnTotalrecordswritten; int lnIndex;
            List<OracleParameter> loParameters = new List<OracleParameter>();

            try
            {
                // A blank path falls back to the system temp folder. A null tcFilepath throws on
                // Trim and lands in the outer catch, which returns null.
                if (tcFilepath.Trim() == "")
                {
                    lcFiletempdirectory = System.IO.Path.GetTempPath();
                }
                else
                {
                    lcFiletempdirectory = tcFilepath.Trim();
                }


                if (Directory.Exists(lcFiletempdirectory) == false)
                {
                    // Creation failure is handled here so the message can name the folder. The SQL
                    // text is still empty when it is logged at this point.
                    try
                    {
                        DirectoryInfo di = Directory.CreateDirectory(lcFiletempdirectory);
                    }
                    catch (Exception ex)
                    {
                        loLdcommon.gcErrormessage = new initconnect.InitializationClass().DirectoryDoesnotExist_ + lcFiletempdirectory + new initconnect.InitializationClass().CouldNotCreateIt;
                        loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, "", "\t", lcSqlstatement);
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        tcDealerclfile = null;
                        return null;
                    }
                }

                lcFilepath = String.Empty;
                // The name is the folder, a prefix chosen by tlPriderenfile, the trimmed user id
                // and today's date as yyyyMMdd. For user id ABC that gives DEALEREXCHANGE_ABC_
                // followed by eight digits and .txt. A second run on the same day reuses the name,
                // and StreamWriter(path) replaces the earlier file.
                if (tlPriderenfile == true)
                {
                    lcFilepath = lcFiletempdirectory + @"\DEALEREXCHANGE_" + loLdcommon.gcUserid.Trim() + "_" + DateTime.Now.ToString("yyyyMMdd") + ".txt";
                }
                else
                {
                    lcFilepath = lcFiletempdirectory + @"\DEALERCUSTO_" + loLdcommon.gcUserid.Trim() + "_" + DateTime.Now.ToString("yyyyMMdd") + ".txt";
                }



                loaDatatable = new System.Data.DataTable();

                #region

                // Zero means no user-defined field, so PRIDEREN_DEALERID comes from a self-join or
                // is blank. Any other value selects column userdefined plus that number, so 3
                // reads ldDealers.userdefined3.
                if (tnUserdefinedfield1 == 0)
                {

                    /***************************/
                    /*DEALERS NOT MAPPED  SELECT STATEMENT*/
                    /***************************/
                    lcSqlstatement = "SELECT ";
                    lcSqlstatement = lcSqlstatement + " lddealers.DEALERMNEMONIC,";

                    lcSqlstatement = lcSqlstatement + "   lddealers.NAME AS Dealer_Name,\n" +
                                "   lddealers.FIRMNUMBER AS Firm_Number,\n" +
                                "  lddealers.Address1 AS Dealer_Address,\n" +
                                "  lddealers.Address2 AS Address2,\n" +
                                "  lddealers.Address3 AS Address3,\n" +
                                "  lddealers.City AS Dealer_City,\n" +
                                "  lddealers.State AS Dealer_State,\n" +
                                "  lddealers.Zipcode AS Dealer_Zipcode";

                    // With tnEntireDealer set to 1 the ID column is an empty literal and no
                    // self-join is added. Otherwise lddealers is joined to itself on
                    // DEALERMNEMONIC, so each matched row gets its own mnemonic as the ID.
                    if (tnEntireDealer == 1)
                    {
                        lcSqlstatement = lcSqlstatement + "  ,'' as PRIDEREN_DEALERID ";
                    }
                    else
                    {
                        lcSqlstatement = lcSqlstatement + ",Deali.DEALERMNEMONIC as PRIDEREN_DEALERID";// add dealermapping column
                    }

                    lcSqlstatement = lcSqlstatement + "  FROM lddealers LEFT JOIN  ldcustomersmaster ";
                    lcSqlstatement = lcSqlstatement + "   on lddealers.CUSTOMERMNEMONIC=ldcustomersmaster.CUSTOMERMNEMONIC";

                    if (tnEntireDealer != 1)
                    {
                        lcSqlstatement = lcSqlstatement + "  LEFT JOIN lddealers Deali On lddealers.DEALERMNEMONIC=Deali.DEALERMNEMONIC ";
                    }

                    // The EXISTS text is appended straight after the last JOIN's ON condition,
                    // with no WHERE in between, so it becomes part of that join condition. It
                    // keeps customers whose tracking row at their latest approved ('X'),
                    // non-deleted APPROVEATE matches the firm filter and, when tnEntiredate is 0,
                    // the date range.
                    if (tnOnlymodified == 1)
                    {
                        lcSqlstatement = lcSqlstatement + "   and Exists  (Select 1 from LDCUSTOMERMODTRACK b";
                        lcSqlstatement = lcSqlstatement + " Inner join (SELECT MAX(APPROVEATE) as APPROVEATE  ,CUSTOMERMNEMONIC FROM  LDCUSTOMERMODTRACK   WHERE Approved='X'  ";
                        lcSqlstatement = lcSqlstatement + "   AND NVL(DELETED,' ') <>'*'  GROUP BY CUSTOMERMNEMONIC) A on b.CUSTOMERMNEMONIC=A.CUSTOMERMNEMONIC AND B.APPROVEATE=A.APPROVEATE ";

                        #region

                        // An empty firm filter limits tracking rows to the user's own firm from
                        // gcFirmnumber. Otherwise each comma-separated firm becomes its own bind
                        // parameter.
                        if (string.IsNullOrEmpty(tcFirmfilter))
                        {
                            lcSqlstatement = lcSqlstatement + "   where b.FIRMNUMBER =" + AddSqlParameter(loParameters, loLdcommon.gcFirmnumber) + " AND ";
                        }
                        else
                        {
                            lcSqlstatement = lcSqlstatement + "   where b.FIRMNUMBER In (" + AddSqlParameters(loParameters, tcFirmfilter) + ") AND ";

                        }
                        #endregion

                        #region

                        if (tnEntiredate.Equals(0))
                        {
                            lcSqlstatement = lcSqlstatement + "  a.APPROVEATE >='" + tdStartdate.ToString("dd-MMM-yyyy") + "'";
                            lcSqlstatement = lcSqlstatement + "   and a.APPROVEATE <='" + tdEnddate.ToString("dd-MMM-yyyy") + "'";
                        }
                        // The firm clause already ends in AND, so the extra AND is added only
                        // after the date pair. When tnEntiredate is nonzero, the correlation
                        // follows the firm clause directly.
                        lcSqlstatement = lcSqlstatement + (tnEntiredate.Equals(0) ? " AND " : "") + " b.CUSTOMERMNEMONIC=ldcustomersmaster.CUSTOMERMNEMONIC) ";
                        #endregion


                    }

                    #region

                    // Every filter below ends in ' AND ' and the COVEREDFLAG test closes the
                    // chain, so the WHERE clause stays well formed whichever filters are on.
                    // Provider OTYX is excluded only for the customer file, and only when
                    // tnIgnoreprovider is 0.
                    if (tlPriderenfile == true || tnIgnoreprovider != 0)
                    {
                        lcSqlstatement = lcSqlstatement + " WHERE ";
                    }
                    else if (tnIgnoreprovider == 0)
                    {
                        lcSqlstatement = lcSqlstatement + " WHERE lddealers.PROVIDER <>'OTYX' AND ";
                    }
                    #endregion


                    if (tnEntireclient.Equals(0))
                    {
                        if (!String.IsNullOrWhiteSpace(tcClientlike))
                        {
                            // LIKE uses the caller's pattern exactly as given, so any wildcards
                            // must already be part of tcClientlike.
                            lcSqlstatement = lcSqlstatement + " lddealers.CustomerMnemonic LIKE " + AddSqlParameter(loParameters, tcClientlike) + " AND ";
                        }
                    }
                    #region

                    if (tnEntirefirm.Equals(0))
                    {
                        if (!String.IsNullOrWhiteSpace(tcFirmfilter))
                        {
                            // This is a second use of tcFirmfilter, separate from the tracking
                            // filter. Each call adds fresh parameters, so the same firm can be
                            // bound twice under different names.
                            lcSqlstatement = lcSqlstatement + "  lddealers.firmnumber In (" + AddSqlParameters(loParameters, tcFirmfilter) + ") AND ";
                        }

                    }
                    #endregion

                    #region

                    if (tnActiveclient.Equals(1))
                    {
                        lcSqlstatement = lcSqlstatement + " ldcustomersmaster.active = 1 AND ";
                    }

                    // The dealer STARTDATE range applies only when tnOnlymodified is 0. When
                    // change tracking is on, the range was applied to approval dates instead.
                    if (tnEntiredate.Equals(0))
                    {
                        if (tnOnlymodified.Equals(0))
                        {
                            // Dates are formatted dd-MMM-yyyy into quoted literals. ToString here
                            // uses the current culture, so the month abbreviation follows it.
                            lcSqlstatement = lcSqlstatement + "  lddealers.STARTDATE >='" + tdStartdate.ToString("dd-MMM-yyyy") + "'";
                            lcSqlstatement = lcSqlstatement + "   AND lddealers.STARTDATE <='" + tdEnddate.ToString("dd-MMM-yyyy") + "' AND ";
                        }
                    }
                    #endregion

                    // Customers with no covered flag or with flag 'C' are kept. NVL maps a missing
                    // flag to a single space first.
                    lcSqlstatement = lcSqlstatement + "   NVL(ldcustomersmaster.COVEREDFLAG,' ')  IN (' ','C')";
                    lcSqlstatement = lcSqlstatement + " ORDER BY lddealers.DEALERMNEMONIC";
                }

                else  //dealers mapped 
                {
                    // This branch uses the same columns and filters as above with two differences:
                    // there is no self-join, and the STARTDATE range applies whenever tnEntiredate
                    // is 0, even with tnOnlymodified set.
                    lcSqlstatement = "SELECT ";
                    lcSqlstatement = lcSqlstatement + " lddealers.DEALERMNEMONIC,";


                    lcSqlstatement = lcSqlstatement + "   lddealers.NAME AS Dealer_Name,\n" +
                                      "   lddealers.FIRMNUMBER AS Firm_Number,\n" +
                                      "  lddealers.Address1 AS Dealer_Address,\n" +
                                      "  lddealers.Address2 AS Address2,\n" +
                                      "  lddealers.Address3 AS Address3,\n" +
                                      "  lddealers.City AS Dealer_City,\n" +
                                      "  lddealers.State AS Dealer_State,\n" +
                                      "  lddealers.Zipcode AS Dealer_Zipcode";

                    // The field number is concatenated into the column name rather than bound,
                    // because Oracle bind variables cannot name columns.
                    lcSqlstatement = lcSqlstatement + ",ldDealers.userdefined" + tnUserdefinedfield1 + " as PRIDEREN_DEALERID";
                    lcSqlstatement = lcSqlstatement + "  FROM lddealers LEFT JOIN  ldcustomersmaster ";
                    lcSqlstatement = lcSqlstatement + "   on lddealers.CUSTOMERMNEMONIC=ldcustomersmaster.CUSTOMERMNEMONIC";



                    if (tnOnlymodified == 1)
                    {
                        lcSqlstatement = lcSqlstatement + "   and Exists  (Select 1 from LDCUSTOMERMODTRACK b";
                        lcSqlstatement = lcSqlstatement + " Inner join (SELECT MAX(APPROVEATE) as APPROVEATE  ,CUSTOMERMNEMONIC FROM  LDCUSTOMERMODTRACK   WHERE Approved='X'  ";
                        lcSqlstatement = lcSqlstatement + "   AND NVL(DELETED,' ') <>'*'  GROUP BY CUSTOMERMNEMONIC) A on b.CUSTOMERMNEMONIC=A.CUSTOMERMNEMONIC AND B.APPROVEATE=A.APPROVEATE ";

                        #region

                        if (string.IsNullOrEmpty(tcFirmfilter))
                        {
                            lcSqlstatement = lcSqlstatement + "   where b.FIRMNUMBER =" + AddSqlParameter(loParameters, loLdcommon.gcFirmnumber) + " AND ";
                        }
                        else
                        {
                            lcSqlstatement = lcSqlstatement + "   where b.FIRMNUMBER In (" + AddSqlParameters(loParameters, tcFirmfilter) + ") AND ";

                        }
                        #endregion

                        #region

                        if (tnEntiredate.Equals(0))
                        {
                            lcSqlstatement = lcSqlstatement + "  a.APPROVEATE >='" + tdStartdate.ToString("dd-MMM-yyyy") + "'";
                            lcSqlstatement = lcSqlstatement + "   and a.APPROVEATE <='" + tdEnddate.ToString("dd-MMM-yyyy") + "'";
                        }
                        lcSqlstatement = lcSqlstatement + (tnEntiredate.Equals(0) ? " AND " : "") + " b.CUSTOMERMNEMONIC=ldcustomersmaster.CUSTOMERMNEMONIC) ";
                        #endregion

                    }

                    #region

                    if (tlPriderenfile == true || tnIgnoreprovider != 0)
                    {
                        lcSqlstatement = lcSqlstatement + " WHERE ";
                    }
                    else if (tnIgnoreprovider == 0)
                    {
                        lcSqlstatement = lcSqlstatement + " WHERE lddealers.PROVIDER <>'OTYX' AND ";
                    }
                    #endregion
                    if (tnEntireclient.Equals(0))
                    {
                        if (!String.IsNullOrWhiteSpace(tcClientlike))
                        { lcSqlstatement = lcSqlstatement + " lddealers.CustomerMnemonic LIKE " + AddSqlParameter(loParameters, tcClientlike) + " AND "; }
                    }
                    #region

                    if (tnEntirefirm.Equals(0))
                    {
                        if (!String.IsNullOrWhiteSpace(tcFirmfilter))
                        {
                            lcSqlstatement = lcSqlstatement + "  lddealers.firmnumber In (" + AddSqlParameters(loParameters, tcFirmfilter) + ") AND ";
                        }
                    }

                    #endregion

                    #region

                    if (tnActiveclient.Equals(1))
                    {
                        lcSqlstatement = lcSqlstatement + " ldcustomersmaster.active = 1 AND ";
                    }
                    #endregion

                    if (tnEntiredate.Equals(0))
                    {
                        lcSqlstatement = lcSqlstatement + "  lddealers.STARTDATE >='" + tdStartdate.ToString("dd-MMM-yyyy") + "'";
                        lcSqlstatement = lcSqlstatement + "   AND lddealers.STARTDATE <='" + tdEnddate.ToString("dd-MMM-yyyy") + "' AND ";
                    }
                    lcSqlstatement = lcSqlstatement + "   NVL(ldcustomersmaster.COVEREDFLAG,' ')  IN (' ','C')";
                    #region

                    lcSqlstatement = lcSqlstatement + " ORDER BY lddealers.DEALERMNEMONIC";

                    #endregion
                }


                #endregion


                // The adapter is stored on loLdcommon, so it outlives this call. BindByName makes
                // Oracle match :p0, :p1 and so on by name rather than by position, which matters
                // because a firm list can appear twice.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstatement, loLdcommon.gcConn);
                loLdcommon.moDataadapter.SelectCommand.BindByName = true;
                loLdcommon.moDataadapter.SelectCommand.Parameters.AddRange(loParameters.ToArray());
                // The whole result is loaded before the writer is opened, so a query error creates
                // no file in this call.
                int lnRecordcount = loLdcommon.moDataadapter.Fill(loaDatatable);
                lnTotalrecords = loaDatatable.Rows.Count;
                lnTotalrecordswritten = 0;
                loStreamwriter = new StreamWriter(lcFilepath);


                #region

                // The header is written once, before any data row.
                loStreamwriter.WriteLine("DEALERMNEMONIC|Dealer_Name|Firm_Number|Dealer_Address|Address2|Address3|Dealer_City|Dealer_State|Dealer_Zipcode|PRIDEREN_DEALERID");
                #endregion

                #region

                // Each row is written as two pipe-separated fields: the trimmed dealer mnemonic,
                // then an ID value.
                for (lnIndex = 0; lnIndex <= loaDatatable.Rows.Count - 1; lnIndex++)
                {
                    #region

                    if (tlPriderenfile == true)
                    {
                        // With dealer exchange selection 1, the mapped PRIDEREN_DEALERID is
                        // written. When that value is empty, the row falls back to PLPMNEMONIC.
                        // Tabs are stripped from the value because tabs are used as separators in
                        // the statistics text.
                        loStreamwriter.WriteLine(Convert.ToString(loaDatatable.Rows[lnIndex]["DEALERMNEMONIC"]).Trim() + "|" + Convert.ToString((tnDealerexchangeselection == 1) ? (String.IsNullOrEmpty(Convert.ToString(loaDatatable.Rows[lnIndex]["PRIDEREN_DEALERID"])) ? Convert.ToString(loaDatatable.Rows[lnIndex]["PLPMNEMONIC"]).Trim().Replace("\t", "") : Convert.ToString(loaDatatable.Rows[lnIndex]["PRIDEREN_DEALERID"]).Replace("\t", "")) : Convert.ToString(loaDatatable.Rows[lnIndex]["PLPMNEMONIC"]).Trim()));
                    }
                    else
                    {
                        // The customer file ignores tnDealerexchangeselection and always writes
                        // PLPMNEMONIC, trimmed and with tabs removed.
                        loStreamwriter.WriteLine(Convert.ToString(loaDatatable.Rows[lnIndex]["DEALERMNEMONIC"]).Trim() + "|" + Convert.ToString(loaDatatable.Rows[lnIndex]["PLPMNEMONIC"]).Trim().Replace("\t", ""));
                    }
                    #endregion

                    // After the loop this equals the table's row count, and both counts go to the
                    // statistics call.
                    lnTotalrecordswritten = lnTotalrecordswritten + 1;


                }
                #endregion



                #region

                // The writer is closed before statistics are taken, so FileInfo.Length and the
                // last write time reflect the flushed file.
                if (loStreamwriter != null)
                {
                    loStreamwriter.Close();
                }

                // The out path is set only on success; every failure path sets it to null.
                tcDealerclfile = lcFilepath;
                if (tlPriderenfile == true)
                {
                    // The file path and trimmed version number are joined by a tab into one value,
                    // and the type label SMTP or XML depends on tlPriderenfile. A null
                    // tcVersionnumber throws here and goes to the catch after the file has already
                    // been written.
                    String lcimportid = loLdcommon.setUserImportFilesstat(System.DateTime.Now, "SMTP", lcFilepath.Trim() + "\t" + tcVersionnumber.Trim(), "\t", "\t", 0, lnTotalrecords, lnTotalrecordswritten, new System.IO.FileInfo(lcFilepath).Length, System.IO.File.GetLastWriteTime(lcFilepath));
                }
                else
                {
                    loLdcommon.setUserImportFilesstat(System.DateTime.Now, "XML", lcFilepath.Trim() + "\t" + tcVersionnumber.Trim(), "\t", "\t", 0, lnTotalrecords, lnTotalrecordswritten, new System.IO.FileInfo(lcFilepath).Length, System.IO.File.GetLastWriteTime(lcFilepath));

                }

                // On success gcErrormessage holds the record total rather than an error, so
                // callers must use the return value to tell success from failure.
                loLdcommon.gcErrormessage = new initconnect.InitializationClass().Totalrecords + loaDatatable.Rows.Count.ToString();

                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }


                return loaDatatable;

                #endregion

            }
            catch (Exception ex)
            {
                // ProcLineNo stays 0 unless the stack trace holds a line reference matching the
                // pattern below.
                int ProcLineNo = 0;


                // The match must not start at index 0. If the file-name pattern does not match,
                // Groups[1].Value is empty, TryParse fails and ProcLineNo is left at 0.
                if (Regex.IsMatch(ex.StackTrace, "line") && Regex.Match(ex.StackTrace, "line").Index > 0)
                {
                    int.TryParse(Regex.Match(ex.StackTrace, @"now_prideren_ctclexport\.2\.cs:line (\d+)").Groups[1].Value, out ProcLineNo);
                }


                loLdcommon.gcErrormessage = new initconnect.InitializationClass().GeneralError_ + ex.Message + Environment.NewLine + new initconnect.InitializationClass().WriteLogNoteMessage_ + System.Reflection.MethodBase.GetCurrentMethod().Name + new initconnect.InitializationClass().LineNumber_ + ProcLineNo;
                // The SQL built so far is logged, and it may be partial if the failure came before
                // the query ran.
                loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, lcSqlstatement);
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // The writer is still open if writing a row failed. Closing it releases the handle
                // but leaves the partial file on disk.
                if (loStreamwriter != null)
                {
                    loStreamwriter.Close();
                }
                tcDealerclfile = null;
                return null;
            }

            #endregion
        }

        private string AddSqlParameter(List<OracleParameter> toParameters, object toValue)
        {
            // Names come from the list size, so they stay unique as long as entries are only
            // added: the first call returns :p0 and the next :p1. A null value is bound as DBNull.
            string lcName = "p" + toParameters.Count;
            toParameters.Add(new OracleParameter(lcName, toValue ?? DBNull.Value));
            return ":" + lcName;
        }

        private string AddSqlParameters(List<OracleParameter> toParameters, string tcValues)
        {
            List<string> laNames = new List<string>();
            // Values are split on commas without trimming, so 'A, B' binds 'A' and ' B'. With two
            // entries already in the list, this call returns ':p2,:p3'.
            foreach (string lcValue in tcValues.Split(','))
            {
                laNames.Add(AddSqlParameter(toParameters, lcValue));
            }
            return string.Join(",", laNames.ToArray());
        }
        #endregion
    }
    #endregion
}
