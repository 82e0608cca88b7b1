/*
 * Reports delivery turnover with commission, fee, tax and NAV columns for one firm over an
 * inclusive trade-date range. It refuses to run unless the shared connection on loLdcommon is
 * already open and the process is not 32-bit on a 64-bit OS. Optional branch and dealer filters
 * are built from settings shared on loLdcommon. Three SELECTs joined by UNION ALL are then filled
 * into a DataTable. Every string value spliced into the SQL passes through SqlLiteral. On any
 * failure the method returns null, leaving a code-prefixed message in gcErrormessage, and in those
 * paths it also closes the shared connection.
 */
using System;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;
using System.Text.RegularExpressions;

namespace brokerage
{
    public partial class brokqry
    {
        /// <summary>
        /// Returns the filled table, or null with gcErrormessage set. Start and end are both
        /// inclusive, and only their date parts reach the SQL.
        /// </summary>
        public DataTable getCommdelturnover(DateTime tdStartdate, DateTime tdEnddate, ldclasslibrary loLdcommon, int tnAngleselection)
        {

            string cSqlcmd = string.Empty;
            DataTable loDtab = new DataTable();

            string lcBranchid = "";
            string lcDealerSubbq = string.Empty;


            int lnSubho;
            int nLen;

            try
            {
                // The connection is never opened here, so the caller must open it first. Because
                // later failure paths close it, the caller must also reopen it after any null
                // result.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "4-Failed to open connection to database. Data service is unavailable at the moment. Retry later.";
                    return null;
                }

                // Only a 32-bit process on a 64-bit OS is rejected; the connection is closed
                // before returning, unlike the not-open case above.
                if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
                {
                    loLdcommon.gcErrormessage = "205-64bit Database client detected. TradeLog only support 32bit machine. Install TradeLog on 32bit machine.";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // Both filters start empty, so a user whose gcBranchid does not start with "B", or
                // is exactly "BB", gets no branch or dealer restriction at all. An empty
                // gcBranchid makes Substring throw, which lands in the catch and returns null.
                lcBranchid = "";
                lcDealerSubbq = string.Empty;


                if (loLdcommon.gcBranchid.Substring(0, 1) == "B" && loLdcommon.gcBranchid != "BB")
                {
                    // gnSubho == 1 means a list of branches from gaSubbranchho; otherwise only the
                    // single gcBranchcode is matched.
                    if (loLdcommon.gnSubho == 1)
                    {
                        lnSubho = 1;
                        lcBranchid = " and ( ";
                        lnSubho = 0;
                        // Builds a quoted list that later gets "a.BRANCHID in (" spliced in. For
                        // {"B01","B02",""} it yields " and (  'B01',  'B02', '') )": a blank next
                        // entry closes the list with an extra '' and stops, and reaching the last
                        // entry closes it with " ) )".
                        for (lnSubho = 0; lnSubho <= loLdcommon.gaSubbranchho.Length - 1; lnSubho++)
                        {
                            lcBranchid = lcBranchid + " '" + SqlLiteral(loLdcommon.gaSubbranchho[lnSubho]) + "'";

                            if (lnSubho + 1 <= loLdcommon.gaSubbranchho.Length - 1)
                            {
                                if (loLdcommon.gaSubbranchho[lnSubho + 1].Trim() != string.Empty)
                                {
                                    lcBranchid = lcBranchid + ", ";
                                }
                                else
                                {
                                    lcBranchid = lcBranchid + ", '') )";
                                    break;
                                }
                            }
                            else
                            {
                                lcBranchid = lcBranchid + " ) )";
                            }

                        }

                        // The dealer-side clause is built only when at least one of these eight
                        // flags is 1. It is used only by the third SELECT.
                        if (loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 || loLdcommon.gnDealerfilter == 1
                                                    || loLdcommon.gnTeamleaderfilter == 1 || loLdcommon.gnIntroducerfilter == 1
                                                    || loLdcommon.gnRelationshipfilter == 1
                                                    || loLdcommon.gnCurDealerfilter == 1 || loLdcommon.gnCrossdealerfilter == 1)
                        {
                            lnSubho = 0;
                            lcDealerSubbq = lcDealerSubbq + " and ( ";
                            lnSubho = 0;
                            for (lnSubho = 0; lnSubho <= loLdcommon.gaSubbranchcode.Length - 1; lnSubho++)
                            {
                                // The first matching flag in this order wins. gnRelationshipfilter
                                // has no branch of its own, so it falls to the else case, which
                                // matches the first four characters of familycode.
                                if (loLdcommon.gnFamilyfilter == 1)
                                {
                                    lcDealerSubbq = lcDealerSubbq + " substr(a.familycode,1,4) = '" + SqlLiteral(loLdcommon.gaSubbranchcode[lnSubho]) + "'";
                                }
                                else if (loLdcommon.gnSubFamilyfilter == 1)
                                {
                                    lcDealerSubbq = lcDealerSubbq + " a.subfamilycode = '" + SqlLiteral(loLdcommon.gaSubbranchcode[lnSubho]) + "'";
                                }
                                else if (loLdcommon.gnDealerfilter == 1)
                                {
                                    lcDealerSubbq = lcDealerSubbq + " a.dealercode = '" + SqlLiteral(loLdcommon.gaSubbranchcode[lnSubho]) + "'";
                                }
                                else if (loLdcommon.gnCurDealerfilter == 1)
                                {
                                    lcDealerSubbq = lcDealerSubbq + " a.curdealercode = '" + SqlLiteral(loLdcommon.gaSubbranchcode[lnSubho]) + "'";
                                }
                                else if (loLdcommon.gnCrossdealerfilter == 1)
                                {
                                    // This term holds its own "or"; it stays correct only because
                                    // the whole list sits inside the outer parentheses opened
                                    // above.
                                    lcDealerSubbq = lcDealerSubbq + " a.dealercode = '" + SqlLiteral(loLdcommon.gaSubbranchcode[lnSubho]) +
                                                "' or substr(a.cltcode,1,4) = '" + SqlLiteral(loLdcommon.gaSubbranchcode[lnSubho]) + "'";
                                }
                                else if (loLdcommon.gnTeamleaderfilter == 1)
                                {
                                    lcDealerSubbq = lcDealerSubbq + " a.teamleadercode = '" + SqlLiteral(loLdcommon.gaSubbranchcode[lnSubho]) + "'";
                                }
                                else if (loLdcommon.gnIntroducerfilter == 1)
                                {
                                    lcDealerSubbq = lcDealerSubbq + " draberen_pkg_commlrpt.fgetIntroduceur(a.firmnumber,a.cltcode) = '" + SqlLiteral(loLdcommon.gaSubbranchcode[lnSubho]) + "'";
                                }
                                else
                                {
                                    lcDealerSubbq = lcDealerSubbq + " substr(a.familycode, 1, 4) = '" + SqlLiteral(loLdcommon.gaSubbranchcode[lnSubho]) + "'";
                                }

                                // Same termination as the branch list, but terms are joined with "
                                // or " and closed with a single " )". For dealer codes {"D1","D2"}
                                // the result is " and (  a.dealercode = 'D1' or  a.dealercode =
                                // 'D2' )".
                                if (lnSubho + 1 <= loLdcommon.gaSubbranchcode.Length - 1)
                                {
                                    if (loLdcommon.gaSubbranchcode[lnSubho + 1].Trim() != string.Empty)
                                    {
                                        lcDealerSubbq = lcDealerSubbq + " or ";
                                    }
                                    else
                                    {
                                        lcDealerSubbq = lcDealerSubbq + " )";
                                        break;
                                    }
                                }
                                else
                                {
                                    lcDealerSubbq = lcDealerSubbq + " )";
                                }

                            }
                        }
                    }
                    else
                    {
                        // This text contains no " and ( ", so the Replace calls below leave it
                        // unchanged.
                        lcBranchid = " and a.BRANCHID = '" + SqlLiteral(loLdcommon.gcBranchcode) + "'";
                    }

                }

                // All three SELECTs must list the same number of columns in the same order,
                // because UNION ALL matches them by position. In the first two, CLTCODE is the
                // account segment from a3 and the raw client code is returned as CLTCODE2.
                cSqlcmd = " select  a3.acctsegment as CLTCODE, a.DEALERCODE,a.publictrade, a.FAMILYCODE,";
                cSqlcmd += " nvl(a.CURDEALERCODE,a.DEALERCODE) as CURDEALERCODE ,a.SUBFAMILYCODE, a.BRANCHID, a.FIRMNUMBER, a.BOARD, a.MKTCODE,";
                cSqlcmd += " z.ACTTYPE,a.MODE_COMM,a.FUNCLEV,a.AUTHOPTION as RMK,a.AUTHOPTION,a.cltcode CLTCODE2,a.CURCLTCODE,a.CONTRACTDATE,";
                cSqlcmd += " a.TRADEDATE, a.TDATE, a.ENTRYTYPE, a.DOCNO,a.affirmation_no, a.REFNO, a.EXREFNO, a.ENTRYNO, a.TRCODE, a.STKCODE,";
                cSqlcmd += " a.TRXQTY AS TRXQTY, a.TRXPRICE, a.TRXAMT, a.TRXAMT-a.NETAMT AS NetDiscount,nvl(a.rebateamt,0) as Rebate, a.NETAMT,";
                cSqlcmd += " a.COMMGRP, a.COMMPERIOD, a.COMMRATE,a.SALTAX, a.COUNTERFEES, a.COUNTERCOMMRATE,";
                cSqlcmd += " a.CSCS_RATE, a.CSCS, a.ADMIN_RATE, a.ADMIN_FEES, a.SC_RATE, a.SC, a.COMMAMT,";
                cSqlcmd += " '' as DESCR,'' as INTERBROKER,a.remark,a.CLTPURFEES, a.CLTSALEFEES,";
                cSqlcmd += " a.nav,a.NAVCODE,trxqty*ROUND (nav,10) as NAVAMT, tawdata.itaw, a.dststax as vatrate";
                // tawdata is an ANSI left join, while ACCTTYPE is outer-joined through Oracle's
                // (+) in the WHERE clause, so rows with no account type are kept with a null
                // ACTTYPE.
                cSqlcmd += " from DRABEREN_DELTURNOVER_V1 a left join tawdata on (dststax=tawdata.taw)";
                cSqlcmd += " , ACCTMASTERFORCAST a3, ACCTTYPE z";
                cSqlcmd = cSqlcmd + " where a.FIRMNumber = '" + SqlLiteral(loLdcommon.gcFirmnumber) + "'";
                // The Replace turns the " and ( " prefix into " and (a.BRANCHID in (", which gives
                // the parenthesis count that the list's closing " ) )" expects.
                cSqlcmd = cSqlcmd + " and a3.FIRMNUMBER = a.FIRMNUMBER and a3.acctno = a.CLTCODE and z.ACCTTYPE(+) = a3.CLTCODEACCTTYPE " + lcBranchid.Replace(" and ( ", " and (a.BRANCHID in (");
                cSqlcmd += " and a.TRADEDATE is not null ";
                // Dates are sent as dd/MM/yyyy text and parsed back with the matching to_date
                // mask, so any time of day in tdStartdate or tdEnddate is dropped.
                cSqlcmd = cSqlcmd + " and TRADEDATE >= to_date('" + tdStartdate.ToString("dd/MM/yyyy") + "','dd/mm/yyyy') ";
                cSqlcmd = cSqlcmd + " and TRADEDATE <= to_date('" + tdEnddate.ToString("dd/MM/yyyy") + "','dd/mm/yyyy') ";
                // The second SELECT repeats the first one's column list against the other delivery
                // view, with the same branch filter and date range.
                cSqlcmd += " UNION ALL select  a3.acctsegment as CLTCODE, a.DEALERCODE,a.publictrade,";
                cSqlcmd += " a.FAMILYCODE, nvl(a.CURDEALERCODE,a.DEALERCODE) as CURDEALERCODE ,a.SUBFAMILYCODE,";
                cSqlcmd += " a.BRANCHID, a.FIRMNUMBER, a.BOARD, a.MKTCODE, z.ACTTYPE,";
                cSqlcmd += " a.MODE_COMM,a.FUNCLEV,a.AUTHOPTION as RMK,a.AUTHOPTION,";
                cSqlcmd += " a.cltcode CLTCODE2,a.CURCLTCODE,a.CONTRACTDATE,";
                cSqlcmd += " a.TRADEDATE, a.TDATE, a.ENTRYTYPE, a.DOCNO,a.affirmation_no,";
                cSqlcmd += " a.REFNO, a.EXREFNO, a.ENTRYNO, a.TRCODE, a.STKCODE,";
                cSqlcmd += " a.TRXQTY AS TRXQTY, a.TRXPRICE, a.TRXAMT,";
                cSqlcmd += " a.TRXAMT-a.NETAMT AS NetDiscount,nvl(a.rebateamt,0) as Rebate, a.NETAMT,";
                cSqlcmd += " a.COMMGRP, a.COMMPERIOD, a.COMMRATE, a.SALTAX,";
                cSqlcmd += " a.COUNTERFEES, a.COUNTERCOMMRATE, a.CSCS_RATE, a.CSCS,";
                cSqlcmd += " a.ADMIN_RATE, a.ADMIN_FEES, a.SC_RATE, a.SC, a.COMMAMT,";
                cSqlcmd += " '' as DESCR, '' as INTERBROKER, a.remark, a.CLTPURFEES, a.CLTSALEFEES,";
                cSqlcmd += " a.nav,a.NAVCODE,trxqty*ROUND (nav,10) as NAVAMT, tawdata.itaw, a.dststax as vatrate";
                cSqlcmd += " from DRABEREN_DELTURNOVER_v a left join tawdata on (dststax=tawdata.taw)";
                cSqlcmd += " , acctmasterforcast a3, ACCTTYPE z";
                cSqlcmd = cSqlcmd + " where a.FIRMNUMBER = '" + SqlLiteral(loLdcommon.gcFirmnumber) + "'";
                cSqlcmd = cSqlcmd + " and a3.FIRMNUMBER = a.FIRMNUMBER and a3.acctno = a.CLTCODE and z.ACCTTYPE(+) = a3.CLTCODEACCTTYPE " + lcBranchid.Replace(" and ( ", " and ( a.BRANCHID in ( ");
                cSqlcmd += " and TRADEDATE is not null ";
                cSqlcmd = cSqlcmd + " and a.TRADEDATE >= to_date('" + tdStartdate.ToString("dd/MM/yyyy") + "','dd/mm/yyyy') ";
                cSqlcmd = cSqlcmd + " and a.TRADEDATE <= to_date('" + tdEnddate.ToString("dd/MM/yyyy") + "','dd/mm/yyyy') ";
                // The third SELECT reads closed turnover. Columns the table lacks are filled with
                // CHR(32) (one space) or 0, CURCLTCODE repeats CLTCODE, and CLTCODE is the raw
                // code rather than acctsegment.
                cSqlcmd += " UNION ALL select a.CLTCODE, a.DEALERCODE, CHR(32) AS publictrade,";
                cSqlcmd += " a.FAMILYCODE,nvl(a.CURDEALERCODE,a.DEALERCODE) as CURDEALERCODE,";
                cSqlcmd += " a.SUBFAMILYCODE,a.BRANCHID, a.FIRMNUMBER,";
                cSqlcmd += " a.BOARD, a.MKTCODE, z.ACTTYPE,";
                cSqlcmd += " CHR(32) AS MODE_COMM,CHR(32) AS FUNCLEV,";
                cSqlcmd += " CHR(32) AS RMK,CHR(32) AS AUTHOPTION,";
                cSqlcmd += " a.cltcode CLTCODE2,a.CLTCODE AS CURCLTCODE,";
                cSqlcmd += " a.CONTRACTDATE,a.TRADEDATE, a.TDATE,";
                cSqlcmd += " a.ENTRYTYPE, a.DOCNO,a.affirmation_no,";
                cSqlcmd += " a.REFNO, a.EXREFNO, a.ENTRYNO,";
                cSqlcmd += " a.TRCODE, a.STKCODE, a.TRXQTY,";
                cSqlcmd += " a.TRXPRICE, a.TRXAMT,";
                cSqlcmd += " 0 AS NetDiscount,0 as Rebate,";
                cSqlcmd += " a.NETAMT, a.COMMGRP, a.COMMPERIOD,";
                cSqlcmd += " a.COMMRATE, a.SALTAX, a.COUNTERFEES,";
                cSqlcmd += " a.COUNTERCOMMRATE, a.CSCS_RATE, a.CSCS,";
                cSqlcmd += " a.ADMIN_RATE, a.ADMIN_FEES, a.SC_RATE,";
                cSqlcmd += " a.SC, a.COMMAMT, '' as DESCR,";
                cSqlcmd += " '' as INTERBROKER,a.remark,";
                cSqlcmd += " a.CLTPURFEES, a.CLTSALEFEES,";
                cSqlcmd += " a.nav,n.NAVCODE,";
                cSqlcmd += " trxqty*ROUND (nav,10) as NAVAMT,";
                // The two rates come from separate tawdata joins keyed on acctno: h on trxcode and
                // j on dststax.
                cSqlcmd += " h.taw, j.taw as vatrate";
                cSqlcmd += " from DRABEREN_CLOSE_DELTURNOVER a";
                cSqlcmd += " left join tawdata h on (h.acctno = a.trxcode)";
                cSqlcmd += " left join tawdata j on (j.acctno = a.dststax)";
                // The stock master join strips every "-R" from the stock code before matching, so
                // "ABC-R" picks up the NAVCODE of "ABC".
                cSqlcmd += " left join DRABEREN_CDS_STOCKMASTER19980001 n on (a.firmnumber = n.firmnumber and replace(a.stkcode,'-R') = n.stkcode)";
                cSqlcmd += " , acctmasterforcast a3, ACCTTYPE z";
                cSqlcmd = cSqlcmd + " where a.firmnumber = '" + SqlLiteral(loLdcommon.gcFirmnumber) + "'";
                // When a dealer clause was built it replaces the branch clause here; otherwise the
                // branch list is used, prefixed the same way as above.
                cSqlcmd = cSqlcmd + " and a3.FIRMNUMBER = a.FIRMNUMBER and a3.acctno = a.CLTCODE and z.ACCTTYPE(+) = a3.CLTCODEACCTTYPE" + (lcDealerSubbq != string.Empty ? lcDealerSubbq : " " + lcBranchid.Replace(" and ( ", " and (a.BRANCHID in (")) + " ";
                // Keeps only stock codes listed in the firm's stock master. This test uses the
                // unstripped code, unlike the NAV join.
                cSqlcmd += " and a.stkcode in (select m.stkcode from DRABEREN_CDS_STOCKMASTER19980001 m";
                cSqlcmd = cSqlcmd + " where m.firmnumber = '" + SqlLiteral(loLdcommon.gcFirmnumber) + "'";
                cSqlcmd += " )";
                cSqlcmd += " and a.ENTRYTYPE is not null";
                cSqlcmd += " and a.STKCODE is not null";
                cSqlcmd = cSqlcmd + " and a.TRADEDATE >= to_date('" + tdStartdate.ToString("dd/MM/yyyy") + "','dd/mm/yyyy') ";
                cSqlcmd = cSqlcmd + " and a.TRADEDATE <= to_date('" + tdEnddate.ToString("dd/MM/yyyy") + "','dd/mm/yyyy') ";
                cSqlcmd += " and a3.acctno is not null";
                // This ORDER BY sorts the combined UNION ALL result, not only the last SELECT.
                cSqlcmd += " order by";
                cSqlcmd += " TRADEDATE";

                // The adapter is stored on loLdcommon, replacing any earlier one, and Fill uses
                // the connection that was checked as open at the start.
                loLdcommon.moDataadapter = new OracleDataAdapter(cSqlcmd, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(loDtab);

                return loDtab;
            }
            catch (Exception e)
            {
                // nLen stays 0 when the stack trace carries no "line N" text, for example when no
                // debug symbols are deployed.
                nLen = 0;

                if (Regex.IsMatch(e.StackTrace, "line [0-9][0-9]*"))
                {
                    if (Regex.Match(e.StackTrace, "line [0-9][0-9]*").Index > 0)
                    {
                        nLen = Convert.ToInt32(Regex.Match(e.StackTrace, "line [0-9][0-9]*").Value.Substring(5));
                    }
                }



                // The number before the hyphen is a result code, like the "4-" and "205-" above.
                loLdcommon.gcErrormessage = "1-" + e.Message + Environment.NewLine + "Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name + "(), Line Exec/Error:" + nLen;

                // The full SQL text is logged with the error, so the exact statement that failed
                // can be rerun.
                loLdcommon.WriteToErrorLog("getCommdelturnover", e.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, " ", cSqlcmd);
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return null;
            }
        }

        /// <summary>
        /// Doubles each apostrophe so the value stays inside its surrounding quotes; "AB'C" becomes
        /// "AB''C". A null is returned as null, and concatenating it adds nothing, so the SQL ends
        /// up comparing against ''.
        /// </summary>
        private static string SqlLiteral(string tcValue)
        {
            return tcValue == null ? tcValue : tcValue.Replace("'", "''");
        }
    }
}
