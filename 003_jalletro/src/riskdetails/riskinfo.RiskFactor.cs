/*
 * Builds one Oracle query text for risk figures from the caller's filters and the login's branch
 * and firm settings, runs it on the open connection held by the ldclasslibrary object, and returns
 * the rows as a DataTable. It first needs an open connection and a 64-bit process when the OS is
 * 64-bit. It then turns the haircut into a multiplier, builds quoted branch lists for head-office
 * logins, reads setup parameters and the server clock to decide whether a Payment Terms subquery
 * is included, and checks the firm filter and wraps it in IN clauses for each table alias. The
 * fragments are joined in a fixed order and filled through the shared moDataadapter. Results are
 * reported through gcErrormessage: the row count on success, or error text with a null return on
 * failure.
 */
using System;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using System.Text.RegularExpressions;
using System.Globalization;
using Ldcommon;

namespace riskdetails
{
    public partial class riskinfo
    {

        /// <summary>
        /// Returns null on every failure path, with the reason left in loLdcommon.gcErrormessage.
        /// The caller must open loLdcommon.gcConn first, because this method only checks and closes
        /// it.
        /// </summary>
        public DataTable Riskfactor(string tcBackend, int tnDatasessionid, string tcDbfalias, double tnHaircut, DateTime tdStartdate, double tnlosspercentage, double tnProfitpercentage, int  tnAngleselection, DateTime tdCashpayindate, DateTime tdFopayindate, string tcMainstring, string tcSubstring,int tnClearbalance, string tcFirmFilter, int tnProductgroup,ldclasslibrary loLdcommon,int tnLoginfirm,int tnSortorder,DateTime tdSpandate,int tnTransfermodeclearance)
        {
            // Declared outside the try block so the catch can pass the partly or fully built SQL
            // text to the error log.
            string lcSqlstatement=string.Empty;
            DataTable pdtable = new DataTable();
            string lcSegment, lcSegmentORExch, lcSegmentORProdtype, lcPrdtype, lcFirmFilterFD, lcFirmFilterMarg, lcPrdgrpString, lcBranchFilterMargFD, lcPaysheetTable, lcFirmFilterFDLogin, lcParamOR, lcFirmFilterMarg2, lcFirmFilterSub1, lcFirmFilterSub2, lcFirmFilterSub3, lcFirmFilterSub4, lcFirmFilterSub5;
            string lcBranchFilter, lcBranchFilterMarg, lcClntSettings, lcBranchFilterLps, lcBranchFilterFD, lcZeroclient;
            int lnI;
            string lcSpanqry, lcRespspan, lcExtraCondition, lcTypeone, lcTypetwo;

            try
            {
                // The connection is never opened here. A closed or broken connection ends the call
                // at once, with no attempt to close it.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Connection Time out. Please Check network and try again.";
                    return null;
                }

                // Only a 32-bit process on a 64-bit OS is stopped. On a 32-bit OS the check is
                // skipped and work goes on.
                if (Environment.Is64BitOperatingSystem)
                {
                    if (!Environment.Is64BitProcess)
                    {
                        loLdcommon.gcErrormessage = "64 bit Microsoft.ACE.OLEDB is required . Please contact support";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }

                        return null;
                    }
                }


                double lnHaircutfactor=0;
                lcSegment = "";
                lcSegmentORExch = "";
                lcSegmentORProdtype = "";
                lcPrdtype = "";
                lcFirmFilterFD = "";
                lcFirmFilterMarg = "";
                lcPrdgrpString = "";
                lcBranchFilterMargFD = "";
                lcPaysheetTable = "";
                lcFirmFilterFDLogin = "";
                lcParamOR = "";
                lcFirmFilterMarg2 = "";
                lcFirmFilterSub1 = "";
                lcFirmFilterSub2 = "";
                lcFirmFilterSub3 = "";
                lcFirmFilterSub4 = "";
                lcFirmFilterSub5 = "";
                // The haircut is a percentage taken off, turned into a multiplier. For example, 20
                // gives (100 - 20) / 100 = 0.8. A zero haircut gives 1, the same value the formula
                // would produce.
                if (tnHaircut != 0)
                {
                    lnHaircutfactor = (100 - tnHaircut) / 100;
                }
                else
                {
                    lnHaircutfactor = 1;
                }
                lcBranchFilter = "";
                lcBranchFilterMarg = "";
                lcClntSettings = "";
                lcBranchFilterLps = "";
                lcBranchFilterFD = "";
                lcZeroclient = "";

