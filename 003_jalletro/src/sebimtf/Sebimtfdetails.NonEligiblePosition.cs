/*
 * Builds and runs an Oracle query for the non-zero equity movements of one product on one
 * transaction date, then writes the rows to a text file in one of two fixed layouts. Before
 * querying, it checks the connection, process bitness, product code and product type, and stops on
 * the first check that fails. For head-office sub-branch users, named bind parameters are added to
 * the shared command while the branch and investor filter fragments are built, and both halves of
 * a UNION ALL use them. Errors are reported through loLdcommon.gcErrormessage rather than thrown,
 * and the caller's open connection is closed on every exit that gets past the first check.
 */
using System;
using System.Linq;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using System.Reflection;
using Microsoft.VisualBasic;

namespace sebimtf
{
    public partial class Sebimtfdetails
    {

        /// <summary>
        /// Returns the filled DataTable on success and null on any failure, so callers must read
        /// loLdcommon.gcErrormessage when null comes back. tcOutputfile is set to the written
        /// file's full path only after the file has been closed, so it stays null on every failure
        /// path. loLdcommon supplies the open connection, the branch and filter settings, and the
        /// message fields.
        /// </summary>
        public DataTable Sebimtfnoneligibleposition(Ldcommon.ldclasslibrary loLdcommon, int tnProductcode, string tcProducttype, DateTime tdTransactiondate, string tcExchangecode, string tcBooktype, string tcBooktypecode, int tnSettlement, string tcExchangeOperation, string tcFilepath, out string tcOutputfile, int tnOdinfile)
        {
            string lcSql = string.Empty;
            DataTable loData = new DataTable();
            StreamWriter loFide = null;
            // An out parameter must be assigned before any return, and several returns come early.
            tcOutputfile = null;

            try
            {
               
                // This exit leaves the connection untouched, unlike every later exit, which closes
                // it.
                if (loLdcommon.gcConn.State != ConnectionState.Open )
                {
                    loLdcommon.gcErrormessage = "No Database Connection.";
                    return null;
                }
                // A 32-bit process on a 64-bit OS is rejected; on a 32-bit OS the check is
                // skipped.
                if (Environment.Is64BitOperatingSystem == true)
                {
                    if (!Environment.Is64BitProcess)
                    {
                        loLdcommon.gcErrormessage = "Don't run this package from a 32 bit application.";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                            loLdcommon.gcConn.Close();
                        return null;
                    }
                }

                if (tnProductcode == 0)
                {
                    loLdcommon.gcErrormessage = "Kindly pass productcode as a Parameter.";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    return null;
                }

                // Trim makes " EQ " pass, but the comparison is case-sensitive, so "eq" is
                // rejected.
                if (tcProducttype.Trim() != "EQ")    
                {
                    loLdcommon.gcErrormessage = "This Package should Run only for EQUITY Product";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    return null;
                }

                string lcBranch = string.Empty;
                string lcBranch1 = string.Empty;
                Oracle.ManagedDataAccess.Client.OracleCommand loCommand = new Oracle.ManagedDataAccess.Client.OracleCommand();
                // With BindByName, placeholders are matched by name, not position, so
                // :booktypecode and :exchangeoperation are bound once each and serve every
                // occurrence in both halves of the UNION ALL.
                loCommand.BindByName = true;

                // Branch filtering is applied only to branch ids that start with "H" and are not
                // exactly "HO"; for any other id both fragments stay empty and no branch
                // restriction is added.
                if (loLdcommon.gcBranchid.Substring(0, 1) == "H")
                {
                    if (loLdcommon.gcBranchid != "HO")
                    {
                        if (loLdcommon.gnSubho == 1)
                        {
                            // Builds an IN list with one placeholder per sub-branch and ends it
                            // with an empty-string literal, which also closes the trailing comma.
                            // For example, ["A","B",""] or ["A","B"] both give " and
                            // LDT_USERBRANCH in(:subbranch0, :subbranch1,'')" with subbranch0 and
                            // subbranch1 bound.
                            lcBranch = " and LDT_USERBRANCH in(";

                            for (int i = 0; i <= loLdcommon.gaSubbranchho.Length - 1; i++)
                            {
                                lcBranch = lcBranch + ":subbranch" + i + ",";
                                loCommand.Parameters.Add("subbranch" + i, loLdcommon.gaSubbranchho[i]);

                                // The list stops at the first blank entry after the current one,
                                // so entries after a blank are never bound.
                                if (i + 1 <= loLdcommon.gaSubbranchho.Length - 1)
                                {
                                    if (loLdcommon.gaSubbranchho[i + 1].Trim() != string.Empty)
                                    {
                                        lcBranch = lcBranch + " ";
                                    }
                                    else
                                    {
                                        lcBranch = lcBranch + "'')";
                                        break;
                                    }
                                }
                                else
                                {
                                    lcBranch = lcBranch + "'')";
                                }
                            }

                            // The investor-attribute fragment is built only when at least one
                            // filter flag is set; it feeds only the second half of the UNION ALL.
                            if (loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 ||
                              loLdcommon.gnDealerfilter == 1 || loLdcommon.gnTeamleaderfilter == 1 ||
                              loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1 || loLdcommon.gnCurDealerfilter == 1)
                            {

                                int lnI1 = 0;

                                lcBranch1 = lcBranch1 + " and (";

                                for (lnI1 = 0; lnI1 <= loLdcommon.gaSubbranchcode.Length - 1; lnI1++)
                                {
                                    // Only the first element chooses the column, checked in this
                                    // order: family, sub-family, dealer, current dealer, team
                                    // leader, introducer, and relationship as the fallback. Later
                                    // elements just add placeholders. The list is wrapped in an
                                    // extra parenthesis, which is why the closing text below is
                                    // "''))".
                                    if (lnI1 > 0)
                                    {
                                        lcBranch1 = lcBranch1 + ":subbranchcode" + lnI1 + ",";
                                    }
                                    else if (loLdcommon.gnFamilyfilter == 1)
                                    {
                                        lcBranch1 = lcBranch1 + "LDI_FAMILYCODE in(:subbranchcode" + lnI1 + ",";
                                    }
                                    else if ((loLdcommon.gnSubFamilyfilter == 1))
                                    {
                                        lcBranch1 = lcBranch1 + " LDI_SUBFAMILYCODE in(:subbranchcode" + lnI1 + ",";
                                    }
                                    else if ((loLdcommon.gnDealerfilter == 1))
                                    {
                                        lcBranch1 = lcBranch1 + " LDI_DEALERCODE in(:subbranchcode" + lnI1 + ",";
                                    }
                                    else if (loLdcommon.gnCurDealerfilter == 1)
                                    {
                                        lcBranch1 = lcBranch1 + " LDI_CURRENTDEALERCODE in(:subbranchcode" + lnI1 + ",";
                                    }
                                    else if ((loLdcommon.gnTeamleaderfilter == 1))
                                    {
                                        lcBranch1 = lcBranch1 + " LDI_TEAMLEADER in(:subbranchcode" + lnI1 + ",";
                                    }
                                    else if (loLdcommon.gnIntroducerfilter == 1)
                                    {
                                        lcBranch1 = lcBranch1 + " LDI_INTRODUCER in(:subbranchcode" + lnI1 + ",";
                                    }
                                    else
                                    {
                                        lcBranch1 = lcBranch1 + " LDI_RELATIONSHIP in(:subbranchcode" + lnI1 + ",";
                                    }
                                    // The same subbranchcode values go into the attribute list,
                                    // whatever column was chosen. For example, with the dealer
                                    // flag and ["D1","D2"], the result is " and ( LDI_DEALERCODE
                                    // in(:subbranchcode0, :subbranchcode1,''))".
                                    loCommand.Parameters.Add("subbranchcode" + lnI1, loLdcommon.gaSubbranchcode[lnI1]);

                                    if (lnI1 + 1 <= loLdcommon.gaSubbranchcode.Length - 1)
                                    {
                                        if (loLdcommon.gaSubbranchcode[lnI1 + 1].Trim() != string.Empty)
                                        {
                                            lcBranch1 = lcBranch1 + " ";
                                        }
                                        else
                                        {
                                            lcBranch1 = lcBranch1 + "''))";
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        lcBranch1 = lcBranch1 + "''))";
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Without sub-branch mode, the user's own branch code is the single
                            // allowed branch.
                            lcBranch = " and LDT_USERBRANCH in(:branchcode)";
                            loCommand.Parameters.Add("branchcode", loLdcommon.gcBranchcode);
                        }
                    }
                }

                // Null text arguments are bound as empty strings, so a parameter object always
                // exists for each name the SQL uses.
                loCommand.Parameters.Add("firmnumber", loLdcommon.gcFirmnumber);
                loCommand.Parameters.Add("exchangecode", tcExchangecode ?? string.Empty);
                loCommand.Parameters.Add("producttype", tcProducttype ?? string.Empty);
                loCommand.Parameters.Add("booktypecode", tcBooktypecode ?? string.Empty);
                loCommand.Parameters.Add("exchangeoperation", tcExchangeOperation ?? string.Empty);

                lcSql = string.Empty;
                // Several output columns are fixed literals rather than table data, and both
                // halves select the same columns. In CLOSINGQTY, a credit of 0 with a debit of 50
                // gives 50, and a credit of 30 gives 30.
                lcSql += "select RTRIM(GAM_COUNTRYCODE) as GAM_COUNTRYCODE,RTRIM(PMS_MARKETSEGMENTCODE) as PMS_MARKETSEGMENTCODE,";
                lcSql += "RTRIM(GAM_GLOBUSALTACCOUNT) as GAM_GLOBUSALTACCOUNT, PMS_PICKUPSEGMENTCODE, PMS_LEGALENTITYID,";
                lcSql += "LDM_OLDPRODUCTCODE,LDT_DOCUMENTTYPECODE,LDT_DOCUMENTNUMBER,LDT_DOCUMENTSUFFIX,LDT_ACCOUNTCODE,";
                lcSql += "LDT_ACCOUNTSUFFIX,LDI_REFERENCE,LDT_PRODUCTCODE,LDT_TRANSACTIONDATE,";
                lcSql += "case when LDT_CREDITQUANTITY=0 then LDT_DEBITQUANTITY else LDT_CREDITQUANTITY end as CLOSINGQTY,0 as BALANCETOPICKUP,";
                lcSql += "GAM_OLDSMARTCODE,gen_custtype.cpm_sba_no as DPM_DPID,sam.PAM_Participant_CODE as BROKERCODE,";
                lcSql += "'NA' as dpam_sba_name,'NA' as DPAM_CLIENT_AUTH_CODE,'4606415000000' as GAM_ISIN,";
                lcSql += "'09005700500105000701' as S_GAM_ALTACCOUNTCODE,'09005500500105000701' as B_GAM_ALTACCOUNTCODE,";
                lcSql += "'0' as PMA_Segmentsetupoptionidentifier, min(account.LDM_OLDPRODUCTCODE) as Group_ProductCode,";
                lcSql += "exm.EXM_COUNTRYCODE,l3.LDM_PRODUCTCODE from ALDERIA_TRANSACTION inner join accountmaster account on";
                lcSql += " LDT_ACCOUNTCODE=account.GAM_ACCOUNTCODE inner join countrymaster country on account.GAM_COUNTRYCODE=country.GCM_COUNTRYCODE ";
                lcSql += " LEFT OUTER JOIN alderia_investor ON LDT_FIRMNUMBER = LDI_FIRMNUMBER AND LDT_BOOKTYPECODE = LDI_BOOKTYPECODE";
                lcSql += " AND LDT_PRODUCTCODE = LDI_PRODUCTCODE";
                lcSql += " and LDT_ACCOUNTCODE=gam_accountcode";
                lcSql += " left join marketsegment market on market.pms_marketsegmentcode='SBA1'";
                lcSql += " left join Deals_stock.cpdshldmaster gen_custtype on account.gam_globusaltaccount=gen_custtype.CPM_DP_ACCT_NO ";
                lcSql += " left join Deals_stock.participantaccmaster sam on sam.PAM_PARTICIPANT_DP_ACCT_NO=gen_custtype.cpm_sba_no";
                lcSql += " left join EXCHANGEOFFEREDLISTING exm  on EXM_COUNTRYCODE=GAM_COUNTRYCODE and ";
                lcSql += "exm.exm_productcode = ldt_productcode and exm_financialsettlementcode = :exchangeoperation ";
                lcSql += "left join EXCHANGEMASTER on exm_exchangecode=pig_exchangecode ";
                lcSql += "left Join ALDERIA_PRODUCTRIGHTISSUEMAST l3 on l3.LDM_NEWPRODUCTCODE=ldt_productcode";
                // Any '#' in the branch fragment is turned into a quote character before it is
                // appended; the first half is limited by user branch.
                lcSql += " where ldt_firmnumber= :firmnumber" + lcBranch.Replace("#", "'");
                lcSql = lcSql + " and ldt_exchangecode=:exchangecode ";
                lcSql = lcSql + " and ldt_producttype =:producttype ";
                // Product code and date are written into the SQL text rather than bound. The date
                // uses dd-MMM-yyyy, so the database must read that format as a date.
                lcSql = lcSql + " and LDT_ProductCode = " + tnProductcode + "";
                lcSql = lcSql + " and LDT_TRANSACTIONDATE='" + tdTransactiondate.ToString("dd-MMM-yyyy") + "'";
                lcSql += " and dpm_saccustodianid='1CDB002415' and DPAM_delete_flag = 'N' and GAM_LEDGER_CODE = 14 and DPAM_SBA_CODE='09005500500105000701' ";
                lcSql += " and GAM_GLOBUSALTACCOUNT <> '' and GAM_GLOBUSALTACCOUNT <> 'No Account' and GAM_GLOBUSALTACCOUNT is not null ";
                // The book type code is the LIKE pattern against DPAM_SBA_CODE, so any % or _ in
                // it act as wildcards.
                lcSql += " and DPAM_SBA_CODE like case when :booktypecode <>'%%' then :booktypecode end ";
                // Rows whose credit and debit quantities are equal are dropped. Grouping by both
                // quantity columns keeps separate rows for each distinct pair, and
                // min(LDM_OLDPRODUCTCODE) is the only aggregate.
                lcSql = lcSql + "and (LDT_CREDITQUANTITY- LDT_DEBITQUANTITY)<>0";
                lcSql += " group by PMS_DESC1,account.GAM_COUNTRYCODE,PMS_MARKETSEGMENTCODE,GAM_GLOBUSALTACCOUNT,LDT_FIRMNUMBER,PMS_PICKUPSEGMENTCODE,PMS_LEGALENTITYID,";
                lcSql += "account.LDM_OLDPRODUCTCODE,LDT_DOCUMENTTYPECODE,LDT_DOCUMENTNUMBER,LDT_DOCUMENTSUFFIX,LDT_ACCOUNTCODE,LDT_ACCOUNTSUFFIX,";
                lcSql += "LDI_REFERENCE,LDT_PRODUCTCODE,LDT_TRANSACTIONDATE,LDT_CREDITQUANTITY,LDT_DEBITQUANTITY,GAM_OLDSMARTCODE,cpm_sba_no,";
                lcSql += " 'NA','NA',gen_custtype.cpm_sba_no ,";
                lcSql += "exm.EXM_COUNTRYCODE,l3.LDM_PRODUCTCODE,sam.PAM_Participant_CODE";

                // The second half repeats the first but filters by the investor-attribute fragment
                // instead of user branch. Because this is UNION ALL, a row matching both filters
                // comes back once from each half.
                lcSql += " union all";
                lcSql += " select RTRIM(GAM_COUNTRYCODE) as GAM_COUNTRYCODE,RTRIM(PMS_MARKETSEGMENTCODE) as PMS_MARKETSEGMENTCODE,";
                lcSql += "RTRIM(GAM_GLOBUSALTACCOUNT) as GAM_GLOBUSALTACCOUNT, PMS_PICKUPSEGMENTCODE, PMS_LEGALENTITYID,";
                lcSql += "LDM_OLDPRODUCTCODE,LDT_DOCUMENTTYPECODE,LDT_DOCUMENTNUMBER,LDT_DOCUMENTSUFFIX,LDT_ACCOUNTCODE,";
                lcSql += "LDT_ACCOUNTSUFFIX,LDI_REFERENCE,LDT_PRODUCTCODE,LDT_TRANSACTIONDATE,";
                lcSql += "case when LDT_CREDITQUANTITY=0 then LDT_DEBITQUANTITY else LDT_CREDITQUANTITY end as CLOSINGQTY,0 as BALANCETOPICKUP,";
                lcSql += "GAM_OLDSMARTCODE,gen_custtype.cpm_sba_no as DPM_DPID,sam.PAM_Participant_CODE as BROKERCODE,";
                lcSql += "'NA' as dpam_sba_name,'NA' as DPAM_CLIENT_AUTH_CODE,'4606415000000' as GAM_ISIN,";
                lcSql += "'09005700500105000701' as S_GAM_ALTACCOUNTCODE,'09005500500105000701' as B_GAM_ALTACCOUNTCODE,";
                lcSql += "'0' as PMA_Segmentsetupoptionidentifier, min(account.LDM_OLDPRODUCTCODE) as Group_ProductCode,";
                lcSql += "exm.EXM_COUNTRYCODE,l3.LDM_PRODUCTCODE from ALDERIA_TRANSACTION inner join accountmaster account on";
                lcSql += " LDT_ACCOUNTCODE=account.GAM_ACCOUNTCODE inner join countrymaster country on account.GAM_COUNTRYCODE=country.GCM_COUNTRYCODE ";
                lcSql += " LEFT OUTER JOIN alderia_investor ON LDT_FIRMNUMBER = LDI_FIRMNUMBER AND LDT_BOOKTYPECODE = LDI_BOOKTYPECODE";
                lcSql += " AND LDT_PRODUCTCODE = LDI_PRODUCTCODE";
                lcSql += " and LDT_ACCOUNTCODE=gam_accountcode";
                lcSql += " left join marketsegment market on market.pms_marketsegmentcode='SBA1'";
                lcSql += " left join Deals_stock.cpdshldmaster gen_custtype on account.gam_globusaltaccount=gen_custtype.CPM_DP_ACCT_NO ";
                lcSql += " left join Deals_stock.participantaccmaster sam on sam.PAM_PARTICIPANT_DP_ACCT_NO=gen_custtype.cpm_sba_no";
                lcSql += " left join EXCHANGEOFFEREDLISTING exm  on EXM_COUNTRYCODE=GAM_COUNTRYCODE and ";
                lcSql += "exm.exm_productcode = ldt_productcode and exm_financialsettlementcode = :exchangeoperation ";
                lcSql += "left join EXCHANGEMASTER on exm_exchangecode=pig_exchangecode ";
                lcSql += "left Join ALDERIA_PRODUCTRIGHTISSUEMAST l3 on l3.LDM_NEWPRODUCTCODE=ldt_productcode";
                // When no attribute fragment was built, " and 1=0" makes this half return no rows,
                // so the first half alone decides the result.
                lcSql += " where ldt_firmnumber= :firmnumber" + (lcBranch1 == string.Empty ? " and 1=0" : lcBranch1);
                lcSql = lcSql + " and ldt_exchangecode=:exchangecode ";
                lcSql = lcSql + " and ldt_producttype =:producttype ";
                lcSql = lcSql + " and LDT_ProductCode = " + tnProductcode + "";
                lcSql = lcSql + " and LDT_TRANSACTIONDATE='" + tdTransactiondate.ToString("dd-MMM-yyyy") + "'";
                lcSql += " and dpm_saccustodianid='1CDB002415' and DPAM_delete_flag = 'N' and GAM_LEDGER_CODE = 14 and DPAM_SBA_CODE='09005500500105000701'";
                lcSql += " and GAM_GLOBUSALTACCOUNT <> '' and GAM_GLOBUSALTACCOUNT <> 'No Account' and GAM_GLOBUSALTACCOUNT is not null";
                lcSql += " and DPAM_SBA_CODE like case when :booktypecode <>'%%' then :booktypecode end ";
                lcSql = lcSql + "and (LDT_CREDITQUANTITY- LDT_DEBITQUANTITY)<>0";
                lcSql += " group by PMS_DESC1,account.GAM_COUNTRYCODE,PMS_MARKETSEGMENTCODE,GAM_GLOBUSALTACCOUNT,LDT_FIRMNUMBER,PMS_PICKUPSEGMENTCODE,PMS_LEGALENTITYID,";
                lcSql += "account.LDM_OLDPRODUCTCODE,LDT_DOCUMENTTYPECODE,LDT_DOCUMENTNUMBER,LDT_DOCUMENTSUFFIX,LDT_ACCOUNTCODE,LDT_ACCOUNTSUFFIX,";
                lcSql += "LDI_REFERENCE,LDT_PRODUCTCODE,LDT_TRANSACTIONDATE,LDT_CREDITQUANTITY,LDT_DEBITQUANTITY,GAM_OLDSMARTCODE,cpm_sba_no,";
                lcSql += " 'NA','NA',gen_custtype.cpm_sba_no ,";
                lcSql += "exm.EXM_COUNTRYCODE,l3.LDM_PRODUCTCODE,sam.PAM_Participant_CODE";

                loCommand.CommandText = lcSql;
                loCommand.Connection = loLdcommon.gcConn;
                // The adapter is stored on loLdcommon, so it replaces any adapter kept there by an
                // earlier call.
                loLdcommon.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(loCommand);
                // Fill returns the number of rows added; the row check below reads the table
                // directly.
                int loDataadapter = loLdcommon.moDataadapter.Fill(loData);
                // An empty result is treated as a failure: no file is written and null is
                // returned.
                if (loData.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "No data Found ";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    return null;
                }


                string lcFilePath = string.Empty;

                // The directory is created from the raw argument before a blank path falls back to
                // the system temp folder.
                bool blChk = loLdcommon.Createdirectory(tcFilepath);

                if ((tcFilepath.Trim() == ""))
                {
                    lcFilePath = System.IO.Path.GetTempPath();
                }
                else
                {
                    lcFilePath = tcFilepath.Trim();
                }

                string lcFileName = string.Empty;
                // A random file name makes a clash with an existing file unlikely; the folder and
                // name are joined with a backslash.
                lcFileName = lcFilePath + @"\" + System.IO.Path.GetRandomFileName() + ".txt";

                try
                {
                    if (System.IO.File.Exists(@lcFileName))
                    {
                        System.IO.File.Delete(@lcFileName);
                    }
                }
                catch (Exception)
                {
                    // A failed delete only sets a warning and writing goes ahead; the constructor
                    // below then overwrites the file.
                    loLdcommon.gcWarningmessage = "Unable to delete file " + lcFileName + ".";

                }


                string lcMainexchange = loLdcommon.getStockexchangecode(tcExchangeOperation);
                loFide = new StreamWriter(lcFileName);
                // "IN" selects the slash-separated layout, and any other operation code selects
                // the padded comma layout.
                if (tcExchangeOperation.Trim() == "IN")
                {
                    for (int i = 0; i <= loData.Rows.Count - 1; i++)
                    {

                        // Each row gives one line with the quantity written twice. For example,
                        // 150 and DP id X give "B117/150/150/X/B117 = Pending IN (PLEDGEE)/"
                        // followed by the trimmed GAM_ISIN and a final slash.
                        loFide.WriteLine("B117/" + Convert.ToDouble(loData.Rows[i]["CLOSINGQTY"]) + "/" + Convert.ToDouble(loData.Rows[i]["CLOSINGQTY"]) + "/" + Convert.ToString(loData.Rows[i]["DPM_DPID"]).Trim() + "/B117 = Pending IN (PLEDGEE)/" + Convert.ToString(loData.Rows[i]["GAM_ISIN"]).Trim() + "/");
                    }
                }
                else
                {
                    for (int i = 0; i <= loData.Rows.Count - 1; i++)
                    {
                        // Fixed-width fields: the 1-based row number padded to 13 characters, the
                        // DP id, zero fields at set widths, "IN" padded to 8, and the quantity
                        // padded to 9. A quantity of 150.0 prints as "150". When tnOdinfile is 1,
                        // every line gets one extra trailing comma.
                        loFide.WriteLine((i+1).ToString().PadRight(13, ' ') + "" + Convert.ToString(loData.Rows[i]["DPM_DPID"])+ "," +"" +("0".PadRight(11, ' ')) + "," +("0".PadRight(2, ' ')) + "," +("0".PadRight(9, ' ')) + "," +("IN".PadRight(8, ' ')) + "," +("0".PadRight(8, ' ')) + "," +(Convert.ToString(Convert.ToDouble(loData.Rows[i]["CLOSINGQTY"])).PadRight(9, ' ')) + "," +("0".PadRight(9, ' ')) + "," +("0".PadRight(12, ' ')) + "" +("" + Convert.ToString(loData.Rows[i]["GAM_ISIN"]).Trim() + "," +("0".PadRight(25, ' ')) + "," +("0".PadRight(16, ' ')) + "," + "0".PadRight(10, ' ')) + "," + "0".PadRight(2, ' ') + "" + (tnOdinfile == 1 ? "," : ""));
                    }
                }
                if (loFide != null)
                {
                    // Closing flushes buffered text to disk before the path is handed back.
                    loFide.Close();
                }
                tcOutputfile = lcFileName;

                // The connection is closed even on success, so a caller that reuses
                // loLdcommon.gcConn must reopen it.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                    loLdcommon.gcConn.Close();
                return loData;

            }
            catch (Exception oException)
            {

                int lnLine = 0;
                if (Regex.IsMatch(oException.StackTrace, " line ([0-9]+)"))
                {
                    if (Conversion.Val(Regex.Match(oException.StackTrace, " line ([0-9]+)").Index) > 0)
                    {
                        lnLine = Convert.ToInt32(Regex.Match(oException.StackTrace, " line ([0-9]+)").Groups[1].Value);
                    }
                }

                // The message combines the exception text with this method's name and the parsed
                // line.
                loLdcommon.gcErrormessage = "Error Occurred.." + oException.Message + System.Environment.NewLine + "Source " + MethodBase.GetCurrentMethod().Name + " at Line " + lnLine;

                if (loLdcommon.gcConn.State == ConnectionState.Open)
                    loLdcommon.gcConn.Close();
                // Closing here releases the file if the failure happened while writing; the
                // partial file stays on disk and tcOutputfile is not set.
                if (loFide != null)
                {
                    loFide.Close();
                }
                // The log entry gets the method name, stack trace, message, firm number, user id
                // joined to the login IP, and lcSql as built so far, which is empty if the failure
                // came before the query was composed.
                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, oException.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, lcSql);

                return null;

            }
        }
    }
}
