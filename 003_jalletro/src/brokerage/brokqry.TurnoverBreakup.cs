/*
 * Builds and runs an Oracle query that adds up trade values (SAUDA_VALUE times two) into turnover
 * columns over a date range, grouped either by bill-book category (selection 1) or by client and
 * category (selection 2). getTurnoverbreakup first checks the shared connection and the process
 * bitness. It then turns the branch and sub-branch settings on the ldclasslibrary object into SQL
 * filter fragments and splices them into a two-part UNION ALL statement. Finally it fills a
 * DataTable through an adapter stored back on that object. Every string value placed in the SQL
 * passes through QuoteSqlValue, and any failure sets gcErrormessage, writes the error log, closes
 * the connection and returns null.
 */
using System;
using Oracle.ManagedDataAccess.Client;
using System.Data;
using System.Timers;
using Ldcommon;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Net.Mail;
using System.IO.Compression;
using System.Text.RegularExpressions;

namespace brokerage
{
    public partial class brokqry
    {
        /// <summary>
        /// To get Turnover break up report
        /// </summary>
        public DataTable getTurnoverbreakup(DateTime tdStartdate, DateTime tdEnddate, ldclasslibrary loLdcommon, int tnAngleselection)
        {
            // Declared outside the try so the catch block can pass the statement text to the error
            // log; it is still empty if the failure happens before the switch.
            string lcSqlstatement = string.Empty;
            // Returned only on success; every failure path returns null instead of an empty table,
            // so callers must check for null and then read gcErrormessage.
            DataTable DT = new DataTable();
            try
            {
                // The connection is never opened here, so the caller must open gcConn first; on
                // this path the connection is left as it was.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Database connection is not open";
                    return null;
                }
                // A 32-bit process on a 64-bit system is refused, and unlike the check above this
                // path closes the connection, so the caller has to reopen it before the next
                // query.
                if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
                {
                    loLdcommon.gcErrormessage = "This 32-bit build cannot run on a 64-bit operating system";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                // lcWherecondition restricts famisc rows by branch, while lcSubBrokerFirmnumber
                // restricts the clientmaster join and is used only by selection 2. When either
                // stays empty, its "and ..." clause is left out of the query.
                string lcWherecondition = "";
                string lcSubBrokerFirmnumber = string.Empty;
                // Only branch ids whose first character is "3" get a branch filter. An empty
                // gcBranchid makes Substring throw, and the catch block below then returns null.
                if (loLdcommon.gcBranchid.Substring(0, 1) == "3")
                {
                    if (loLdcommon.gcBranchid != "5")
                    {
                        // When gnSubho is 1, an OR list is built over the sub head-office codes;
                        // otherwise a single branchid equality on gcBranchcode is used.
                        if (loLdcommon.gnSubho == 1)
                        {
                            int j;
                            // Each entry adds "branchho='x' ". If the next entry is non-blank, "or
                            // " follows; the first blank entry closes the parenthesis and stops
                            // the loop, and the last array element also closes it. For example,
                            // {"A","B",""} gives "(branchho='A' or branchho='B' ) ".
                            lcWherecondition = "(";
                            for (j = 0; j <= loLdcommon.gaSubbranchho.Length - 1; j++)
                            {
                                lcWherecondition = lcWherecondition + "branchho='" + QuoteSqlValue(loLdcommon.gaSubbranchho[j]) + "' ";
                                if (j + 1 <= loLdcommon.gaSubbranchho.Length - 1)
                                {
                                    if (loLdcommon.gaSubbranchho[j + 1].Trim() != string.Empty)
                                    {
                                        lcWherecondition = lcWherecondition + "or ";
                                    }
                                    else
                                    {
                                        lcWherecondition = lcWherecondition + ") ";
                                        break;
                                    }
                                }
                                else
                                {
                                    lcWherecondition = lcWherecondition + ") ";
                                }
                            }
                            // The sub-broker fragment is built only when at least one of these
                            // eight flags is 1. The column comes from the first set flag in the
                            // order family, subfamily, dealer, current dealer, cross dealer, team
                            // leader, introducer. gnRelationshipfilter has no branch of its own,
                            // so when only it is set, branchhocd is used.
                            if (loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 || loLdcommon.gnDealerfilter == 1 || loLdcommon.gnTeamleaderfilter == 1 || loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1 || loLdcommon.gnCurDealerfilter == 1 || loLdcommon.gnCrossdealerfilter == 1)
                            {
                                lcSubBrokerFirmnumber = lcSubBrokerFirmnumber + "(";
                                // This loop uses the same separator and terminator rules as the
                                // branchho loop. A single column is chosen per entry from the same
                                // flag order, so every entry filters on the same column.
                                for (j = 0; j <= loLdcommon.gaSubbranchcode.Length - 1; j++)
                                {
                                    if (loLdcommon.gnFamilyfilter == 1)
                                    {
                                        lcSubBrokerFirmnumber = lcSubBrokerFirmnumber + "branchid='" + QuoteSqlValue(loLdcommon.gaSubbranchcode[j]) + "' ";
                                    }
                                    else if (loLdcommon.gnSubFamilyfilter == 1)
                                    {
                                        lcSubBrokerFirmnumber = lcSubBrokerFirmnumber + "subfamilycd='" + QuoteSqlValue(loLdcommon.gaSubbranchcode[j]) + "' ";
                                    }
                                    else if (loLdcommon.gnDealerfilter == 1)
                                    {
                                        lcSubBrokerFirmnumber = lcSubBrokerFirmnumber + "custcd='" + QuoteSqlValue(loLdcommon.gaSubbranchcode[j]) + "' ";
                                    }
                                    else if (loLdcommon.gnCurDealerfilter == 1)
                                    {
                                        lcSubBrokerFirmnumber = lcSubBrokerFirmnumber + "curcustcd='" + QuoteSqlValue(loLdcommon.gaSubbranchcode[j]) + "' ";
                                    }
                                    else if (loLdcommon.gnCrossdealerfilter == 1)
                                    {
                                        // Each code matches either custcd directly or custcd in
                                        // attributes('code'). The outer parentheses keep these
                                        // extra ORs grouped, for example "(custcd='D1' or custcd
                                        // in attributes('D1') or custcd='D2' ...)".
                                        lcSubBrokerFirmnumber = lcSubBrokerFirmnumber + "custcd='" + QuoteSqlValue(loLdcommon.gaSubbranchcode[j]) + "' or custcd in attributes('" + QuoteSqlValue(loLdcommon.gaSubbranchcode[j]) + "') ";
                                    }
                                    else if (loLdcommon.gnTeamleaderfilter == 1)
                                    {
                                        lcSubBrokerFirmnumber = lcSubBrokerFirmnumber + "tradercd='" + QuoteSqlValue(loLdcommon.gaSubbranchcode[j]) + "' ";
                                    }
                                    else if (loLdcommon.gnIntroducerfilter == 1)
                                    {
                                        lcSubBrokerFirmnumber = lcSubBrokerFirmnumber + "dealercd='" + QuoteSqlValue(loLdcommon.gaSubbranchcode[j]) + "' ";

                                    }
                                    else
                                    {
                                        lcSubBrokerFirmnumber = lcSubBrokerFirmnumber + "branchhocd='" + QuoteSqlValue(loLdcommon.gaSubbranchcode[j]) + "' ";
                                    }
                                    if (j + 1 <= loLdcommon.gaSubbranchcode.Length - 1)
                                    {
                                        if (loLdcommon.gaSubbranchcode[j + 1].Trim() != string.Empty)
                                        {
                                            lcSubBrokerFirmnumber = lcSubBrokerFirmnumber + "or ";
                                        }
                                        else
                                        {
                                            lcSubBrokerFirmnumber = lcSubBrokerFirmnumber + ") ";
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        lcSubBrokerFirmnumber = lcSubBrokerFirmnumber + ") ";
                                    }
                                }
                            }
                        }
                        else
                        {
                            // This is the single-branch form. Each currency half of the union
                            // rewrites "branchid" in it to "branchcode".
                            lcWherecondition = "branchid='" + QuoteSqlValue(loLdcommon.gcBranchcode) + "' ";
                        }
                    }                   
                }
              
                // Selection 1 returns one row per category, and selection 2 one row per client and
                // category with client code and name as extra leading columns. Any other value
                // leaves the statement empty, and it is still handed to the adapter.
                switch (tnAngleselection)
                {                    
                    case 1:
                        // The first half of the union covers non-currency instruments (INSTTYPE <>
                        // '1') on NSE and BSE. For example, an NSE market-type '1' trade of 1000
                        // with SAUDA_DATE equal to AUCTIONDATE and AUCTIONTYPE 'N' adds 2000 to
                        // SEBITURN and to TOTALTURN, and nothing to DAYTURN or BTSTTURN.
                        lcSqlstatement = "select ";
                        lcSqlstatement = lcSqlstatement + "B.BILLBOOKTYPENAME as Category ";
                        // A NULL AUCTIONTYPE makes NOT IN unknown, so such a row falls to the ELSE
                        // branch and adds 0 here, though it still counts in TOTALTURN.
                        lcSqlstatement = lcSqlstatement + ",SUM(CASE WHEN A.EXCHANGECD='NSE' AND A.MARKETTYPE = '1' AND A.SAUDA_DATE = A.AUCTIONDATE AND A.AUCTIONTYPE NOT IN ('BF','SF') THEN (A.SAUDA_VALUE * 2) ELSE 0 END) AS SEBITURN ";
                        lcSqlstatement = lcSqlstatement + ",SUM(A.SAUDA_VALUE * 2) AS TOTALTURN ";
                        lcSqlstatement = lcSqlstatement + ",SUM(CASE WHEN A.EXCHANGECD='NSE' AND A.MARKETTYPE = '1' AND A.SAUDA_DATE <> A.AUCTIONDATE THEN (A.SAUDA_VALUE * 2) ELSE 0 END) AS DAYTURN ";
                        lcSqlstatement = lcSqlstatement + ",SUM(CASE WHEN A.EXCHANGECD='NSE' AND A.MARKETTYPE = '1' AND A.SAUDA_DATE = A.AUCTIONDATE AND A.AUCTIONTYPE IN ('BF','SF') THEN (A.SAUDA_VALUE * 2) ELSE 0 END) AS BTSTTURN ";
                        lcSqlstatement = lcSqlstatement + ",SUM(CASE WHEN A.EXCHANGECD='NSE' AND A.MARKETTYPE = '0' THEN (A.SAUDA_VALUE * 2) ELSE 0 END) AS COMPANYOPTTURN ";
                        lcSqlstatement = lcSqlstatement + ",SUM(CASE WHEN A.EXCHANGECD='BSE' AND A.MARKETTYPE = '1' THEN (A.SAUDA_VALUE * 2) ELSE 0 END) AS BSECMTURN ";
                        lcSqlstatement = lcSqlstatement + ",SUM(CASE WHEN A.EXCHANGECD='NSE' AND A.MARKETTYPE = '4' THEN (A.SAUDA_VALUE * 2) ELSE 0 END) AS NSEFOTURN ";
                        // UNION ALL matches columns by position. Both halves must therefore list
                        // the same columns in the same order, which is why placeholder SUM(0)
                        // columns appear on each side.
                        lcSqlstatement = lcSqlstatement + ",SUM(0) AS CDTURN ";
                        // The left join keeps trades with no matching bill book; their Category is
                        // NULL and they all group into one NULL-category row.
                        lcSqlstatement = lcSqlstatement + "From famisc A Left join famastnew B on (A.EXCHCD=B.EXCHCD and A.BillbookID=B.billbookcode) ";
                        lcSqlstatement = lcSqlstatement + "where A.firmnumber = '" + QuoteSqlValue(loLdcommon.gcFirmnumber) + "' ";
                        // The branch fragment ends with a space and is wrapped in parentheses, so
                        // its ORs do not mix with the surrounding ANDs.
                        lcSqlstatement = lcSqlstatement + (lcWherecondition != string.Empty ? "and " + lcWherecondition : "");
                        // Each date is sent as dd-MM-yyyy text with the matching to_date mask,
                        // which drops the time of day; both bounds use inclusive comparisons.
                        lcSqlstatement = lcSqlstatement + "and A.SAUDA_DATE >= to_date('" + tdStartdate.ToString("dd-MM-yyyy") + "','dd-mm-yyyy') ";
                        lcSqlstatement = lcSqlstatement + "and A.SAUDA_DATE <= to_date('" + tdEnddate.ToString("dd-MM-yyyy") + "','dd-mm-yyyy') ";
                        lcSqlstatement = lcSqlstatement + "and A.INSTTYPE <> '1' ";
                        lcSqlstatement = lcSqlstatement + "and A.EXCHANGECD in ('NSE','BSE') ";
                        // This half keeps negative values (<> 0), while the currency half keeps
                        // only positive ones (> 0).
                        lcSqlstatement = lcSqlstatement + "and A.SAUDA_VALUE <> 0 ";
                        lcSqlstatement = lcSqlstatement + "Group by ";
                        lcSqlstatement = lcSqlstatement + "B.BILLBOOKTYPENAME ";
                        // UNION ALL keeps every row from both halves without removing duplicates;
                        // the currency half is labelled with a constant category.
                        lcSqlstatement = lcSqlstatement + "union all ";
                        lcSqlstatement = lcSqlstatement + "Select ";
                        lcSqlstatement = lcSqlstatement + "'Currency Derivatives' AS Category ";
                        // The currency half splits turnover by AUCTIONTYPE letters F, D and B, not
                        // by comparing sauda and auction dates.
                        lcSqlstatement = lcSqlstatement + ",SUM(CASE WHEN A.AUCTIONTYPE = 'F' THEN (A.SAUDA_VALUE * 2) ELSE 0 END) AS SEBITURN ";
                        lcSqlstatement = lcSqlstatement + ",SUM(A.SAUDA_VALUE * 2) AS TOTALTURN ";
                        lcSqlstatement = lcSqlstatement + ",SUM(CASE WHEN A.AUCTIONTYPE = 'D' THEN (A.SAUDA_VALUE * 2) ELSE 0 END) AS DAYTURN ";
                        lcSqlstatement = lcSqlstatement + ",SUM(CASE WHEN A.AUCTIONTYPE = 'B' THEN (A.SAUDA_VALUE * 2) ELSE 0 END) AS BTSTTURN ";
                        lcSqlstatement = lcSqlstatement + ",SUM(0) AS COMPANYOPTTURN ";
                        lcSqlstatement = lcSqlstatement + ",SUM(CASE WHEN A.EXCHANGECD='BSE' AND A.MARKETTYPE = '1' THEN (A.SAUDA_VALUE * 2) ELSE 0 END) AS BSECMTURN ";
                        lcSqlstatement = lcSqlstatement + ",SUM(0) AS NSEFOTURN ";
                        // CDTURN equals TOTALTURN in this half and is 0 in the first, so summing
                        // CDTURN over the result gives currency turnover alone.
                        lcSqlstatement = lcSqlstatement + ",SUM(A.SAUDA_VALUE * 2) AS CDTURN ";
                        lcSqlstatement = lcSqlstatement + "From famisc A ";
                        lcSqlstatement = lcSqlstatement + "where A.FIRMNUMBER = '" + QuoteSqlValue(loLdcommon.gcFirmnumber) + "' ";
                        // This half filters on branchcode instead of branchid. The branchho OR
                        // list contains no "branchid" text, so Replace leaves it unchanged.
                        lcSqlstatement = lcSqlstatement + "and A.EXCHANGECD = 'NSE' " + (lcWherecondition != string.Empty ? "and " + lcWherecondition.Replace("branchid", "branchcode") : "");
                        lcSqlstatement = lcSqlstatement + "and A.SAUDA_DATE >= TO_DATE('" + tdStartdate.ToString("dd-MM-yyyy") + "','dd-mm-yyyy') ";
                        lcSqlstatement = lcSqlstatement + "and A.SAUDA_DATE <= TO_DATE('" + tdEnddate.ToString("dd-MM-yyyy") + "','dd-mm-yyyy') ";
                        lcSqlstatement = lcSqlstatement + "and A.INSTTYPE = '1' ";
                        lcSqlstatement = lcSqlstatement + "and A.AUCTIONTYPE <> 'T' ";
                        lcSqlstatement = lcSqlstatement + "and A.SAUDA_VALUE > 0 ";
                        // EXCHANGECD is fixed to 'NSE' above, so grouping by it yields at most one
                        // currency row.
                        lcSqlstatement = lcSqlstatement + "Group by ";
                        lcSqlstatement = lcSqlstatement + "A.EXCHANGECD ";
                        // The ORDER BY sorts the whole union: total turnover, then SEBI turnover,
                        // then day turnover, all descending, with ties broken by category name.
                        lcSqlstatement = lcSqlstatement + "order by ";
                        lcSqlstatement = lcSqlstatement + "TOTALTURN desc";
                        lcSqlstatement = lcSqlstatement + ", SEBITURN desc";
                        lcSqlstatement = lcSqlstatement + ", DAYTURN desc";
                        lcSqlstatement = lcSqlstatement + ", Category ";
                        break;
                    case 2:
                        lcSqlstatement = "select ";
                        // CLIENTNAME is taken with MAX because the query groups by client code,
                        // not by name.
                        lcSqlstatement = lcSqlstatement + "A.CLIENTCD ";
                        lcSqlstatement = lcSqlstatement + ",B.BILLBOOKTYPENAME as Category ";
                        lcSqlstatement = lcSqlstatement + ",MAX(C.CLIENTNAME) AS CLIENTNAME ";
                        lcSqlstatement = lcSqlstatement + ",SUM(CASE WHEN A.EXCHANGECD='NSE' AND A.MARKETTYPE = '1' AND A.SAUDA_DATE = A.AUCTIONDATE AND A.AUCTIONTYPE NOT IN ('BF','SF') THEN (A.SAUDA_VALUE * 2) ELSE 0 END) SEBITURN ";
                        lcSqlstatement = lcSqlstatement + ",SUM(CASE WHEN A.EXCHANGECD='NSE' AND A.MARKETTYPE = '1' AND A.SAUDA_DATE <> A.AUCTIONDATE THEN (A.SAUDA_VALUE * 2) ELSE 0 END) DAYTURN ";
                        lcSqlstatement = lcSqlstatement + ",SUM(A.SAUDA_VALUE * 2) TOTALTURN ";
                        lcSqlstatement = lcSqlstatement + ",SUM(CASE WHEN A.EXCHANGECD='NSE' AND A.MARKETTYPE = '1' AND A.SAUDA_DATE = A.AUCTIONDATE AND A.AUCTIONTYPE IN ('BF','SF') THEN (A.SAUDA_VALUE * 2) ELSE 0 END) BTSTTURN ";
                        lcSqlstatement = lcSqlstatement + ",SUM(CASE WHEN A.EXCHANGECD='NSE' AND A.MARKETTYPE = '0' THEN (A.SAUDA_VALUE * 2) ELSE 0 END) AS COMPANYOPTTURN ";
                        lcSqlstatement = lcSqlstatement + ",SUM(CASE WHEN A.EXCHANGECD='BSE' AND A.MARKETTYPE = '1' THEN (A.SAUDA_VALUE * 2) ELSE 0 END) AS BSECMTURN ";
                        lcSqlstatement = lcSqlstatement + ",SUM(CASE WHEN A.EXCHANGECD='NSE' AND A.MARKETTYPE = '4' THEN (A.SAUDA_VALUE * 2) ELSE 0 END) AS NSEFOTURN ";
                        lcSqlstatement = lcSqlstatement + ",SUM(0) AS CDTURN ";
                        lcSqlstatement = lcSqlstatement + "From famisc A Left join famastnew B on (A.EXCHCD=B.EXCHCD and A.BillbookID=B.billbookcode) ";
                        // The inner join drops trades whose client has no clientmaster record for
                        // this firm. Filters placed in its ON clause narrow the rows just as they
                        // would in WHERE.
                        lcSqlstatement = lcSqlstatement + "inner join clientmaster C on (A.CLIENTCD = C.CLIENTCD) ";
                        // Repeating the firm number on clientmaster makes a client code that
                        // exists under several firms match only the current firm's record.
                        lcSqlstatement = lcSqlstatement + "and C.firmnumber = '" + QuoteSqlValue(loLdcommon.gcFirmnumber) + "' ";
                        // The sub-broker fragment is added to the join condition, so only clients
                        // matching the chosen family, dealer or similar code are counted.
                        lcSqlstatement = lcSqlstatement + (lcSubBrokerFirmnumber != string.Empty ? "and " + lcSubBrokerFirmnumber : "");
                        lcSqlstatement = lcSqlstatement + "where A.firmnumber = '" + QuoteSqlValue(loLdcommon.gcFirmnumber) + "' ";
                        lcSqlstatement = lcSqlstatement + (lcWherecondition != string.Empty ? "and " + lcWherecondition : "");
                        lcSqlstatement = lcSqlstatement + "and A.SAUDA_DATE >= to_date('" + tdStartdate.ToString("dd-MM-yyyy") + "','dd-mm-yyyy') ";
                        lcSqlstatement = lcSqlstatement + "and A.SAUDA_DATE <= to_date('" + tdEnddate.ToString("dd-MM-yyyy") + "','dd-mm-yyyy') ";
                        lcSqlstatement = lcSqlstatement + "and A.INSTTYPE <> '1' ";
                        lcSqlstatement = lcSqlstatement + "and A.EXCHANGECD in ('NSE','BSE') ";
                        lcSqlstatement = lcSqlstatement + "and A.SAUDA_VALUE <> 0 ";
                        lcSqlstatement = lcSqlstatement + "Group by ";
                        lcSqlstatement = lcSqlstatement + "A.CLIENTCD, ";
                        lcSqlstatement = lcSqlstatement + "B.BILLBOOKTYPENAME ";
                        lcSqlstatement = lcSqlstatement + "union all ";
                        lcSqlstatement = lcSqlstatement + "Select ";
                        lcSqlstatement = lcSqlstatement + "A.CLIENTCD AS CLIENTCD ";
                        lcSqlstatement = lcSqlstatement + ",'Currency Derivatives' as Category ";
                        lcSqlstatement = lcSqlstatement + ",MAX(C.CLIENTNAME) AS CLIENTNAME ";
                        lcSqlstatement = lcSqlstatement + ",SUM(CASE WHEN A.AUCTIONTYPE = 'F' THEN (A.SAUDA_VALUE * 2) ELSE 0 END) SEBITURN ";
                        lcSqlstatement = lcSqlstatement + ",SUM(CASE WHEN A.AUCTIONTYPE = 'D' THEN (A.SAUDA_VALUE * 2) ELSE 0 END) DAYTURN ";
                        lcSqlstatement = lcSqlstatement + ",SUM(A.SAUDA_VALUE * 2) TOTALTURN ";
                        lcSqlstatement = lcSqlstatement + ",SUM(CASE WHEN A.AUCTIONTYPE = 'B' THEN (A.SAUDA_VALUE * 2) ELSE 0 END) BTSTTURN ";
                        lcSqlstatement = lcSqlstatement + ",SUM(0) AS COMPANYOPTTURN ";
                        lcSqlstatement = lcSqlstatement + ",SUM(CASE WHEN A.EXCHANGECD='BSE' AND A.MARKETTYPE = '1' THEN (A.SAUDA_VALUE * 2) ELSE 0 END) AS BSECMTURN ";
                        lcSqlstatement = lcSqlstatement + ",SUM(0) AS NSEFOTURN ";
                        lcSqlstatement = lcSqlstatement + ",SUM(A.SAUDA_VALUE * 2) AS CDTURN ";
                        lcSqlstatement = lcSqlstatement + "From famisc A ";
                        lcSqlstatement = lcSqlstatement + "inner join clientmaster C on (A.CLIENTCD = C.CLIENTCD) ";
                        lcSqlstatement = lcSqlstatement + "and C.firmnumber = '" + QuoteSqlValue(loLdcommon.gcFirmnumber) + "' ";
                        // This is the same sub-broker filter as in the first half, with a leading
                        // space before "and".
                        lcSqlstatement = lcSqlstatement + (lcSubBrokerFirmnumber != string.Empty ? " and " + lcSubBrokerFirmnumber : "");
                        lcSqlstatement = lcSqlstatement + "where A.FIRMNUMBER = '" + QuoteSqlValue(loLdcommon.gcFirmnumber) + "' ";
                        lcSqlstatement = lcSqlstatement + "and A.EXCHANGECD = 'NSE' " + (lcWherecondition != string.Empty ? "and " + lcWherecondition.Replace("branchid", "branchcode") : "");
                        lcSqlstatement = lcSqlstatement + "and A.SAUDA_DATE >= TO_DATE('" + tdStartdate.ToString("dd-MM-yyyy") + "','dd-mm-yyyy') ";
                        lcSqlstatement = lcSqlstatement + "and A.SAUDA_DATE <= TO_DATE('" + tdEnddate.ToString("dd-MM-yyyy") + "','dd-mm-yyyy') ";
                        lcSqlstatement = lcSqlstatement + "and A.INSTTYPE = '1' ";
                        lcSqlstatement = lcSqlstatement + "and A.AUCTIONTYPE <> 'T' ";
                        lcSqlstatement = lcSqlstatement + "and A.SAUDA_VALUE > 0 ";
                        lcSqlstatement = lcSqlstatement + "Group by ";
                        // Grouping by client and the fixed exchange gives at most one currency row
                        // per client.
                        lcSqlstatement = lcSqlstatement + "A.CLIENTCD,";
                        lcSqlstatement = lcSqlstatement + "A.EXCHANGECD ";
                        lcSqlstatement = lcSqlstatement + "order by ";
                        lcSqlstatement = lcSqlstatement + "TOTALTURN desc";
                        lcSqlstatement = lcSqlstatement + ", SEBITURN desc";
                        lcSqlstatement = lcSqlstatement + ", DAYTURN desc";
                        lcSqlstatement = lcSqlstatement + ", Category ";
                        break;                   
                    default:
                        break;
                }
                // The adapter replaces whatever moDataadapter held before. Because Fill receives
                // an already open connection, it leaves that connection open for the caller on
                // success.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstatement, loLdcommon.gcConn);
                int lnFilled = loLdcommon.moDataadapter.Fill(DT);
                return DT;
            }
            catch (Exception ex)
            {
                // The line number comes from the first ":line N" text in the stack trace, which is
                // present only when line information is available; otherwise gnLineNo stays 0.
                int gnLineNo = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, @":line [\d]*"))
                {
                    // The first pattern also matches ":line " with no digits. In that case the
                    // digit pattern finds no group value, TryParse fails and the line number stays
                    // 0.
                    if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @":line [\d]*").Index > 0)
                        int.TryParse(System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @":line (\d+)").Groups[1].Value, out gnLineNo);
                }   
                // GetCurrentMethod here yields this method's name; callers read this message after
                // receiving null.
                loLdcommon.gcErrormessage = "Error Occured in getTurnoverbreakup, Message :" + ex.Message + Environment.NewLine + "Function Name :" + System.Reflection.MethodBase.GetCurrentMethod().Name + ".Line No-" + gnLineNo;
                // The statement text is logged so the failing SQL can be inspected; it is empty
                // when the error occurred before the query was built.
                loLdcommon.WriteToErrorLog("brokqry", ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber,"", lcSqlstatement);
                // The connection is closed on every caught exception, so the caller must reopen it
                // before the next query.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return null;
            }
        }

        /// <summary>
        /// Doubles each single quote so a value sits inside a '...' literal, for example O'Neil
        /// becomes O''Neil. A null input returns null, and string concatenation turns that into an
        /// empty literal ''.
        /// </summary>
        private static string QuoteSqlValue(string tcValue)
        {
            return tcValue == null ? null : tcValue.Replace("'", "''");
        }
    }
}