                // Only branch ids starting with "H", other than "HDM", fill the branch and client
                // lists. For any other login they stay empty, so those fragments add nothing to
                // the query later. An empty gcBranchid makes Substring throw, and the catch turns
                // that into a null result.
                if (loLdcommon.gcBranchid.Substring(0, 1) == "H")
                {
                    if (loLdcommon.gcBranchid != "HDM")
                    {
                        // gnSubho set to 1 means lists are built from the gaSubbranchho array.
                        // Otherwise each list holds only the login's own gcBranchcode.
                        if (loLdcommon.gnSubho == 1)
                        {

                            lnI = 1;
                            // All five lists start with the same "(1,0" prefix and get the same
                            // codes, so they hold identical text when this block ends.
                            lcZeroclient = "(1,0";
                            lcBranchFilterMarg = "(1,0";
                            lcBranchFilter = "(1,0";
                            lcBranchFilterFD = "(1,0";
                            lcBranchFilterLps = "(1,0";
                            for (lnI = 0; lnI <= loLdcommon.gaSubbranchho.Length - 1; lnI++)
                            {
                                lcZeroclient = lcZeroclient + ",'" + loLdcommon.gaSubbranchho[lnI] + "'";
                                lcBranchFilterMarg = lcBranchFilterMarg + ",'" + loLdcommon.gaSubbranchho[lnI] + "'";
                                lcBranchFilter = lcBranchFilter + ",'" + loLdcommon.gaSubbranchho[lnI] + "'";
                                lcBranchFilterFD = lcBranchFilterFD + ",'" + loLdcommon.gaSubbranchho[lnI] + "'";
                                lcBranchFilterLps = lcBranchFilterLps + ",'" + loLdcommon.gaSubbranchho[lnI] + "'";
                                // Looks ahead one entry. The list is closed with ")" and the loop
                                // stops at the first blank entry after the current one. For
                                // example, ["A","B",""] gives "(1,0,'A','B')": 'A' is added and
                                // "B" ahead is non-blank, then 'B' is added and the blank ahead
                                // closes the list.
                                if (lnI + 1 <= loLdcommon.gaSubbranchho.Length - 1)
                                {
                                    if (loLdcommon.gaSubbranchho[lnI + 1].Trim() != "")
                                    {
                                        lcZeroclient = lcZeroclient + "";
                                        lcBranchFilterMarg = lcBranchFilterMarg + "";
                                        lcBranchFilter = lcBranchFilter + "";
                                        lcBranchFilterFD = lcBranchFilterFD + "";
                                        lcBranchFilterLps = lcBranchFilterLps + "";
                                    }
                                    else
                                    {
                                        lcZeroclient = lcZeroclient + ")";
                                        lcBranchFilterMarg = lcBranchFilterMarg + ")";
                                        lcBranchFilter = lcBranchFilter + ")";
                                        lcBranchFilterFD = lcBranchFilterFD + ")";
                                        lcBranchFilterLps = lcBranchFilterLps + ")";
                                        break;
                                    }
                                }
                            }


                            // Any one of seven client filter flags set to 1 makes lcClntSettings a
                            // quoted list of gaSubbranchcode entries, using the same "(1,0" start
                            // and blank-entry closing rule as the branch lists.
                            if (loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 || loLdcommon.gnDealerfilter == 1 || loLdcommon.gnTeamleaderfilter == 1 || loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1 || loLdcommon.gnCurDealerfilter == 1)
                            {
                                lnI = 0;

                                lcClntSettings = lcClntSettings + "(1,0";
                                lnI = 0;
                                for (lnI = 0; lnI <= loLdcommon.gaSubbranchcode.Length - 1; lnI++)
                                {
                                    // Every arm of this chain appends the same quoted code, so
                                    // which flag is set does not change the resulting text.
                                    if (loLdcommon.gnFamilyfilter == 1)
                                    {
                                        lcClntSettings = lcClntSettings + ",'" + loLdcommon.gaSubbranchcode[lnI] + "'";
                                    }
                                    else if (loLdcommon.gnSubFamilyfilter == 1)
                                    {
                                        lcClntSettings = lcClntSettings + ",'" + loLdcommon.gaSubbranchcode[lnI] + "'";
                                    }
                                    else if (loLdcommon.gnDealerfilter == 1)
                                    {
                                        lcClntSettings = lcClntSettings + ",'" + loLdcommon.gaSubbranchcode[lnI] + "'";
                                    }
                                    else if (loLdcommon.gnCurDealerfilter == 1)
                                    {
                                        lcClntSettings = lcClntSettings + ",'" + loLdcommon.gaSubbranchcode[lnI] + "'";
                                    }
                                    else if (loLdcommon.gnTeamleaderfilter == 1)
                                    {
                                        lcClntSettings = lcClntSettings + ",'" + loLdcommon.gaSubbranchcode[lnI] + "'";
                                    }
                                    else if (loLdcommon.gnIntroducerfilter == 1)
                                    {
                                        lcClntSettings = lcClntSettings + ",'" + loLdcommon.gaSubbranchcode[lnI] + "'";
                                    }
                                    else
                                    {
                                        lcClntSettings = lcClntSettings + ",'" + loLdcommon.gaSubbranchcode[lnI] + "'";
                                    }
                                    // Same lookahead as the branch lists. The list ends at the
                                    // first blank entry that follows a non-blank one.
                                    if (lnI + 1 <= loLdcommon.gaSubbranchcode.Length - 1)
                                    {
                                        if (loLdcommon.gaSubbranchcode[lnI + 1].Trim() != "")
                                        {
                                            lcClntSettings = lcClntSettings + "";
                                        }
                                        else
                                        {
                                            lcClntSettings = lcClntSettings + ")";
                                            break;
                                        }
                                    }
                                }
                            }


                        }
                        else
                        {
                            // With no sub-branches, the zero-client list keeps the 1 and 0 values
                            // ahead of the branch code. The other four lists start directly with
                            // the quoted code.
                            lcZeroclient = "(1,0,'" + loLdcommon.gcBranchcode + "'";
                            lcBranchFilterMarg = "('" + loLdcommon.gcBranchcode + "'";
                            lcBranchFilter = "('" + loLdcommon.gcBranchcode + "'";
                            lcBranchFilterFD = "('" + loLdcommon.gcBranchcode + "'";
                            lcBranchFilterLps = "('" + loLdcommon.gcBranchcode + "'";
                        }
                    }
                }

