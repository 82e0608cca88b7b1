/*
 * Builds a per-client derivatives brokerage summary as a DataTable and prepares a message body for
 * each qualifying client row. The method first checks the shared connection and process bitness,
 * then loads the settlement master through loAldeRia and validates the request against it. Next it
 * builds branch and client-group IN lists from loLdcommon's arrays, reads the firm's account
 * description and FRMCONFIG row, and assembles one large Oracle query from several UNION ALL trade
 * blocks. After running that query it fills BODYCONTENT row by row. All state flows through
 * loLdcommon: the open gcConn, gcErrormessage (null return on failure, "OK" plus row count on
 * success) and moDataadapter, and every exit after the first check closes the connection.
 */
using System;
using System.Data;
using Ldcommon;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;
using System.Reflection;


namespace Derposprofitloss
{
    public partial class derivatives
    {
        /// <summary>
        /// The int flags are tested against 1 (or 0) only, so any other value acts as "off". The
        /// caller must open loLdcommon.gcConn before each call, because this method never opens it
        /// and closes it on every return after the first check. A null result always comes with a
        /// reason in loLdcommon.gcErrormessage.
        /// </summary>
        public DataTable derpossummary(int tnDatasessionid, string tcExchangecode, string tcBooktypecode, int tnVallan, DateTime tdTransactiondate, string tcDbfalias, int tnAngleselection, string tcBackend, int tnOnlyfofa, DateTime tdFinancedate, int tnExcludebillspan, bool tlFamily, int tnOnlyviolation, double tnViolationamount, string tcOrderdataby, int tnIgnoresubbroker, int tnClienttrades, int tnFoStocks, int tnMarginstock, Ldcommon.ldclasslibrary loLdcommon, string tcSettlementfilter, Ldcommon.ldclasslibrary loAldeRia, int tnIlliquidpickup, DateTime tdIlliquiddate, int tnAllSms, int tnCorppickup, int tnPickupltp, DateTime tdMarketdate)
        {
            DataTable loDatatable = new DataTable();
            DataTable loSettlementmaster = new DataTable();
            string lcSql = string.Empty;
            // The connection is taken as given; a closed connection is reported and left closed,
            // with nothing to clean up.
            if (loLdcommon.gcConn.State != ConnectionState.Open)
            {
                loLdcommon.gcErrormessage = "Database Connectivity Error";
                return null;
            }
            // The check applies only on a 64-bit OS, where a 32-bit process is refused; on a
            // 32-bit OS no bitness check is made.
            if (Environment.Is64BitOperatingSystem)
            {
                if (!Environment.Is64BitProcess)
                {
                    loLdcommon.gcErrormessage = "Both client and db should be either 32 bit or 64 bit";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
            }


            try
            {
                // These two names are spliced as text into the outer query that joins the
                // settlement master three times, so changing them changes every SM1, SM2 and SM3
                // source.
                string lcSetlmentmasterSchema = "ALDERIA";
                string lcSettlementmasterTable = "PFSETLMENTMASTER";
                // getSettlementmaster reports its outcome through the shared gcErrormessage rather
                // than its return value, so success is judged by an "OK" prefix. Its first row
                // must carry DFIRSTDAY and DLASTDAY for the date checks below. A message shorter
                // than two characters makes Substring throw, and the catch block handles that.
                loSettlementmaster = loAldeRia.getSettlementmaster(tnDatasessionid, 5, tcExchangecode, tcBooktypecode, tnVallan, DateTime.Now, loLdcommon);
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // When only violations are wanted, the threshold must be negative: -500 passes, 0
                // or 25 is refused. The same value later becomes the final "R.RAMNT <= threshold"
                // condition.
                if (tnOnlyviolation == 1 && tnViolationamount >= 0)
                {
                    loLdcommon.gcErrormessage = "Only Violation Of should be either Null or Negativevalue";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // Indexing Rows[0] throws if the settlement master came back empty, and the catch
                // block handles it. Together with the next check, this keeps the transaction date
                // inside the closed range from DFIRSTDAY to DLASTDAY.
                if (tdTransactiondate < Convert.ToDateTime(loSettlementmaster.Rows[0]["DFIRSTDAY"]))
                {
                    loLdcommon.gcErrormessage = "Transaction Date cannot be Earlier than First day for the settlement";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                if (tdTransactiondate > Convert.ToDateTime(loSettlementmaster.Rows[0]["DLASTDAY"]))
                {
                    loLdcommon.gcErrormessage = "Transaction date cannot be Later than Last day for the settlement";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // The settlement filter is appended verbatim after "TRIM(TRD.NPOSTNO)" and
                // "TRIM(XX.NPOSTNO)", so it must be a complete predicate tail such as an IN list
                // or a comparison. An empty filter would leave a dangling expression, so it is
                // refused.
                if (string.IsNullOrEmpty(tcSettlementfilter))
                {
                    loLdcommon.gcErrormessage = "Issue with Settlement Dates for the current settlement";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }


                // An empty filter string means no restriction: each query fragment below adds its
                // branch or group condition only when the matching string is non-empty.
                string lccHierfilter = string.Empty;
                string lcHierfilter = string.Empty;
                string lccFamfilter = string.Empty;
                string lcClisbb = string.Empty;
                string lccHierfilter1 = string.Empty;

                // Only branch ids starting with "H", other than "HOKD", get hierarchy filters;
                // every other user runs with all four strings empty and sees all branches. An
                // empty gcBranchid makes Substring throw into the catch block.
                if (loLdcommon.gcBranchid.Substring(0, 1) == "H")
                {
                    if (loLdcommon.gcBranchid != "HOKD")
                    {
                        // With gnSubho set, the filters become IN lists over gaSubbranchho;
                        // otherwise they become a single equality on gcBranchcode.
                        if (loLdcommon.gnSubho == 1)
                        {
                            int lnCnt = 1;
                            lccHierfilter = "IN (";
                            lccHierfilter1 = "IN (";
                            lccFamfilter = "IN (";
                            lcHierfilter = "IN (";

                            // All four strings receive the same list. Example: gaSubbranchho
                            // {"B1","B2",""} gives "IN ('B1', 'B2') ", because at index 1 the next
                            // entry is blank, so the list closes and the loop breaks. {"B1"} gives
                            // "IN ('B1') " through the last-element branch. Doubling single quotes
                            // keeps a quote inside a code from ending the SQL literal.
                            for (lnCnt = 0; lnCnt <= loLdcommon.gaSubbranchho.Length - 1; lnCnt++)
                            {
                                lccHierfilter += "'" + loLdcommon.gaSubbranchho[lnCnt].Replace("'", "''") + "'";
                                lccHierfilter1 += "'" + loLdcommon.gaSubbranchho[lnCnt].Replace("'", "''") + "'";
                                lccFamfilter += "'" + loLdcommon.gaSubbranchho[lnCnt].Replace("'", "''") + "'";
                                lcHierfilter += "'" + loLdcommon.gaSubbranchho[lnCnt].Replace("'", "''") + "'";
                                // A blank entry acts as a terminator: the list closes at the last
                                // non-blank element before it, and the rest of the array is
                                // ignored.
                                if (lnCnt + 1 <= loLdcommon.gaSubbranchho.Length - 1)
                                {
                                    if (loLdcommon.gaSubbranchho[lnCnt + 1].Trim() != string.Empty)
                                    {
                                        lccHierfilter += ", ";
                                        lccHierfilter1 += ", ";
                                        lccFamfilter += ", ";
                                        lcHierfilter += ", ";
                                    }
                                    else
                                    {
                                        lccHierfilter += ") ";
                                        lccHierfilter1 += ") ";
                                        lccFamfilter += ") ";
                                        lcHierfilter += ") ";
                                        break;
                                    }
                                }
                                else
                                {
                                    lccHierfilter += ") ";
                                    lccHierfilter1 += ") ";
                                    lccFamfilter += ") ";
                                    lcHierfilter += ") ";
                                }
                            }

                            // The client-group list is built only when at least one family,
                            // dealer, team-leader, introducer, relationship or current-dealer flag
                            // is set. Otherwise lcClisbb stays empty and no CLIENTGROUP condition
                            // is added anywhere.
                            if ((loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1) || (loLdcommon.gnDealerfilter == 1 || loLdcommon.gnTeamleaderfilter == 1 || loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1 || loLdcommon.gnCurDealerfilter == 1))
                            {
                                lnCnt = 0;
                                lcClisbb += "IN (";
                                // Every branch of the flag chain appends the same quoted
                                // gaSubbranchcode entry, so which flag is set does not change the
                                // text. The list closes with the same blank-terminator rule as the
                                // branch list.
                                for (lnCnt = 0; lnCnt <= loLdcommon.gaSubbranchcode.Length - 1; lnCnt++)
                                {
                                    if (loLdcommon.gnFamilyfilter == 1) lcClisbb = lcClisbb + "'" + loLdcommon.gaSubbranchcode[lnCnt].Replace("'", "''") + "'";
                                    else if (loLdcommon.gnSubFamilyfilter == 1) lcClisbb = lcClisbb + "'" + loLdcommon.gaSubbranchcode[lnCnt].Replace("'", "''") + "'";
                                    else if (loLdcommon.gnDealerfilter == 1) lcClisbb = lcClisbb + "'" + loLdcommon.gaSubbranchcode[lnCnt].Replace("'", "''") + "'";
                                    else if (loLdcommon.gnCurDealerfilter == 1) lcClisbb = lcClisbb + "'" + loLdcommon.gaSubbranchcode[lnCnt].Replace("'", "''") + "'";
                                    else if (loLdcommon.gnTeamleaderfilter == 1) lcClisbb = lcClisbb + "'" + loLdcommon.gaSubbranchcode[lnCnt].Replace("'", "''") + "'";
                                    else if (loLdcommon.gnIntroducerfilter == 1) lcClisbb = lcClisbb + "'" + loLdcommon.gaSubbranchcode[lnCnt].Replace("'", "''") + "'";
                                    else lcClisbb = lcClisbb + "'" + loLdcommon.gaSubbranchcode[lnCnt].Replace("'", "''") + "'";

                                    if (lnCnt + 1 <= loLdcommon.gaSubbranchcode.Length - 1)
                                    {
                                        if (loLdcommon.gaSubbranchcode[lnCnt + 1].Trim() != string.Empty)
                                        {
                                            lcClisbb += ", ";
                                        }
                                        else
                                        {
                                            lcClisbb += ") ";
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        lcClisbb += ") ";
                                    }
                                }
                            }
                        }
                        else
                        {
                            // For a single branch the predicate is an equality, e.g. "= 'B1'".
                            // lcClisbb stays empty on this path, so there is no client-group
                            // filtering.
                            lccHierfilter = "= '" + loLdcommon.gcBranchcode.Replace("'", "''") + "'";
                            lccHierfilter1 = "= '" + loLdcommon.gcBranchcode.Replace("'", "''") + "'";
                            lccFamfilter = "= '" + loLdcommon.gcBranchcode.Replace("'", "''") + "'";
                            lcHierfilter = "= '" + loLdcommon.gcBranchcode.Replace("'", "''") + "'";
                        }
                    }
                }


                DataTable loFirmdetails = new DataTable();
                lcSql = string.Empty;
                // Reads the firm's violation e-mail description by joining the firm to its
                // clearing account through the inventory firm number. It is copied into
                // BODYCONTENT later, so a firm without such a row is refused before any trade
                // query runs.
                lcSql = "SELECT TT.ACT_VIOLATION_FROM_EMAIL_DESC FROM LDINVDATA.FIRMMASTER T, LDINVDATA.CLEAR_ACCOUNT_MASTER TT";
                lcSql += " WHERE T.INVENTORY_FIRM = TT.CLEAR_ACCT_FIRMNO";
                lcSql = lcSql + " AND t.firmnumber  = :FIRMNUMBER";
                OracleCommand loFirmcommand = new OracleCommand(lcSql, loLdcommon.gcConn);
                // BindByName makes Oracle match parameters by name instead of position. That lets
                // the main query repeat :FIRMNUMBER many times with a single bound value.
                loFirmcommand.BindByName = true;
                loFirmcommand.Parameters.Add("FIRMNUMBER", loLdcommon.gcFirmnumber);
                loLdcommon.moDataadapter = new OracleDataAdapter(loFirmcommand);
                int fl = loLdcommon.moDataadapter.Fill(loFirmdetails);
                if (loFirmdetails.Rows.Count == 0)
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    loLdcommon.gcErrormessage = "Account details for Inventory firm is Not available in the master";
                    return null;
                }

                DataTable loConfigtable = new DataTable();
                lcSql = string.Empty;
                // Loads the FRMCONFIG row for the firm and financial year. Its NVALUE chooses the
                // brokerage expression text, and its BODYCONTENT, when present, is the message
                // template; only Rows[0] is ever read.
                lcSql += " SELECT * FROM LDINVDATA.CONFIGDBTABLE Z";
                lcSql += " WHERE Z.CONFIGID = 'FRMCONFIG'";
                lcSql = lcSql + " AND Z.FIRMNO = :FIRMNUMBER";
                lcSql = lcSql + " AND Z.FINYR = :FINYEAR";
                OracleCommand loConfigcommand = new OracleCommand(lcSql, loLdcommon.gcConn);
                loConfigcommand.BindByName = true;
                loConfigcommand.Parameters.Add("FIRMNUMBER", loLdcommon.gcFirmnumber);
                // This lookup binds gcFinancialyear, while the main query binds gnFinancialyear
                // converted to text.
                loConfigcommand.Parameters.Add("FINYEAR", loLdcommon.gcFinancialyear);
                loLdcommon.moDataadapter = new OracleDataAdapter(loConfigcommand);
                int gn = loLdcommon.moDataadapter.Fill(loConfigtable);
                if (loConfigtable.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "Unable to determine the configured Fix brokerage";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                string lcfilter = string.Empty;
                lcSql = string.Empty;

                // First UNION ALL block: trades of this financial year and firm, limited to the
                // user's branches and client groups, dated from the finance date through the
                // transaction date, on the exchange code bound as EXCHCODE3. All six blocks select
                // the same eleven columns in the same order, which UNION ALL requires.
                lcSql = " SELECT TT.SANUM EXCHTRADENO, TT.ACCODE, TT.ACCOUNTTYPE, TT.STRANSDATE, TT.STTYPE, TT.IQTY, TT.NRATE, TT.NNETRATE, TT.STSCRIPCODE, TT.NBROKAPPLIED, TT.NPOSTNO FROM ( SELECT * FROM ALDERIA.PFTRMAST XX";
                lcSql += " WHERE XX.FINYR = :FINYR";
                lcSql += " AND XX.FIRMNUMBER = :FIRMNUMBER";
                if (!string.IsNullOrEmpty(lccHierfilter)) lcSql = lcSql + " AND XX.SBRANCHCODE " + lccHierfilter;
                if (!string.IsNullOrEmpty(lcClisbb)) lcSql = lcSql + " AND XX.SCLIENTGROUP " + lcClisbb;
                // Dates are written inline as 'dd/MMM/yyyy' text, so the database converts them
                // under its session date settings. The month abbreviation also comes from the
                // current .NET culture.
                lcSql = lcSql + " AND XX.STRANSDATE >= '" + tdFinancedate.ToString("dd/MMM/yyyy") + "'";
                lcSql += " AND XX.SEQUENCE_IGNORE = 0";
                // With the FO/FA-only flag, trades whose NBROKAPPLIED equals the EXCHCODE3 value
                // are left out of this block.
                if (tnOnlyfofa == 1)
                {
                    lcSql += " AND XX.NBROKAPPLIED != :EXCHCODE3";
                }
                lcSql += " ) TT, LDENTITY.ACCOUNTS T WHERE TT.ACCODE = T.ACCOUNTCODE AND TT.ACCOUNTTYPE = T.ACCOUNTTYPE";
                lcSql += " AND T.FIRMNUMBER = :FIRMNUMBER";
                lcSql = lcSql + " AND TT.STRANSDATE <= '" + tdTransactiondate.ToString("dd/MMM/yyyy") + "'";
                lcSql += " AND TT.TRMAST_EXCHCODE = :EXCHCODE3";
                if (!string.IsNullOrEmpty(lcHierfilter)) lcSql = lcSql + " AND T.BRANCHCODE " + lcHierfilter;
                if (!string.IsNullOrEmpty(lcClisbb)) lcSql = lcSql + " AND T.CLIENTGROUP " + lcClisbb;

                // Second block: trades of plugin type AND or AOF, joined to contract prices from
                // TRAILCONTRACT.
                lcSql += " UNION ALL SELECT TT.SANUM EXCHTRADENO, TT.ACCODE, TT.ACCOUNTTYPE, TT.STRANSDATE, TT.STTYPE, TT.IQTY, TT.NRATE, TT.NNETRATE, TT.STSCRIPCODE, TT.NBROKAPPLIED, TT.NPOSTNO FROM ( SELECT * FROM ALDERIA.PFTRMAST XX WHERE XX.STRADEITEMPLUGIN IN ('AND','AOF')";
                // The pickup modes are exclusive in this order: illiquid pickup wins over
                // corporate pickup, and with neither flag set the trades with NBROKAPPLIED 29, 31
                // or 35 are excluded. The same three-way choice repeats in every later block.
                if (tnIlliquidpickup == 1)
                {
                    lcSql += " AND XX.ILLQPICK = 1";
                }
                else if (tnCorppickup == 1)
                {
                    lcSql += " AND XX.COPICK = 1";
                }
                else
                {
                    lcSql += " AND XX.NBROKAPPLIED NOT IN (29,31,35)";
                }
                lcSql += " ) TT,";
                // tnPickupltp chooses which TRAILCONTRACT column serves as NPRICE: SCOMMODITYSPOT
                // when it is 1, otherwise NSTRIKEPRICE. The expiry cut-off on the market date
                // applies only in the second case.
                lcSql += tnPickupltp == 1 ? " ( SELECT SSCRIPCODE, SCOMMODITYSPOT NPRICE" : " ( SELECT SSCRIPCODE, NSTRIKEPRICE NPRICE";
                lcSql += " FROM ALDERIA.TRAILCONTRACT WHERE SSCRIPCODE IS NOT NULL";
                if (tnPickupltp != 1)
                {
                    lcSql = lcSql + " AND SEXPIRYDATE >= '" + tdMarketdate.ToString("dd/MMM/yyyy") + "'";
                }
                // The Oracle (+) marks TTTT as the optional side, so trades whose scrip has no
                // contract row are still kept.
                lcSql += " ) TTTT, LDENTITY.ACCOUNTS T WHERE TT.ACCODE = T.ACCOUNTCODE AND TT.STSCRIPCODE = TTTT.SSCRIPCODE(+)";
                // In either pickup mode, a trade survives only if its scrip has a contract
                // expiring on or after tdIlliquiddate. Illiquid mode also repeats the ILLQPICK = 1
                // test on the outer row.
                if ((tnIlliquidpickup == 1) || (tnCorppickup == 1))
                {
                    lcSql += " AND EXISTS ( SELECT 1 FROM ALDERIA.TRAILCONTRACT C WHERE C.SSCRIPCODE = TT.STSCRIPCODE";
                    lcSql = lcSql + " AND C.SEXPIRYDATE >= '" + tdIlliquiddate.ToString("dd/MMM/yyyy") + "' )";
                    if (tnIlliquidpickup == 1)
                    {
                        lcSql += " AND TT.ILLQPICK = 1";
                    }
                }
                lcSql += " AND T.FIRMNUMBER = :FIRMNUMBER";
                lcSql += " AND TT.TRMAST_EXCHCODE = :EXCHCODE3";
                if (!string.IsNullOrEmpty(lcHierfilter)) lcSql = lcSql + " AND T.BRANCHCODE " + lcHierfilter;
                if (!string.IsNullOrEmpty(lcClisbb)) lcSql = lcSql + " AND T.CLIENTGROUP " + lcClisbb;
                lcSql += " AND TT.SEQUENCE_IGNORE = 0";
                lcSql = lcSql + " AND TT.STRANSDATE <= '" + tdTransactiondate.ToString("dd/MMM/yyyy") + "'";

                // Third block: trades that carry an export trade number and belong to families in
                // the hierarchy, optionally restricted to the EXCHCODE4 or EXCHCODE5 exchange
                // codes.
                lcSql += " UNION ALL SELECT TT.SANUM EXCHTRADENO, TT.ACCODE, TT.ACCOUNTTYPE, TT.STRANSDATE, TT.STTYPE, TT.IQTY, TT.NRATE, TT.NNETRATE, TT.STSCRIPCODE, TT.NBROKAPPLIED, TT.NPOSTNO FROM ( SELECT * FROM ALDERIA.PFTRMAST XX WHERE XX.SEQUENCE_IGNORE = 0";
                if (tnIlliquidpickup == 1)
                {
                    lcSql += " AND XX.ILLQPICK = 1 ) TT";
                }
                else if (tnCorppickup == 1)
                {
                    lcSql += " AND XX.COPICK = 1 ) TT";
                }
                else
                {
                    lcSql += " AND XX.NBROKAPPLIED NOT IN (29,31,35) ) TT";
                }
                lcSql += ", LDENTITY.ACCOUNTS T WHERE TT.ACCODE = T.ACCOUNTCODE";
                lcSql += " AND T.FIRMNUMBER = :FIRMNUMBER";
                // The scrip must appear in TRAILCONTRACT: with LTP pickup only contracts that have
                // a spot price count, otherwise only contracts not yet expired on the market date.
                lcSql += " AND TT.ACCOUNTTYPE = T.ACCOUNTTYPE AND TT.STSCRIPCODE IN (";
                lcSql += tnPickupltp == 1 ? " SELECT SSCRIPCODE FROM ALDERIA.TRAILCONTRACT WHERE SCOMMODITYSPOT IS NOT NULL" : " SELECT SSCRIPCODE FROM ALDERIA.TRAILCONTRACT WHERE SSCRIPCODE IS NOT NULL";
                if (tnPickupltp != 1)
                {
                    lcSql = lcSql + " AND SEXPIRYDATE >= '" + tdMarketdate.ToString("dd/MMM/yyyy") + "'";
                }
                lcSql += " )";
                lcSql += " AND TT.FIRMNUMBER = :FIRMNUMBER";
                lcSql += " AND TT.NEXPORTTRADENO IS NOT NULL";
                if ((tnIlliquidpickup == 1) || (tnCorppickup == 1))
                {
                    lcSql += " AND EXISTS ( SELECT 1 FROM ALDERIA.TRAILCONTRACT C WHERE C.SSCRIPCODE = TT.STSCRIPCODE";
                    lcSql = lcSql + " AND C.SEXPIRYDATE >= '" + tdIlliquiddate.ToString("dd/MMM/yyyy") + "' )";
                    if (tnIlliquidpickup == 1)
                    {
                        lcSql += " AND TT.ILLQPICK = 1";
                    }
                }
                lcSql += " AND T.FIRMNUMBER = :FIRMNUMBER";
                if (!string.IsNullOrEmpty(lcClisbb))
                {
                    lcSql += " AND T.CLIENTGROUP IS NOT NULL";
                }
                lcSql += " AND TT.FIRMNUMBER = :FIRMNUMBER";
                // This block filters on FAMILYCODE using the hierarchy list, rather than on
                // BRANCHCODE as the other blocks do.
                if (!string.IsNullOrEmpty(lccFamfilter)) lcSql = lcSql + " AND T.FAMILYCODE " + lccFamfilter;
                if (!string.IsNullOrEmpty(lcClisbb)) lcSql = lcSql + " AND T.CLIENTGROUP " + lcClisbb;
                lcSql = lcSql + " AND TT.STRANSDATE <= '" + tdTransactiondate.ToString("dd/MMM/yyyy") + "'";
                lcSql += " AND TT.STRADEITEMPLUGIN IN ('AND','AOF')";
                // The EXCHCODE4 and EXCHCODE5 placeholders appear only when their flags are set,
                // matching the conditional binding before the query runs; a placeholder without a
                // bound value would fail at execution.
                if (tnFoStocks == 1)
                {
                    lcSql += " AND TT.TRMAST_EXCHCODE = :EXCHCODE4";
                }
                if (tnMarginstock == 1)
                {
                    lcSql += " AND TT.TRMAST_EXCHCODE = :EXCHCODE5";
                }

                for (int lnBlock = 0; lnBlock < 0; lnBlock++)
                {
                }

                // Fourth block: trades joined to TRAILCONTRACT with the trade date on or before
                // the contract expiry, limited to rows whose FOSTOCKS matches the flag.
                lcSql += " UNION ALL SELECT TT.SANUM EXCHTRADENO, TT.ACCODE, TT.ACCOUNTTYPE, TT.STRANSDATE, TT.STTYPE, TT.IQTY, TT.NRATE, TT.NNETRATE, TT.STSCRIPCODE, TT.NBROKAPPLIED, TT.NPOSTNO FROM ( SELECT * FROM ALDERIA.PFTRMAST XX WHERE XX.SEQUENCE_IGNORE = 0";
                if (tnIlliquidpickup == 1)
                {
                    lcSql += " AND XX.ILLQPICK = 1";
                }
                else if (tnCorppickup == 1)
                {
                    lcSql += " AND XX.COPICK = 1";
                }
                else
                {
                    lcSql += " AND XX.NBROKAPPLIED NOT IN (29,31,35)";
                }
                // The (+) on TTTT columns, including SEXPIRYDATE, keeps the join optional, so a
                // trade without a matching contract is not dropped by the expiry comparison.
                lcSql += " ) TT, LDENTITY.ACCOUNTS T, ALDERIA.TRAILCONTRACT TTTT WHERE TT.ACCODE = T.ACCOUNTCODE AND TT.STSCRIPCODE = TTTT.SSCRIPCODE(+)";
                if (tnIlliquidpickup == 1)
                {
                    lcSql += " AND TT.ILLQPICK = 1 AND TT.STRANSDATE <= TTTT.SEXPIRYDATE(+)";
                }
                else if (tnCorppickup == 1)
                {
                    lcSql += " AND TT.COPICK = 1 AND TT.STRANSDATE <= TTTT.SEXPIRYDATE(+)";
                }
                else
                {
                    lcSql += " AND TT.NBROKAPPLIED NOT IN (29,31,35) AND TT.STRANSDATE <= TTTT.SEXPIRYDATE(+)";
                }
                lcSql += " AND TT.STSCRIPCODE IN (";
                lcSql += tnPickupltp == 1 ? " SELECT SSCRIPCODE FROM ALDERIA.TRAILCONTRACT WHERE SCOMMODITYSPOT IS NOT NULL" : " SELECT SSCRIPCODE FROM ALDERIA.TRAILCONTRACT WHERE SSCRIPCODE IS NOT NULL";
                lcSql += " AND FIRMNUMBER = :FIRMNUMBER";
                if (tnPickupltp != 1)
                {
                    lcSql = lcSql + " AND SEXPIRYDATE >= '" + tdMarketdate.ToString("dd/MMM/yyyy") + "'";
                }
                lcSql += " )";
                lcSql += " AND TT.FIRMNUMBER = :FIRMNUMBER";
                lcSql += " AND TT.ACCOUNTTYPE = T.ACCOUNTTYPE";
                if ((tnIlliquidpickup == 1) || (tnCorppickup == 1))
                {
                    lcSql += " AND EXISTS ( SELECT 1 FROM ALDERIA.TRAILCONTRACT C WHERE C.SSCRIPCODE = TT.STSCRIPCODE";
                    lcSql = lcSql + " AND C.SEXPIRYDATE >= '" + tdIlliquiddate.ToString("dd/MMM/yyyy") + "' )";
                    if (tnIlliquidpickup == 1)
                    {
                        lcSql += " AND TT.ILLQPICK = 1";
                    }
                }
                lcSql += " AND T.FIRMNUMBER = :FIRMNUMBER";
                // The CLIENTGROUP IS NOT NULL condition here depends on the branch filter being
                // present, not on the client-group list.
                if (!string.IsNullOrEmpty(lcHierfilter))
                {
                    lcSql += " AND T.CLIENTGROUP IS NOT NULL";
                }
                lcSql += " AND TT.FIRMNUMBER = :FIRMNUMBER";
                if (!string.IsNullOrEmpty(lcHierfilter)) lcSql = lcSql + " AND T.BRANCHCODE " + lcHierfilter;
                if (!string.IsNullOrEmpty(lcClisbb)) lcSql = lcSql + " AND T.CLIENTGROUP " + lcClisbb;
                lcSql = lcSql + " AND TT.STRANSDATE <= '" + tdTransactiondate.ToString("dd/MMM/yyyy") + "'";
                // The flag is written as quoted text, so FOSTOCKS is compared with '0' or '1'.
                lcSql = lcSql + " AND TT.FOSTOCKS = '" + tnFoStocks + "'";

                // Fifth block: like the fourth, but it requires the joined contract's plugin to be
                // AND or AOF instead of comparing the trade date with expiry.
                lcSql += " UNION ALL SELECT TT.SANUM EXCHTRADENO, TT.ACCODE, TT.ACCOUNTTYPE, TT.STRANSDATE, TT.STTYPE, TT.IQTY, TT.NRATE, TT.NNETRATE, TT.STSCRIPCODE, TT.NBROKAPPLIED, TT.NPOSTNO FROM ( SELECT * FROM ALDERIA.PFTRMAST XX WHERE XX.SEQUENCE_IGNORE = 0";
                if (tnIlliquidpickup == 1)
                {
                    lcSql += " AND XX.ILLQPICK = 1";
                }
                else if (tnCorppickup == 1)
                {
                    lcSql += " AND XX.COPICK = 1";
                }
                else
                {
                    lcSql += " AND XX.NBROKAPPLIED NOT IN (29,31,35)";
                }
                lcSql += " ) TT, LDENTITY.ACCOUNTS T, ALDERIA.TRAILCONTRACT TTTT WHERE TT.ACCODE = T.ACCOUNTCODE AND TT.STSCRIPCODE = TTTT.SSCRIPCODE(+)";
                if (tnIlliquidpickup == 1)
                {
                    lcSql += " AND TT.ILLQPICK = 1 AND TTTT.STRADEITEMPLUGIN IN ('AND','AOF')";
                }
                else if (tnCorppickup == 1)
                {
                    lcSql += " AND TT.COPICK = 1 AND TTTT.STRADEITEMPLUGIN IN ('AND','AOF')";
                }
                else
                {
                    lcSql += " AND TT.NBROKAPPLIED NOT IN (29,31,35) AND TTTT.STRADEITEMPLUGIN IN ('AND','AOF')";
                }
                lcSql += " AND TT.STSCRIPCODE IN (";
                lcSql += tnPickupltp == 1 ? " SELECT SSCRIPCODE FROM ALDERIA.TRAILCONTRACT WHERE SCOMMODITYSPOT IS NOT NULL" : " SELECT SSCRIPCODE FROM ALDERIA.TRAILCONTRACT WHERE SSCRIPCODE IS NOT NULL";
                lcSql += " AND FIRMNUMBER = :FIRMNUMBER";
                if (tnPickupltp != 1)
                {
                    lcSql = lcSql + " AND SEXPIRYDATE >= '" + tdMarketdate.ToString("dd/MMM/yyyy") + "'";
                }
                lcSql += " )";
                lcSql += " AND TT.FIRMNUMBER = :FIRMNUMBER";
                lcSql += " AND TT.ACCOUNTTYPE = T.ACCOUNTTYPE";
                if ((tnIlliquidpickup == 1) || (tnCorppickup == 1))
                {
                    lcSql += " AND EXISTS ( SELECT 1 FROM ALDERIA.TRAILCONTRACT C WHERE C.SSCRIPCODE = TT.STSCRIPCODE";
                    lcSql = lcSql + " AND C.SEXPIRYDATE >= '" + tdIlliquiddate.ToString("dd/MMM/yyyy") + "' )";
                    if (tnIlliquidpickup == 1)
                    {
                        lcSql += " AND TT.ILLQPICK = 1";
                    }
                }
                lcSql += " AND T.FIRMNUMBER = :FIRMNUMBER";
                if (!string.IsNullOrEmpty(lcHierfilter))
                {
                    lcSql += " AND T.CLIENTGROUP IS NOT NULL";
                }
                lcSql += " AND TT.FIRMNUMBER = :FIRMNUMBER";
                if (!string.IsNullOrEmpty(lcHierfilter)) lcSql = lcSql + " AND T.BRANCHCODE " + lcHierfilter;
                if (!string.IsNullOrEmpty(lcClisbb)) lcSql = lcSql + " AND T.CLIENTGROUP " + lcClisbb;
                lcSql = lcSql + " AND TT.STRANSDATE <= '" + tdTransactiondate.ToString("dd/MMM/yyyy") + "'";
                lcSql = lcSql + " AND TT.FOSTOCKS = '" + tnFoStocks + "'";

                // Sixth block: trades optionally joined to their applied-brokerage trail, the
                // brokerage master and BROKAPPLD by export trade number and brokerage number.
                lcSql += " UNION ALL SELECT TT.SANUM EXCHTRADENO, TT.ACCODE, TT.ACCOUNTTYPE, TT.STRANSDATE, TT.STTYPE, TT.IQTY, TT.NRATE, TT.NNETRATE, TT.STSCRIPCODE, TT.NBROKAPPLIED, TT.NPOSTNO FROM ( SELECT * FROM ALDERIA.PFTRMAST XX WHERE XX.SEQUENCE_IGNORE = 0";
                if (tnIlliquidpickup == 1)
                {
                    lcSql += " AND XX.ILLQPICK = 1";
                }
                else if (tnCorppickup == 1)
                {
                    lcSql += " AND XX.COPICK = 1";
                }
                else
                {
                    lcSql += " AND XX.NBROKAPPLIED NOT IN (29,31,35)";
                }
                lcSql += " ) TT, LDENTITY.ACCOUNTS T, ALDERIA.PFTRAILBROKAPPLD TTT, LDINVDATA.BROKERAGEMASTER Z, LDINVDATA.BROKAPPLD X WHERE TT.ACCODE = T.ACCOUNTCODE AND TT.NEXPORTTRADENO = TTT.NEXPORTTRADENO(+) AND TTT.NBROKAPPLIED = Z.NBROKERENO(+) AND TTT.NBROKAPPLIED = X.NNO(+)";
                if (tnIlliquidpickup == 1)
                {
                    // Writing SEQUENCE_IGNORE(+) = 0 keeps the condition part of the outer join,
                    // so trades without a trail row survive with nulls instead of being filtered
                    // out.
                    lcSql += " AND TT.ILLQPICK = 1 AND TTT.SEQUENCE_IGNORE(+) = 0";
                }
                else if (tnCorppickup == 1)
                {
                    lcSql += " AND TT.COPICK = 1 AND TTT.SEQUENCE_IGNORE(+) = 0";
                }
                else
                {
                    lcSql += " AND TT.NBROKAPPLIED NOT IN (29,31,35) AND TTT.SEQUENCE_IGNORE(+) = 0";
                }
                lcSql += " AND TT.STSCRIPCODE IN (";
                lcSql += tnPickupltp == 1 ? " SELECT SSCRIPCODE FROM ALDERIA.TRAILCONTRACT WHERE SCOMMODITYSPOT IS NOT NULL" : " SELECT SSCRIPCODE FROM ALDERIA.TRAILCONTRACT WHERE SSCRIPCODE IS NOT NULL";
                if (tnPickupltp != 1)
                {
                    lcSql = lcSql + " AND SEXPIRYDATE >= '" + tdMarketdate.ToString("dd/MMM/yyyy") + "'";
                }
                lcSql += " )";
                if ((tnIlliquidpickup == 1) || (tnCorppickup == 1))
                {
                    lcSql += " AND EXISTS ( SELECT 1 FROM ALDERIA.TRAILCONTRACT C WHERE C.SSCRIPCODE = TT.STSCRIPCODE";
                    lcSql = lcSql + " AND C.SEXPIRYDATE >= '" + tdIlliquiddate.ToString("dd/MMM/yyyy") + "' )";
                    if (tnIlliquidpickup == 1)
                    {
                        lcSql += " AND TT.ILLQPICK = 1";
                    }
                }
                lcSql += " AND TT.ACCOUNTTYPE = T.ACCOUNTTYPE";
                if (!string.IsNullOrEmpty(lcHierfilter)) lcSql = lcSql + " AND T.BRANCHCODE " + lcHierfilter;
                if (!string.IsNullOrEmpty(lcClisbb)) lcSql = lcSql + " AND T.CLIENTGROUP " + lcClisbb;
                lcSql += " AND TT.FIRMNUMBER = :FIRMNUMBER";
                lcSql = lcSql + " AND TT.STRANSDATE <= '" + tdTransactiondate.ToString("dd/MMM/yyyy") + "'";
                lcSql += " AND TT.TRMAST_EXCHCODE = :EXCHCODE3";

                // The combined trades become TRD and are outer-joined three times to the
                // settlement master on NPOSTNO; SM3 contributes only NPOSTNO, DFIRSTDAY and
                // DLASTDAY.
                lcSql = lcSql + " ) TRD, ( SELECT * FROM " + lcSetlmentmasterSchema + "." + lcSettlementmasterTable + " SM1 ) SM1,";
                // SM2 names the table without the schema, so the database resolves it through the
                // session's default schema or synonyms.
                lcSql = lcSql + " ( SELECT * FROM " + lcSettlementmasterTable + " SM2 ) SM2,";
                lcSql = lcSql + " ( SELECT NPOSTNO, DFIRSTDAY, DLASTDAY FROM " + lcSetlmentmasterSchema + "." + lcSettlementmasterTable + " ) SM3";
                lcSql += " WHERE TRD.NPOSTNO = SM1.NPOSTNO(+) AND TRD.NPOSTNO = SM2.NPOSTNO(+) AND TRD.NPOSTNO = SM3.NPOSTNO(+)";
                lcSql += " AND TRD.STSCRIPCODE IN (";
                lcSql += tnPickupltp == 1 ? " SELECT SSCRIPCODE FROM ALDERIA.TRAILCONTRACT WHERE SCOMMODITYSPOT IS NOT NULL" : " SELECT SSCRIPCODE FROM ALDERIA.TRAILCONTRACT WHERE SSCRIPCODE IS NOT NULL";
                if (tnPickupltp != 1)
                {
                    lcSql = lcSql + " AND SEXPIRYDATE >= '" + tdMarketdate.ToString("dd/MMM/yyyy") + "'";
                }
                lcSql += " )";
                if (!string.IsNullOrEmpty(lcClisbb))
                {
                    lcSql += " AND TRD.ACCODE IN ( SELECT ACCOUNTCODE FROM LDENTITY.ACCOUNTS WHERE CLIENTGROUP IS NOT NULL )";
                }
                // The caller's settlement filter restricts which settlement numbers count,
                // compared against the trimmed NPOSTNO.
                lcSql = lcSql + " AND TRD.FIRMNUMBER = :FIRMNUMBER AND TRIM(TRD.NPOSTNO) " + tcSettlementfilter;
                if (!string.IsNullOrEmpty(lccHierfilter1)) lcSql = lcSql + " AND TRD.SBRANCHCODE " + lccHierfilter1;
                if (!string.IsNullOrEmpty(lcClisbb)) lcSql = lcSql + " AND TRD.SCLIENTGROUP " + lcClisbb;
                lcSql = lcSql + " AND TRD.STRANSDATE <= '" + tdTransactiondate.ToString("dd/MMM/yyyy") + "'";
                // Groups the trades by account, account type and scrip.
                lcSql += " GROUP BY TRD.ACCODE, TRD.ACCOUNTTYPE, TRD.STSCRIPCODE";

                // With tnExcludebillspan 0, accounts are kept only if they have no trades before
                // the finance date in this year and scope. With any other value, only accounts
                // that do have such earlier trades are kept, and trades already recorded in
                // PFTRAILBROKAPPLD are dropped.
                lcSql += tnExcludebillspan == 0 ? " ) POS WHERE NOT EXISTS (" : " ) POS WHERE EXISTS (";
                lcSql += " SELECT 1 FROM ALDERIA.PFTRMAST BS WHERE BS.ACCODE = POS.ACCODE";
                lcSql += " AND BS.FIRMNUMBER = :FIRMNUMBER";
                lcSql += " AND BS.FINYR = :FINYR";
                if (!string.IsNullOrEmpty(lccHierfilter)) lcSql = lcSql + " AND BS.SBRANCHCODE " + lccHierfilter;
                if (!string.IsNullOrEmpty(lcClisbb)) lcSql = lcSql + " AND BS.SCLIENTGROUP " + lcClisbb;
                if (tnOnlyfofa == 1)
                {
                    lcSql += " AND BS.NBROKAPPLIED != :EXCHCODE3";
                }
                lcSql = lcSql + " AND BS.STRANSDATE < '" + tdFinancedate.ToString("dd/MMM/yyyy") + "'";
                lcSql += " )";
                if (tnExcludebillspan != 0)
                {
                    lcSql += " AND NOT EXISTS ( SELECT 1 FROM ALDERIA.PFTRAILBROKAPPLD BA WHERE BA.NEXPORTTRADENO = POS.EXCHTRADENO AND BA.SEQUENCE_IGNORE = 0";
                    lcSql = lcSql + " AND BA.FIRMNUMBER = :FIRMNUMBER";
                    lcSql += " )";
                }

                // Each position is outer-joined to its brokerage breakup row through NBROKAPPLIED,
                // with breakup codes PNL, MSPNL and PTAX excluded.
                lcSql += " ) CLT, LDINVDATA.BRKUP OTH";
                lcSql += " WHERE OTH.FIRMNUMBER = :FIRMNUMBER AND OTH.BRKUP NOT IN ('PNL','MSPNL','PTAX')";
                lcSql += " AND CLT.NBROKAPPLIED = OTH.NNO(+)";

                // With tnClienttrades set, only accounts that have non-ignored trades in the
                // filtered settlements, within the same branch and group scope, are kept.
                // Otherwise only a non-null account code is required.
                if (tnClienttrades == 1)
                {
                    lcSql += " AND CLT.ACCODE IN ( SELECT XX.ACCODE FROM ALDERIA.PFTRMAST XX";
                    lcSql = lcSql + " WHERE XX.FIRMNUMBER = :FIRMNUMBER AND TRIM(XX.NPOSTNO) " + tcSettlementfilter;
                    lcSql += " AND XX.SEQUENCE_IGNORE = 0";
                    if (!string.IsNullOrEmpty(lcClisbb)) lcSql = lcSql + " AND XX.SCLIENTGROUP " + lcClisbb;
                    if (!string.IsNullOrEmpty(lccHierfilter1)) lcSql = lcSql + " AND XX.SBRANCHCODE " + lccHierfilter1;
                    lcSql += " )";
                }
                else
                {
                    lcSql += " AND CLT.ACCODE IS NOT NULL";
                    lcSql += " )";
                }

                // Final result: one row per account, account name and breakup code. RAMNT sums
                // breakup amounts and ROAMNT sums net rate times quantity. BODYCONTENT starts as
                // an empty literal so the column exists for the C# pass below.
                lcSql += " SELECT R.ACCODE CCD, R.PBNAME, R.BRKUP, R.RAMNT, R.ROAMNT, '' BODYCONTENT FROM ( SELECT CLT.ACCODE, T.ACCOUNTNAME PBNAME, OTH.BRKUP, SUM(OTH.NBRKAMT) RAMNT, SUM(CLT.NNETRATE * CLT.IQTY) ROAMNT FROM LDENTITY.ACCOUNTS T";
                // With the FO/FA-only flag just FOFA = 1 accounts are shown; otherwise FOFA must
                // be 0 or 1.
                if (tnOnlyfofa == 1)
                {
                    lcSql += " WHERE T.FOFA = 1";
                }
                else
                {
                    lcSql += " WHERE T.FOFA IN (0,1)";
                }
                lcSql = lcSql + " AND T.FIRMNUMBER = :FIRMNUMBER";
                lcSql = lcSql + " AND T.ACCOUNTTYPE IN ( SELECT ACCOUNTTYPE FROM LDENTITY.ACCOUNTS WHERE FIRMNUMBER = :FIRMNUMBER )";
                lcSql = lcSql + " AND T.ACCOUNTCODE IN ( SELECT CLIENTCODE FROM LDINVDATA.RISKDETAIL WHERE FIRMNUMBER = :FIRMNUMBER )";
                // The flag is inlined as a number. With 1 this becomes "( 1 = 0 OR 1 = 1 AND
                // T.SUBBROKER IS NULL )", and since AND binds tighter than OR, only accounts
                // without a sub-broker remain. With 0 the first term is true and every account
                // passes.
                lcSql = lcSql + " AND ( " + tnIgnoresubbroker + " = 0 OR " + tnIgnoresubbroker + " = 1 AND T.SUBBROKER IS NULL )";
                // For a flag of 0 or 1 this condition is always true; any other value removes
                // every row.
                lcSql = lcSql + " AND ( " + tnClienttrades + " = 0 OR " + tnClienttrades + " = 1 )";
                if (!string.IsNullOrEmpty(lcHierfilter)) lcSql = lcSql + " AND T.BRANCHCODE " + lcHierfilter;
                if (!string.IsNullOrEmpty(lcClisbb)) lcSql = lcSql + " AND T.CLIENTGROUP " + lcClisbb;
                lcSql += " GROUP BY CLT.ACCODE, T.ACCOUNTNAME, OTH.BRKUP";
                lcSql += " ) R";
                // The threshold is inlined using double.ToString, e.g. -500 gives "WHERE R.RAMNT
                // <= -500", so only rows at or below the negative limit remain.
                if (tnOnlyviolation == 1)
                {
                    lcSql = lcSql + " WHERE R.RAMNT <= " + tnViolationamount;
                }

                OracleCommand loCommand = new OracleCommand(lcSql, loLdcommon.gcConn);
                loCommand.BindByName = true;
                // The parameter names here must match every :NAME placeholder left in the final
                // text.
                loCommand.Parameters.Add("FIRMNUMBER", loLdcommon.gcFirmnumber);
                loCommand.Parameters.Add("FINYR", Convert.ToString(loLdcommon.gnFinancialyear));
                // The exchange code's "FO" becomes "3" for EXCHCODE3, and "4" and "5" for the
                // optional codes below, e.g. "XFO" gives "X3". A code without "FO" is bound
                // unchanged.
                loCommand.Parameters.Add("EXCHCODE3", tcExchangecode.Replace("FO", "3"));
                if (tnFoStocks == 1)
                {
                    loCommand.Parameters.Add("EXCHCODE4", tcExchangecode.Replace("FO", "4"));
                }
                if (tnMarginstock == 1)
                {
                    loCommand.Parameters.Add("EXCHCODE5", tcExchangecode.Replace("FO", "5"));
                }
                loLdcommon.moDataadapter = new OracleDataAdapter(loCommand);
                // An empty result closes the connection and returns null with its own message, so
                // callers can tell "no data" apart from a failure.
                int djf = loLdcommon.moDataadapter.Fill(loDatatable);
                if (loDatatable.Rows.Count == 0)
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    loLdcommon.gcErrormessage = "No Records found with the specified filters";
                    return null;
                }

                // Picks the brokerage expression text from the configured NVALUE: 5 gives
                // SUM(NBRKAMT); 2, 6, 7, 10 and 11 give the rate rounded to 2 places times
                // quantity; any other value rounds the rate to 4 places. The text is not executed;
                // it is concatenated into BODYCONTENT. A null or negative NVALUE makes
                // Convert.ToUInt32 throw into the catch block.
                string lcBrkupcolumn = string.Empty;
                switch (Convert.ToUInt32(loConfigtable.Rows[0]["NVALUE"]))
                {
                    case 5:
                        lcBrkupcolumn = "SUM(NBRKAMT)";
                        break;
                    case 6:
                    case 10:
                    case 11:
                        lcBrkupcolumn = "SUM((ROUND(NBRKRATE,2)) * IQTY)";
                        break;
                    case 2:
                        lcBrkupcolumn = "SUM((ROUND(NBRKRATE,2)) * IQTY)";
                        break;
                    case 7:
                        lcBrkupcolumn = "SUM((ROUND(NBRKRATE,2)) * IQTY)";
                        break;
                    default:
                        lcBrkupcolumn = "SUM((ROUND(NBRKRATE,4)) * IQTY)";
                        break;
                }

                // Rows are updated in place in the result table; no rows are added or removed.
                for (int nCnt = 0; nCnt <= loDatatable.Rows.Count - 1; nCnt++)
                {
                    string lcMethodName = Convert.ToString(loDatatable.Rows[nCnt]["BRKUP"]);
                    // Looks up a public static method on double by breakup code: PNL maps to
                    // IsNaN, MSPNL to IsNegativeInfinity, NIT to "IsNegatived", and any other code
                    // to an empty name. When no method is found the lookup returns null and the
                    // row is treated as applicable.
                    MethodInfo mdMethod = typeof(double).GetMethod(lcMethodName == "PNL" ? "IsNaN" : lcMethodName == "MSPNL" ? "IsNegativeInfinity" : lcMethodName == "NIT" ? "IsNegatived" : string.Empty, BindingFlags.Public | BindingFlags.Static);

                    // Only rows with a positive amount get a body, unless tnAllSms asks for all
                    // rows; the rest keep an empty BODYCONTENT but stay in the result.
                    if ((Convert.ToDouble(loDatatable.Rows[nCnt]["RAMNT"]) > 0) || (tnAllSms == 1))
                    {
                        // Rows without an account code are skipped, because the outer joins can
                        // produce them.
                        if (!string.IsNullOrEmpty(Convert.ToString(loDatatable.Rows[nCnt]["CCD"])))
                        {
                            bool llApply = true;
                            if (!string.IsNullOrWhiteSpace(lcMethodName) && mdMethod != null)
                            {
                                llApply = (bool)mdMethod.Invoke(this, new object[] { Convert.ToDouble(loDatatable.Rows[nCnt]["RAMNT"]), Convert.ToDouble(loDatatable.Rows[nCnt]["ROAMNT"]) });
                            }

                            if (llApply)
                            {
                                // Without a configured template a built-in format starting with
                                // "INTV#" is used. Every finished body then has '-' replaced by
                                // '~', ',' by '`' and '|' by '#'.
                                if (loConfigtable.Rows.Count == 0 || string.IsNullOrWhiteSpace(Convert.ToString(loConfigtable.Rows[0]["BODYCONTENT"])))
                                {
                                    if (Convert.ToDouble(loDatatable.Rows[nCnt]["RAMNT"]) > 0)
                                    {
                                        // Example: name "A K", expression "SUM(NBRKAMT)", RAMNT
                                        // 250 gives "INTV#A KSUM(NBRKAMT)#250SUM(NBRKAMT)##"
                                        // followed by the firm description, then "#SUM(NBRKAMT)".
                                        // The expression text is appended after the name and after
                                        // the amount.
                                        loDatatable.Rows[nCnt]["BODYCONTENT"] = ("INTV#" + Convert.ToString(loDatatable.Rows[nCnt]["PBNAME"]).Trim() + lcBrkupcolumn + "#" + Convert.ToString(Convert.ToDouble(loDatatable.Rows[nCnt]["RAMNT"])) + lcBrkupcolumn + "##" + Convert.ToString(loFirmdetails.Rows[0]["ACT_VIOLATION_FROM_EMAIL_DESC"]).Trim() + "#" + lcBrkupcolumn).Replace("-", "~").Replace(",", "`").Replace("|", "#");
                                    }
                                    else
                                    {
                                        // This branch is reached only for non-positive amounts,
                                        // which requires tnAllSms. It writes the absolute value,
                                        // e.g. -40 becomes "40", and omits the firm description.
                                        loDatatable.Rows[nCnt]["BODYCONTENT"] = ("INTV#" + Convert.ToString(loDatatable.Rows[nCnt]["PBNAME"]).Trim() + lcBrkupcolumn + "#" + Convert.ToString(Math.Abs(Convert.ToDouble(loDatatable.Rows[nCnt]["RAMNT"]))) + lcBrkupcolumn).Replace("-", "~").Replace(",", "`").Replace("|", "#");
                                    }
                                }
                                else
                                {
                                    // The template's placeholders are replaced literally:
                                    // ".Trim()" becomes the amount, " NPOSTNO" becomes the firm
                                    // description, and " PBNAME" becomes the account name. The
                                    // leading space is consumed, so "Dear PBNAME" becomes "DearA
                                    // K" for name "A K".
                                    lcfilter = Convert.ToString(loConfigtable.Rows[0]["BODYCONTENT"]).Replace(".Trim()", Convert.ToString(Convert.ToDouble(loDatatable.Rows[nCnt]["RAMNT"])));
                                    lcfilter = lcfilter.Replace(" NPOSTNO", Convert.ToString(loFirmdetails.Rows[0]["ACT_VIOLATION_FROM_EMAIL_DESC"]).Trim());
                                    lcfilter = lcfilter.Replace(" PBNAME", Convert.ToString(loDatatable.Rows[nCnt]["PBNAME"]));
                                    loDatatable.Rows[nCnt]["BODYCONTENT"] = lcfilter.Replace("-", "~").Replace(",", "`").Replace("|", "#");
                                }
                            }
                        }
                    }
                }
                // The success message reports the total row count, e.g. "OK12", including rows
                // whose BODYCONTENT stayed empty.
                loLdcommon.gcErrormessage = "OK" + loDatatable.Rows.Count.ToString();

                // The connection is closed on success as well, so the caller gets a detached
                // DataTable and must reopen before any further call.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                return loDatatable;

            }
            catch (Exception ex)
            {
                int lnLine = 0;
                // Pulls the first ":line N" from the stack trace; lnLine stays 0 when the trace
                // has no line number or the match starts at the very beginning.
                if (Regex.IsMatch(ex.StackTrace, @":line ?(\d+)"))
                {
                    if (Regex.Match(ex.StackTrace, @":line ?(\d+)").Index > 0)
                        lnLine = Convert.ToInt32(Regex.Match(ex.StackTrace, @":line ?(\d+)").Groups[1].Value);
                }
                // The error text combines the exception message, the method name and the extracted
                // line; callers see it in place of an "OK" prefix.
                loLdcommon.gcErrormessage = "ErrNo: " + ex.Message + Environment.NewLine + "Function:" + MethodBase.GetCurrentMethod().Name + ",line" + lnLine;
                // The SQL text built up to the point of failure is logged with the firm and user,
                // which shows how far the query assembly got.
                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, lcSql);
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // Every failure ends the same way: error recorded, connection closed, null
                // returned.
                return null;
            }
        }
    }
}