                bool lbEBO;
                // Loads the setup rows for this session. The result is judged only by whether
                // gcErrormessage then begins with "OK", so the call is expected to set that prefix
                // on success.
                DataTable ldtsetup = loLdcommon.getsetupparameters(tnDatasessionid, 5);
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                // Reads only the first setup row, which must exist. Only an exact uppercase "Y"
                // sets lbEBO. Any other value, including blank, leaves it false.
                lbEBO = Convert.ToString(ldtsetup.Rows[0]["CPARAVALUE"]) == "Y" ? true : false;

                string lcPaystring = string.Empty;
                DataTable ldtOracledatetable = new DataTable();
                // The time comes from the database server, so both the window check below and the
                // to_date literal in the subquery use the server clock rather than this machine's
                // clock.
                lcSqlstatement = "select to_char(sysdate,'dd/mm/yy hh24:mi:ss') RESULT from dual ";
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstatement, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(ldtOracledatetable);
                // The Payment Terms subquery is added only when CPARAVALUE and TPARAVALUE are both
                // non-blank and the server time falls within the 12 hours starting at TPARAVALUE.
                // For example, with TPARAVALUE 10:00, a server time of 21:59 includes it, while
                // 22:01 or 09:59 leaves lcPaystring empty. TPARAVALUE is parsed with the current
                // culture's date format, and the server time in the day-first form it is read in.
                if (!string.IsNullOrEmpty(Convert.ToString(ldtsetup.Rows[0]["CPARAVALUE"]).Trim()))
                {
                    if (!string.IsNullOrEmpty(Convert.ToString(ldtsetup.Rows[0]["TPARAVALUE"]).Trim()))
                    {
                        if (Convert.ToDateTime(ldtsetup.Rows[0]["TPARAVALUE"]) <= DateTime.ParseExact(Convert.ToString(ldtOracledatetable.Rows[0]["RESULT"]), "dd/MM/yy HH:mm:ss", CultureInfo.InvariantCulture))
                        {
                            DateTime ldTpravalue = Convert.ToDateTime(ldtsetup.Rows[0]["TPARAVALUE"]);
                            if (ldTpravalue.AddHours(12) >= DateTime.ParseExact(Convert.ToString(ldtOracledatetable.Rows[0]["RESULT"]), "dd/MM/yy HH:mm:ss", CultureInfo.InvariantCulture))
                            {
                                // The server time is re-rendered with a four-digit year to match
                                // the 'dd/mm/yyyy hh24:mi:ss' mask given to to_date in the
                                // subquery.
                                DateTime ldDateTime = DateTime.ParseExact(Convert.ToString(ldtOracledatetable.Rows[0]["RESULT"]), "dd/MM/yy HH:mm:ss", CultureInfo.InvariantCulture);
                                // The subquery returns cparavalue when the Payment Terms setup row
                                // for segment MAIN has a tstamp later than the server time, and
                                // csupervalue otherwise. It is appended to the query further down
                                // as lcPaystring.
                                lcPaystring = "select DECODE((case when tstamp > to_date('" + ldDateTime.ToString("dd/MM/yyyy HH:mm:ss") + "'," + "'dd/mm/yyyy hh24:mi:ss') then 'Y' else 'N' end),'Y',cparavalue,csupervalue) OUT " + "from clientmanager.setup where cparaname = 'Payment Terms' and SSEGMENTCODE = 'MAIN'";
                            }
                        }
                    }
                }

                // A blank or all-space firm filter leaves every firm fragment empty, so no firm
                // restriction is added.
                if (tcFirmFilter.Trim() != "")
                {
                    // Quotes are removed before the check, so "'12','15'" becomes "12,15" and
                    // passes. Letters or other separators, such as "12;15", fail the check.
                    if (!Regex.IsMatch(tcFirmFilter.Replace("'", ""), @"^\s*[0-9]+(\s*,\s*[0-9]+)*\s*$"))
                    {
                        // The exception is raised inside the try block, so the catch below logs
                        // it, closes the connection and returns null instead of letting it reach
                        // the caller.
                        throw new ArgumentException("Firm filter must be a comma separated list of firm numbers.", "tcFirmFilter");
                    }
                    // The same cleaned list is placed in an IN clause for each table alias the
                    // query uses. With "12,15" this fragment becomes " and ACLIENTS.SBRANCHCODE IN
                    // (12,15)".
                    lcSegment = lcSegment + " and ACLIENTS.SBRANCHCODE IN (" + tcFirmFilter.Replace("'", "") + ")";
                    lcSegmentORExch = lcSegmentORExch + " and AREXCHANGESEGMENT.SBRANCHCODE IN (" + tcFirmFilter.Replace("'", "") + ")";
                    lcSegmentORProdtype = lcSegmentORProdtype + " and AREXCHANGESEGMENT.SBRANCHCODE IN (" + tcFirmFilter.Replace("'", "") + ")";
                    lcParamOR = lcParamOR + " and ACLIENTS.SBRANCHCODE IN (" + tcFirmFilter.Replace("'", "") + ")";
                    lcFirmFilterFD = lcFirmFilterFD + " and X.SBRANCHCODE IN (" + tcFirmFilter.Replace("'", "") + ")";
                    lcPrdtype = lcPrdtype + " and ACLIENTS.SBRANCHCODE IN (" + tcFirmFilter.Replace("'", "") + ")";
                    lcFirmFilterMarg = lcFirmFilterMarg + " and MARG.SBRANCHCODE IN (" + tcFirmFilter.Replace("'", "") + ")";
                    lcPrdgrpString = lcPrdgrpString + " and ACLIENTS.SBRANCHCODE IN (" + tcFirmFilter.Replace("'", "") + ")";
                    lcBranchFilterMargFD = lcBranchFilterMargFD + " and ACLIENTS.SBRANCHCODE IN (" + tcFirmFilter.Replace("'", "") + ")";
                    // Unlike the alias fragments, this one and the five Sub fragments hold only
                    // the bare list with its closing parenthesis, for example "12,15)". The text
                    // before it supplies the opening.
                    lcPaysheetTable = lcPaysheetTable + tcFirmFilter.Replace("'", "") + ")";
                    // When tnLoginfirm is 1, the FD login fragment limits to the login's
                    // gcFirmnumber instead of the requested firm list.
                    if (tnLoginfirm == 1)
                    {
                        lcFirmFilterFDLogin = lcFirmFilterFDLogin + " and X.SBRANCHCODE  IN (" + loLdcommon.gcFirmnumber + ")";
                    }
                    else
                    {
                        lcFirmFilterFDLogin = lcFirmFilterFDLogin + " and X.SBRANCHCODE  IN (" + tcFirmFilter.Replace("'", "") + ")";
                    }
                    lcFirmFilterMarg2 = lcFirmFilterMarg2 + " and MARG.SBRANCHCODE IN (" + tcFirmFilter.Replace("'", "") + ")";
                    lcFirmFilterSub1 = lcFirmFilterSub1 + tcFirmFilter.Replace("'", "") + ")";
                    lcFirmFilterSub2 = lcFirmFilterSub2 + tcFirmFilter.Replace("'", "") + ")";
                    lcFirmFilterSub3 = lcFirmFilterSub3 + tcFirmFilter.Replace("'", "") + ")";
                    lcFirmFilterSub4 = lcFirmFilterSub4 + tcFirmFilter.Replace("'", "") + ")";
                    lcFirmFilterSub5 = lcFirmFilterSub5 + tcFirmFilter.Replace("'", "") + ")";
                }

                // These span and type fragments start empty and are not assigned again before they
                // are joined into the query.
                lcSpanqry = "";
                lcRespspan = "";
                lcExtraCondition = "";
                lcTypeone = "";
                lcTypetwo = "";

                lcSqlstatement = "";
                // The query is built only by joining fragments in this fixed order. Moving or
                // dropping a step shifts every later piece of the text.
                lcSqlstatement = lcSqlstatement + lcFirmFilterSub3;
                lcSqlstatement = lcSqlstatement + (!string.IsNullOrEmpty(lcSpanqry) ? lcSpanqry : "");
                lcSqlstatement = lcSqlstatement + lcBranchFilter + lcClntSettings;
                // Doubles are turned into text with the current culture's number format. For
                // example, 2.5 becomes "2.5" or "2,5" depending on the machine's culture.
                lcSqlstatement = lcSqlstatement + tnProfitpercentage;
                lcSqlstatement = lcSqlstatement + tnlosspercentage;
                // In these custom date formats, "/" becomes the current culture's date separator,
                // so the text follows the machine's culture settings.
                lcSqlstatement = lcSqlstatement + tdStartdate.ToString("dd/MM/yyyy") + tdStartdate.ToString("dd/MM/yyyy");
                lcSqlstatement = lcSqlstatement + tdStartdate.ToString("dd/MM/yyyy") + tdStartdate.ToString("dd/MM/yyyy");
                lcSqlstatement = lcSqlstatement + lcTypeone + lcTypetwo + lcTypetwo + lcTypeone + lcTypetwo + lcTypeone + lcTypeone + lcTypetwo;
                lcSqlstatement = lcSqlstatement + lcTypeone + lcTypetwo + lcTypetwo + lcTypeone + lcTypeone + lcTypetwo + lcTypetwo + lcTypeone;
                lcSqlstatement = lcSqlstatement + lcTypeone + lcTypetwo + lcTypetwo + lcTypeone + lcTypetwo + lcTypeone + lcTypeone + lcTypetwo;
                lcSqlstatement = lcSqlstatement + lcTypetwo + lcTypeone + lcTypeone + lcTypetwo + lcTypetwo + lcTypeone + lcTypeone + lcTypetwo;
                lcSqlstatement = lcSqlstatement + lcSegment;
                lcSqlstatement = lcSqlstatement + tdFopayindate.ToString("dd/MM/yyyy");
                lcSqlstatement = lcSqlstatement + lcBranchFilterLps;
                if (tnClearbalance == 0)
                {
                    lcSqlstatement += "";
                }
                else
                {
                    lcSqlstatement += "";
                }
                if (tnTransfermodeclearance == 1)
                {
                    lcSqlstatement += "";
                }
                else
                {
                    lcSqlstatement += "";
                }
                if (tnTransfermodeclearance == 1)
                {
                    lcSqlstatement += "";
                }
                // The product-type firm fragment and the FD branch list are both empty unless a
                // firm filter was given or a head-office login built the list.
                lcSqlstatement = lcSqlstatement + lcSegmentORProdtype + lcBranchFilterFD;
                // gnFinancialyear is added as plain text with no quotes.
                lcSqlstatement = lcSqlstatement + loLdcommon.gnFinancialyear;
                lcSqlstatement = lcSqlstatement + tdStartdate.ToString("dd/MM/yyyy") + lcPrdtype;
                lcSqlstatement = lcSqlstatement + lcFirmFilterFD;
                lcSqlstatement = lcSqlstatement + tdStartdate.ToString("dd/MM/yyyy");
                lcSqlstatement = lcSqlstatement + lcFirmFilterSub5;
                // lcPaystring is empty unless the setup values are present and the server time
                // falls within the 12-hour window checked above.
                lcSqlstatement = lcSqlstatement + lcSegmentORExch + lcPaystring;
                lcSqlstatement = lcSqlstatement + lcZeroclient;
                if (!lbEBO)
                {
                    lcSqlstatement += "";
                }
                if (tnLoginfirm == 0)
                {
                    lcSqlstatement += "";
                }
                else
                {
                    // When tnLoginfirm is not 0, the login's firm number is added followed by a
                    // single closing quote. The same pair is repeated at each tnLoginfirm check
                    // below.
                    lcSqlstatement = lcSqlstatement + loLdcommon.gcFirmnumber + "'";
                }
                lcSqlstatement = lcSqlstatement + lcExtraCondition;
                lcSqlstatement = lcSqlstatement + lcFirmFilterFD;
                lcSqlstatement = lcSqlstatement + tdStartdate.ToString("dd/MM/yyyy");
                lcSqlstatement = lcSqlstatement + lcFirmFilterSub5;
                lcSqlstatement = lcSqlstatement + lcFirmFilterMarg;
                lcSqlstatement = lcSqlstatement + lcBranchFilterMarg;
                if (tnLoginfirm == 0)
                {
                    lcSqlstatement += "";
                }
                else
                {
                    lcSqlstatement = lcSqlstatement + loLdcommon.gcFirmnumber + "'";
                }
                lcSqlstatement = lcSqlstatement + lcFirmFilterFD;
                lcSqlstatement = lcSqlstatement + tdStartdate.ToString("dd/MM/yyyy");
                lcSqlstatement = lcSqlstatement + lcFirmFilterSub5;
                lcSqlstatement = lcSqlstatement + tdStartdate.ToString("dd/MM/yyyy");
                if (tnLoginfirm == 0)
                {
                    lcSqlstatement += "";
                }
                else
                {
                    lcSqlstatement = lcSqlstatement + loLdcommon.gcFirmnumber + "'";
                }
                lcSqlstatement = lcSqlstatement + lcPrdgrpString;
                lcSqlstatement = lcSqlstatement + lcClntSettings + lcBranchFilter;
                lcSqlstatement = lcSqlstatement + lcFirmFilterFD;
                lcSqlstatement = lcSqlstatement + tdStartdate.ToString("dd/MM/yyyy");
                lcSqlstatement = lcSqlstatement + lcFirmFilterSub5;
                lcSqlstatement = lcSqlstatement + tdStartdate.ToString("dd/MM/yyyy");
                if (tnLoginfirm == 0)
                {
                    lcSqlstatement += "";
                }
                else
                {
                    lcSqlstatement = lcSqlstatement + loLdcommon.gcFirmnumber + "'";
                }
                lcSqlstatement = lcSqlstatement + lcBranchFilterMargFD;
                lcSqlstatement = lcSqlstatement + lcClntSettings + lcBranchFilter;
                lcSqlstatement = lcSqlstatement + tdStartdate.ToString("dd/MM/yyyy");
                lcSqlstatement = lcSqlstatement + lcFirmFilterSub5;
                lcSqlstatement = lcSqlstatement + lcPaysheetTable;
                if (tnLoginfirm == 0)
                {
                    lcSqlstatement += "";
                }
                else
                {
                    lcSqlstatement = lcSqlstatement + loLdcommon.gcFirmnumber + "'";
                }
                // With tnLoginfirm 0, the ACLIENTS firm-filter fragment is used here. Otherwise
                // the login firm number and a quote take its place, and the requested firm filter
                // is not applied at this point.
                if (tnLoginfirm == 0)
                {
                    lcSqlstatement = lcSqlstatement + lcParamOR;
                }
                else
                {
                    lcSqlstatement = lcSqlstatement + loLdcommon.gcFirmnumber + "'";
                }
                lcSqlstatement = lcSqlstatement + lcFirmFilterFDLogin;
                // tdSpandate is used only here. Every other date in the query comes from
                // tdStartdate, apart from the single tdFopayindate above.
                lcSqlstatement = lcSqlstatement + tdSpandate.ToString("dd/MM/yyyy") + lcFirmFilterMarg2;
                lcSqlstatement = lcSqlstatement + tdStartdate.ToString("dd/MM/yyyy");
                lcSqlstatement = lcSqlstatement + tdStartdate.ToString("dd/MM/yyyy");
                lcSqlstatement = lcSqlstatement + lcFirmFilterSub1;
                lcSqlstatement = lcSqlstatement + loLdcommon.gnFinancialyear;
                lcSqlstatement = lcSqlstatement + lcBranchFilterFD;
                lcSqlstatement = lcSqlstatement + tdStartdate.ToString("dd/MM/yyyy");
                lcSqlstatement = lcSqlstatement + tdStartdate.ToString("dd/MM/yyyy");
                lcSqlstatement = lcSqlstatement + lcFirmFilterSub1;
                lcSqlstatement = lcSqlstatement + loLdcommon.gnFinancialyear;
                lcSqlstatement = lcSqlstatement + lcBranchFilterFD;
                lcSqlstatement = lcSqlstatement + tdStartdate.ToString("dd/MM/yyyy");
                lcSqlstatement = lcSqlstatement + tdStartdate.ToString("dd/MM/yyyy") + lcFirmFilterSub2;
                lcSqlstatement = lcSqlstatement + tdStartdate.ToString("dd/MM/yyyy");
                lcSqlstatement = lcSqlstatement + lcFirmFilterSub5;
                lcSqlstatement = lcSqlstatement + lcFirmFilterSub2;
                lcSqlstatement = lcSqlstatement + tdStartdate.ToString("dd/MM/yyyy");
                lcSqlstatement = lcSqlstatement + tdStartdate.ToString("dd/MM/yyyy");
                // The haircut multiplier is added twice, each time in current-culture number text.
                // For example, a haircut of 20 adds "0.8" twice.
                lcSqlstatement = lcSqlstatement + lnHaircutfactor;
                lcSqlstatement = lcSqlstatement + lnHaircutfactor;
                lcSqlstatement = lcSqlstatement + lcRespspan;
                if (tnSortorder == 4)
                {
                    lcSqlstatement += "";
                }
                else if (tnSortorder == 5)
                {
                    lcSqlstatement += "";
                }
                else
                {
                    lcSqlstatement += "";
                }

                // Runs the built text through a new adapter on the shared connection. Any Oracle
                // error goes to the catch below.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstatement, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(pdtable);
                // On success, gcErrormessage holds only the row count, for example "42". It has no
                // "OK" prefix, and an empty result gives "0" with an empty, non-null table.
                loLdcommon.gcErrormessage = pdtable.Rows.Count.ToString();

                return pdtable;

            }
            catch (Exception lo_Exception)
            {
                string lcinnerException = string.Empty;
                // Extracts a location only when the stack trace mentions "UpdateRisk Line" past
                // its first character. The text kept starts six characters after the first "Line"
                // in the trace, which skips "Line" and the two characters after it.
                if(Regex.IsMatch(lo_Exception.StackTrace,"UpdateRisk Line"))
                {
                    if (Regex.Match(lo_Exception.StackTrace, "UpdateRisk Line").Index > 0)
                    {
                        lcinnerException = Convert.ToString(lo_Exception.StackTrace.Substring(lo_Exception.StackTrace.IndexOf("Line", 0) + 6));
                    }
                }
                // The stored message begins with "OK|" even here, followed by the exception
                // message and the current method name. The labels are joined with no separators
                // between them.
                loLdcommon.gcErrormessage= "OK|" + lo_Exception.Message + Environment.NewLine + "Error Description:" + System.Reflection.MethodBase.GetCurrentMethod().Name + "End Point Name:" + lcinnerException;
                // Logs the stack trace, the message, the login firm and the SQL text built up to
                // the point of failure.
                loLdcommon.WriteToErrorLog("GetContractDatabaseRiskfactorbypartycodespan---databaseriskdetails.cs", lo_Exception.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, "",lcSqlstatement);
                // The shared connection is closed on failure, so a caller must open it again
                // before calling any method that uses gcConn.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return null;

            }
        }
    }
}
