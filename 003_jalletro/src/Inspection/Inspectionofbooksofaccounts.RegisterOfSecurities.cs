/*
 * Builds and runs one Oracle query that returns a securities register for the current firm. The
 * register holds purchase, sale and transfer rows from the current and history client-stock views
 * within a date range, plus opening-balance rows at the start date and closing-balance rows at the
 * end date, each joined to client and security details. The SQL is a UNION ALL of thirteen SELECT
 * branches that share one firm parameter and one optional client restriction, bound by name. The
 * method reads the open connection and firm number from the shared ldclasslibrary object and
 * replaces its data adapter. It writes either a row count or the failure text to its error message
 * field, and returns the filled DataTable or null.
 */
using System;
using System.Data;
using System.Data.OleDb;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;

namespace Inspection
{
    public partial class Inspectionofbooksofaccounts
    {
        /// <summary>
        /// Get register of securities
        /// </summary>
        /// <param name="loLdcommon">Ldcommon.ldclasslibrary class</param>
        /// <param name="tdStartDate">StartDate</param>
        /// <param name="tdEndDate">EndDate</param>
        /// <param name="tcStartclientcode">StartClientCode</param>
        /// <param name="tcEndclientcode">EndClientCode</param> 
        /// <param name="tcClientfilter">Client filter condition</param>       
        /// <returns>Datatable</returns>
        public DataTable getregisterofsecurities(ldclasslibrary loLdcommon, DateTime tdStartDate, DateTime tdEndDate, string tcStartclientcode, string tcEndclientcode, string tcClientfilter)
        {
            // Declared outside the try block so the catch block can pass whatever SQL text was
            // built so far to the error log.
            string lcSql = string.Empty;
            string lcConditionforclientfilter = string.Empty;
            // Starts as an empty array so the later parameter loop has a defined array even when
            // no client filter is given; it is only refilled when tcClientfilter has text.
            string[] laClientcodes = new string[0];
            // Receives every row of the union; the adapter creates its columns from the result set
            // during Fill.
            DataTable loDatatableclientstock = new DataTable();
            // Holds the line number parsed from the exception's stack trace, or 0 when none can be
            // found.
            int ldnLineNo = 0;

            try
            {
                // The method never opens the connection itself. A caller must hand over an already
                // open connection, otherwise it gets null and this message.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Connection is closed";
                    return null;
                }

                // Only a 32-bit process running on a 64-bit operating system is turned away here.
                // A 32-bit process on a 32-bit system passes, and so does any 64-bit process.
                if (Environment.Is64BitOperatingSystem == true)
                {
                    if (Environment.Is64BitProcess == false)
                    {
                        loLdcommon.gcErrormessage = "Please open Inspection Process in X64 Bit Machine";

                        // The connection is closed before returning, so a caller that retries must
                        // reopen it first or the check above will reject the next call.
                        if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }

                        return null;
                    }
                }

                // A non-empty filter takes precedence over the start/end client range. When it is
                // set, the BETWEEN condition is never added anywhere in the query.
                if (!string.IsNullOrEmpty(tcClientfilter))
                {
                    // Splits on commas and drops empty pieces. For example, "'C001', C002" becomes
                    // "'C001'" and " C002", while a doubled comma adds no extra entry.
                    laClientcodes = tcClientfilter.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    string[] laParameternames = new string[laClientcodes.Length];
                    for (int i = 0; i < laClientcodes.Length; i++)
                    {
                        // Removes surrounding spaces and then single quotes, so quoted and
                        // unquoted codes end up alike. For example, " 'C001' " becomes C001. The
                        // cleaned values replace the raw entries in laClientcodes and are bound
                        // later by index.
                        laClientcodes[i] = laClientcodes[i].Trim().Trim('\'');
                        // Each code gets its own placeholder named by its position:
                        // :pClientfilter0, :pClientfilter1 and so on. These names must match the
                        // parameters added by the loop near the end.
                        laParameternames[i] = ":pClientfilter" + i.ToString();
                    }
                    // For two codes this yields " AND A.CLIENTCODE IN
                    // (:pClientfilter0,:pClientfilter1) ". The fragment is appended after the
                    // joins and inside the subqueries of every branch, so the same placeholders
                    // recur many times.
                    lcConditionforclientfilter = " AND A.CLIENTCODE IN (" + string.Join(",", laParameternames) + ") ";
                }

                // The final text is thirteen SELECT branches joined by UNION ALL. Every branch
                // must return the same seventeen columns in the same order: group, description,
                // allocation amount, scrip, type code, date, settlement, client code, client name,
                // certificate, registration name, quantity, BO id, unique id, firm, type label and
                // category.
                lcSql = "";

                // Column names of the combined result come from this first branch, so it defines
                // names such as SETTLEMENTNO and UID_INSP_CLIENT. The aliases used in later
                // branches do not rename anything.
                lcSql += "SELECT C.MAINGROUPNAME, C.SCRIPTDESC, C.CAPITALALLOCATIONAMOUNT,                  ";
                lcSql += "A.SCRIPCODE, A.TRANSACTIONTYPE, A.TRADEDATE,A.SETTLEMENTNO, A.CLIENTCODE,         ";
                lcSql += "B.CLIENTNAME, A.CERTIFICATENO, A.REGISTRATIONNAME, A.QUANTITY,B.CLIENTBOID,       ";
                // The raw TRANSACTIONTYPE code is selected earlier in the column list and a
                // readable label is selected again here. PU, SA, TI and TO map to purchase, sale,
                // transfer in and transfer out; any other code passes through unchanged.
                lcSql += "A.UID_INSP_CLIENT,A.FIRMNUMBER, CASE WHEN A.TRANSACTIONTYPE='PU' THEN 'PURCHASE'  ";
                lcSql += "WHEN A.TRANSACTIONTYPE='SA' THEN 'SALE' WHEN A.TRANSACTIONTYPE='TI' THEN 'TRANSFER IN' ";
                lcSql += "WHEN A.TRANSACTIONTYPE='TO' THEN 'TRANSFER OUT' ELSE A.TRANSACTIONTYPE END AS TRANSACTIONTYPE, ";
                // Only clients whose category code is CC get the 'BANK OABO' marker; every other
                // row gets an empty string in this column.
                lcSql += "CASE WHEN B.CLIENTCATEGORYINTERNALCODE='CC' THEN 'BANK OABO' ELSE '' END AS CLIENTCATEGORYINTERNALCODE ";
                // The firm, date and client conditions are attached to the ON clauses of the inner
                // joins rather than to a WHERE clause. With inner joins this removes the same rows
                // a WHERE clause would.
                lcSql += "FROM UV_INSP_CLIENTSTOCK A INNER JOIN UV_INSP_CLIENT B ON A.FIRMNUMBER=B.FIRMNUMBER AND A.CLIENTCODE=B.CLIENTCODE    ";
                // The single :pFirmnumber parameter serves all thirteen occurrences of this
                // placeholder, which works because the command binds by name.
                lcSql += "AND A.FIRMNUMBER=:pFirmnumber ";
                // Dates are written into the text as literals rather than bound. For 5 March 2024
                // the format dd/MMM/yyyy gives 05/Mar/2024 under a culture whose date separator is
                // a slash. TO_DATE reads this with no format mask, and BETWEEN includes both the
                // start and end days.
                lcSql += "AND TO_DATE(A.TRADEDATE) BETWEEN TO_DATE('" + tdStartDate.ToString("dd/MMM/yyyy") + "') AND TO_DATE('" + tdEndDate.ToString("dd/MMM/yyyy") + "') ";
                lcSql += "INNER JOIN UV_INSP_SECURITY C ON C.FIRMNUMBER=A.FIRMNUMBER AND C.SCRIPCODE=A.SCRIPCODE ";
                // The two chained Replace calls leave the fragment unchanged. "A.CLIENTCODE" first
                // becomes "A.A.CLIENTCODE" and is then turned back into "A.CLIENTCODE".
                // Placeholder names are untouched because they contain "Clientfilter", not
                // "CLIENTCODE".
                lcSql += lcConditionforclientfilter.Replace("CLIENTCODE", "A.CLIENTCODE").Replace("A.A.CLIENTCODE", "A.CLIENTCODE");

                // The range is applied only when there is no client filter and both bounds are
                // non-empty. If only one bound is given, the query covers all clients of the firm.
                if (string.IsNullOrEmpty(tcClientfilter))
                {
                    if (!string.IsNullOrEmpty(tcStartclientcode) && (!string.IsNullOrEmpty(tcEndclientcode)))
                    {
                        lcSql = lcSql + " AND A.CLIENTCODE BETWEEN :pStartclientcode AND :pEndclientcode ";
                    }
                }

                // UNION ALL keeps every row from every branch without removing duplicates. A row
                // matched by more than one branch appears once per branch.
                lcSql += "UNION ALL  ";
                // The second branch takes the same period's transactions from the history view. It
                // takes the unique id from UID_INSP_CLIENTSTOCKHISTORY.
                lcSql += "SELECT C.MAINGROUPNAME, C.SCRIPTDESC, C.CAPITALALLOCATIONAMOUNT, ";
                lcSql += "A.SCRIPCODE, A.TRANSACTIONTYPE, A.TRADEDATE,A.SETTLEMENTNO, A.CLIENTCODE,         ";
                lcSql += "B.CLIENTNAME, A.CERTIFICATENO, A.REGISTRATIONNAME, A.QUANTITY,B.CLIENTBOID,       ";
                lcSql += "A.UID_INSP_CLIENTSTOCKHISTORY AS UID_INSP_CLIENTSTOCK,A.FIRMNUMBER, CASE WHEN A.TRANSACTIONTYPE='PU' THEN 'PURCHASE' ";
                lcSql += "WHEN A.TRANSACTIONTYPE='SA' THEN 'SALE' WHEN A.TRANSACTIONTYPE='TI' THEN 'TRANSFER IN' ";
                lcSql += "WHEN A.TRANSACTIONTYPE='TO' THEN 'TRANSFER OUT' ELSE A.TRANSACTIONTYPE END AS TRANSACTIONTYPE, ";
                lcSql += "CASE WHEN B.CLIENTCATEGORYINTERNALCODE='CC' THEN 'BANK OABO' ELSE '' END AS CLIENTCATEGORYINTERNALCODE ";
                lcSql += "FROM UV_INSP_CLIENTSTOCKHISTORY A INNER JOIN UV_INSP_CLIENT B ON A.FIRMNUMBER=B.FIRMNUMBER AND A.CLIENTCODE=B.CLIENTCODE ";
                lcSql += "AND A.FIRMNUMBER=:pFirmnumber ";
                lcSql += "AND TO_DATE(A.TRADEDATE) BETWEEN TO_DATE('" + tdStartDate.ToString("dd/MMM/yyyy") + "') AND TO_DATE('" + tdEndDate.ToString("dd/MMM/yyyy") + "') ";
                lcSql += "INNER JOIN UV_INSP_SECURITY C ON C.FIRMNUMBER=A.FIRMNUMBER AND C.SCRIPCODE=A.SCRIPCODE ";
                lcSql += lcConditionforclientfilter.Replace("CLIENTCODE", "A.CLIENTCODE").Replace("A.A.CLIENTCODE", "A.CLIENTCODE");

                if (string.IsNullOrEmpty(tcClientfilter))
                {
                    if (!string.IsNullOrEmpty(tcStartclientcode))
                    {
                        if (!string.IsNullOrEmpty(tcEndclientcode))
                        {
                            lcSql = lcSql + " AND A.CLIENTCODE BETWEEN :pStartclientcode AND :pEndclientcode ";
                        }
                    }
                }

                lcSql += "UNION ALL ";

                // The third branch adds opening balances from the opening-balance history view for
                // the start date. It sets the code 'OB', uses the start date as the trade date and
                // sets the label to 'OPENING BALANCE'.
                lcSql += "SELECT C.MAINGROUPNAME, C.SCRIPTDESC, C.CAPITALALLOCATIONAMOUNT, ";
                lcSql += "A.SCRIPCODE,'OB' AS TRANSACTIONTYPE,TO_DATE('" + tdStartDate.ToString("dd/MMM/yyyy") + "') AS TRADEDATE, ";
                // The settlement column is the start date as yyMMdd, so 5 March 2024 gives
                // '240305'.
                lcSql += "'" + tdStartDate.ToString("yyMMdd") + "' AS SETTLMENTNO, A.CLIENTCODE,   B.CLIENTNAME, ";
                lcSql += "A.CERTIFICATENO, A.REGISTRATIONNAME, A.QUANTITY,B.CLIENTBOID,A.UNIQUEID AS UID_INSP_CLIENTSTOCK,A.FIRMNUMBER,'OPENING BALANCE' AS TRANSACTIONTYPE ";
                lcSql += ", CASE WHEN B.CLIENTCATEGORYINTERNALCODE='CC' THEN 'BANK OABO' ELSE '' END AS CLIENTCATEGORYINTERNALCODE ";
                lcSql += "FROM UV_INSP_CLIENTOBHISTORY A INNER JOIN UV_INSP_CLIENT B ON A.FIRMNUMBER=B.FIRMNUMBER AND A.CLIENTCODE=B.CLIENTCODE ";
                lcSql += "AND A.FIRMNUMBER=:pFirmnumber ";
                // Opening balances must fall exactly on the start date. A balance recorded on any
                // other day is not picked up by this branch.
                lcSql += "AND TO_DATE(A.OBDATE)=TO_DATE('" + tdStartDate.ToString("dd/MMM/yyyy") + "') ";
                lcSql += "INNER JOIN UV_INSP_SECURITY C ON C.FIRMNUMBER=A.FIRMNUMBER AND C.SCRIPCODE=A.SCRIPCODE ";
                lcSql += lcConditionforclientfilter.Replace("CLIENTCODE", "A.CLIENTCODE").Replace("A.A.CLIENTCODE", "A.CLIENTCODE");

                if (string.IsNullOrEmpty(tcClientfilter))
                {
                    if (!string.IsNullOrEmpty(tcStartclientcode))
                    {
                        if (!string.IsNullOrEmpty(tcEndclientcode))
                        {
                            lcSql = lcSql + " AND A.CLIENTCODE BETWEEN :pStartclientcode AND :pEndclientcode ";
                        }
                    }
                }

                lcSql += "UNION ALL ";

                // The fourth branch takes start-date opening balances from UV_INSP_CLIENTOB. The
                // LEFT JOIN added below removes balances that already exist as OB transactions in
                // the stock views.
                lcSql += "SELECT C.MAINGROUPNAME, C.SCRIPTDESC, C.CAPITALALLOCATIONAMOUNT, ";
                lcSql += "A.SCRIPCODE,'OB' AS TRANSACTIONTYPE,TO_DATE('" + tdStartDate.ToString("dd/MMM/yyyy") + "') AS TRADEDATE, ";
                lcSql += "'" + tdStartDate.ToString("yyMMdd") + "' AS SETTLMENTNO, A.CLIENTCODE,   b.CLIENTNAME, ";
                lcSql += "A.CERTIFICATENO, A.REGISTRATIONNAME, A.QUANTITY,B.CLIENTBOID,A.UNIQUEID AS UID_INSP_CLIENTSTOCK,A.FIRMNUMBER,'OPENING BALANCE' AS TRANSACTIONTYPE ";
                lcSql += ", CASE WHEN B.CLIENTCATEGORYINTERNALCODE='CC' THEN 'BANK OABO' ELSE '' END AS CLIENTCATEGORYINTERNALCODE ";
                lcSql += "FROM UV_INSP_CLIENTOB A INNER JOIN UV_INSP_CLIENT B ON A.FIRMNUMBER=B.FIRMNUMBER AND A.CLIENTCODE=B.CLIENTCODE ";
                lcSql += "AND A.FIRMNUMBER=:pFirmnumber ";
                lcSql += "AND TO_DATE(A.OBDATE)=TO_DATE('" + tdStartDate.ToString("dd/MMM/yyyy") + "') ";
                lcSql += "INNER JOIN UV_INSP_SECURITY C ON C.FIRMNUMBER=A.FIRMNUMBER AND C.SCRIPCODE=A.SCRIPCODE ";
                lcSql += lcConditionforclientfilter.Replace("CLIENTCODE", "A.CLIENTCODE").Replace("A.A.CLIENTCODE", "A.CLIENTCODE");

                if (string.IsNullOrEmpty(tcClientfilter))
                {
                    if (!string.IsNullOrEmpty(tcStartclientcode))
                    {
                        if (!string.IsNullOrEmpty(tcEndclientcode))
                        {
                            lcSql = lcSql + " AND A.CLIENTCODE BETWEEN :pStartclientcode AND :pEndclientcode ";
                        }
                    }
                }

                // This is an anti-join. Subquery D lists firm, client, scrip and OB date for every
                // OB-type row traded on the start date in either stock view, and rows of A that
                // find a match are dropped by the WHERE below.
                lcSql += " LEFT JOIN ( SELECT A.FIRMNUMBER,A.CLIENTCODE,A.SCRIPCODE,OBDATE,A.TRANSACTIONTYPE ";
                lcSql += "             FROM UV_INSP_CLIENTSTOCK A  ";
                // The subquery has no firm parameter of its own. Firm separation comes only from
                // the FIRMNUMBER equality in the ON clause further down.
                lcSql += "             WHERE A.TRANSACTIONTYPE IN ('OB') AND TO_DATE(A.TRADEDATE)=TO_DATE('" + tdStartDate.ToString("dd/MMM/yyyy") + "') ";
                // The fragment is appended here without the Replace chain. The text is identical
                // either way, because the fragment already qualifies the column with A.
                lcSql += lcConditionforclientfilter ;

                if (string.IsNullOrEmpty(tcClientfilter))
                {
                    if (!string.IsNullOrEmpty(tcStartclientcode))
                    {
                        if (!string.IsNullOrEmpty(tcEndclientcode))
                        {
                            lcSql = lcSql + " AND A.CLIENTCODE BETWEEN :pStartclientcode AND :pEndclientcode ";
                        }
                    }
                }

                // Plain UNION here removes duplicate keys between the two stock views, so each
                // opening balance meets at most one D row.
                lcSql += "             UNION ";
                lcSql += "             SELECT A.FIRMNUMBER,A.CLIENTCODE,A.SCRIPCODE,OBDATE,A.TRANSACTIONTYPE ";
                lcSql += "             FROM UV_INSP_CLIENTSTOCKHISTORY A  ";
                lcSql += "             WHERE A.TRANSACTIONTYPE IN ('OB') AND TO_DATE(A.TRADEDATE)=TO_DATE('" + tdStartDate.ToString("dd/MMM/yyyy") + "') ";
                lcSql += lcConditionforclientfilter ;

                if (string.IsNullOrEmpty(tcClientfilter))
                {
                    if (!string.IsNullOrEmpty(tcStartclientcode))
                    {
                        if (!string.IsNullOrEmpty(tcEndclientcode))
                        {
                            lcSql = lcSql + " AND A.CLIENTCODE BETWEEN :pStartclientcode AND :pEndclientcode ";
                        }
                    }
                }

                // Matching includes OBDATE compared directly, without TO_DATE. A balance is
                // excluded only when D's OBDATE equals A's value exactly.
                lcSql += ") D ON A.FIRMNUMBER=D.FIRMNUMBER AND A.CLIENTCODE=D.CLIENTCODE AND A.SCRIPCODE=D.SCRIPCODE AND A.OBDATE=D.OBDATE ";
                // Keeps only the balances for which no D row matched, which is what leaves
                // D.CLIENTCODE null.
                lcSql += "WHERE D.CLIENTCODE IS NULL ";
                // The client filter and range are repeated here in the WHERE clause, after the
                // anti-join condition.
                lcSql += lcConditionforclientfilter.Replace("CLIENTCODE", "A.CLIENTCODE").Replace("A.A.CLIENTCODE", "A.CLIENTCODE");

                if (string.IsNullOrEmpty(tcClientfilter))
                {
                    if (!string.IsNullOrEmpty(tcStartclientcode))
                    {
                        if (!string.IsNullOrEmpty(tcEndclientcode))
                        {
                            lcSql = lcSql + " AND A.CLIENTCODE BETWEEN :pStartclientcode AND :pEndclientcode ";
                        }
                    }
                }

                lcSql += "             UNION ALL  ";
                // The fifth branch takes start-date opening balances from the history view again.
                // This time it drops any balance whose firm, scrip and registration name have a
                // purchase, sale or transfer row in either stock view.
                lcSql += "            SELECT C.MAINGROUPNAME, C.SCRIPTDESC, C.CAPITALALLOCATIONAMOUNT,  ";
                lcSql += "             A.SCRIPCODE,'OB' AS TRANSACTIONTYPE,TO_DATE('" + tdStartDate.ToString("dd/MMM/yyyy") + "') AS TRADEDATE,  ";
                lcSql += "             '" + tdStartDate.ToString("yyMMdd") + "' AS SETTLMENTNO, A.CLIENTCODE,   B.CLIENTNAME,  ";
                lcSql += "             A.CERTIFICATENO, A.REGISTRATIONNAME, A.QUANTITY,B.CLIENTBOID,A.UNIQUEID AS UID_INSP_CLIENTSTOCK,A.FIRMNUMBER,'OPENING BALANCE' AS TRANSACTIONTYPE ";
                lcSql += "             , CASE WHEN B.CLIENTCATEGORYINTERNALCODE='CC' THEN 'BANK OABO' ELSE '' END AS CLIENTCATEGORYINTERNALCODE ";
                lcSql += "             FROM UV_INSP_CLIENTOBHISTORY A INNER JOIN UV_INSP_CLIENT B ON A.FIRMNUMBER=B.FIRMNUMBER AND A.CLIENTCODE=B.CLIENTCODE  ";
                lcSql += "             AND A.FIRMNUMBER=:pFirmnumber ";
                lcSql += "             AND TO_DATE(A.OBDATE)=TO_DATE('" + tdStartDate.ToString("dd/MMM/yyyy") + "') ";
                lcSql += "             INNER JOIN UV_INSP_SECURITY C ON C.FIRMNUMBER=A.FIRMNUMBER AND C.SCRIPCODE=A.SCRIPCODE  ";
                lcSql += lcConditionforclientfilter.Replace("CLIENTCODE", "A.CLIENTCODE").Replace("A.A.CLIENTCODE", "A.CLIENTCODE");

                if (string.IsNullOrEmpty(tcClientfilter))
                {
                    if (!string.IsNullOrEmpty(tcStartclientcode))
                    {
                        if (!string.IsNullOrEmpty(tcEndclientcode))
                        {
                            lcSql = lcSql + " AND A.CLIENTCODE BETWEEN :pStartclientcode AND :pEndclientcode ";
                        }
                    }
                }

                // This subquery D has no date limit, so a matching transaction on any date removes
                // the balance. The client restriction inside it narrows which transactions count.
                lcSql += "            LEFT JOIN ( SELECT A.FIRMNUMBER,A.REGISTRATIONNAME,A.SCRIPCODE ";
                lcSql += "                        FROM UV_INSP_CLIENTSTOCK A  ";
                lcSql += "                        WHERE A.TRANSACTIONTYPE IN ('PU','SA','TO','TI')  ";
                lcSql += lcConditionforclientfilter;

                if (string.IsNullOrEmpty(tcClientfilter))
                {
                    if (!string.IsNullOrEmpty(tcStartclientcode))
                    {
                        if (!string.IsNullOrEmpty(tcEndclientcode))
                        {
                            lcSql = lcSql + " AND A.CLIENTCODE BETWEEN :pStartclientcode AND :pEndclientcode ";
                        }
                    }
                }

                lcSql += "                        UNION ";
                lcSql += "                        SELECT A.FIRMNUMBER,A.REGISTRATIONNAME,A.SCRIPCODE ";
                lcSql += "                        FROM UV_INSP_CLIENTSTOCKHISTORY A  ";
                lcSql += "                        WHERE A.TRANSACTIONTYPE IN ('PU','SA','TO','TI')  ";
                lcSql += lcConditionforclientfilter;

                if (string.IsNullOrEmpty(tcClientfilter))
                {
                    if (!string.IsNullOrEmpty(tcStartclientcode))
                    {
                        if (!string.IsNullOrEmpty(tcEndclientcode))
                        {
                            lcSql = lcSql + " AND A.CLIENTCODE BETWEEN :pStartclientcode AND :pEndclientcode ";
                        }
                    }
                }

                // Matching uses registration name rather than client code. A balance with a null
                // registration name never equals a D row, so it is never excluded by this join.
                lcSql += ") D ON A.FIRMNUMBER=D.FIRMNUMBER AND A.SCRIPCODE=D.SCRIPCODE AND A.REGISTRATIONNAME=D.REGISTRATIONNAME ";
                // Keeps only balances with no matching transaction, which is signalled by
                // D.SCRIPCODE being null.
                lcSql += "WHERE D.SCRIPCODE IS NULL ";
                lcSql += lcConditionforclientfilter.Replace("CLIENTCODE", "A.CLIENTCODE").Replace("A.A.CLIENTCODE", "A.CLIENTCODE");

                if (string.IsNullOrEmpty(tcClientfilter))
                {
                    if (!string.IsNullOrEmpty(tcStartclientcode))
                    {
                        if (!string.IsNullOrEmpty(tcEndclientcode))
                        {
                            lcSql = lcSql + " AND A.CLIENTCODE BETWEEN :pStartclientcode AND :pEndclientcode ";
                        }
                    }
                }

                lcSql += "UNION ALL  ";
                // The sixth branch applies the same transaction-based exclusion to start-date
                // balances from UV_INSP_CLIENTOB.
                lcSql += "             SELECT  C.MAINGROUPNAME, C.SCRIPTDESC, C.CAPITALALLOCATIONAMOUNT,  ";
                lcSql += "             A.SCRIPCODE,'OB' AS TRANSACTIONTYPE,TO_DATE('" + tdStartDate.ToString("dd/MMM/yyyy") + "') AS TRADEDATE,  ";
                lcSql += "             '" + tdStartDate.ToString("yyMMdd") + "' AS SETTLMENTNO, A.CLIENTCODE,   B.CLIENTNAME,  ";
                lcSql += "             A.CERTIFICATENO, A.REGISTRATIONNAME, A.QUANTITY,B.CLIENTBOID,A.UNIQUEID AS UID_INSP_CLIENTSTOCK,A.FIRMNUMBER,'OPENING BALANCE' AS TRANSACTIONTYPE  ";
                lcSql += "             , CASE WHEN B.CLIENTCATEGORYINTERNALCODE='CC' THEN 'BANK OABO' ELSE '' END AS CLIENTCATEGORYINTERNALCODE ";
                lcSql += "             FROM UV_INSP_CLIENTOB A INNER JOIN UV_INSP_CLIENT B ON A.FIRMNUMBER=B.FIRMNUMBER AND A.CLIENTCODE=B.CLIENTCODE  ";
                lcSql += "             AND A.FIRMNUMBER=:pFirmnumber ";
                lcSql += "             AND TO_DATE(A.OBDATE)=TO_DATE('" + tdStartDate.ToString("dd/MMM/yyyy") + "') ";
                lcSql += "             INNER JOIN UV_INSP_SECURITY C ON C.FIRMNUMBER=A.FIRMNUMBER AND C.SCRIPCODE=A.SCRIPCODE  ";
                lcSql += lcConditionforclientfilter.Replace("CLIENTCODE", "A.CLIENTCODE").Replace("A.A.CLIENTCODE", "A.CLIENTCODE");

                if (string.IsNullOrEmpty(tcClientfilter))
                {
                    if (!string.IsNullOrEmpty(tcStartclientcode))
                    {
                        if (!string.IsNullOrEmpty(tcEndclientcode))
                        {
                            lcSql = lcSql + " AND A.CLIENTCODE BETWEEN :pStartclientcode AND :pEndclientcode ";
                        }
                    }
                }

                // Same transaction list as the previous branch's subquery, built from both stock
                // views with the same client restriction.
                lcSql += "             LEFT JOIN ( SELECT A.FIRMNUMBER,A.REGISTRATIONNAME,A.SCRIPCODE  ";
                lcSql += "                         FROM UV_INSP_CLIENTSTOCK A  ";
                lcSql += "                         WHERE A.TRANSACTIONTYPE IN ('PU','SA','TO','TI') ";
                lcSql += lcConditionforclientfilter;

                if (string.IsNullOrEmpty(tcClientfilter))
                {
                    if (!string.IsNullOrEmpty(tcStartclientcode))
                    {
                        if (!string.IsNullOrEmpty(tcEndclientcode))
                        {
                            lcSql = lcSql + " AND A.CLIENTCODE BETWEEN :pStartclientcode AND :pEndclientcode ";
                        }
                    }
                }

                lcSql += "                         UNION ";
                lcSql += "                         SELECT A.FIRMNUMBER,A.REGISTRATIONNAME,A.SCRIPCODE ";
                lcSql += "                         FROM UV_INSP_CLIENTSTOCKHISTORY A  ";
                lcSql += "                         WHERE A.TRANSACTIONTYPE IN ('PU','SA','TO','TI') ";
                lcSql += lcConditionforclientfilter;

                if (string.IsNullOrEmpty(tcClientfilter))
                {
                    if (!string.IsNullOrEmpty(tcStartclientcode))
                    {
                        if (!string.IsNullOrEmpty(tcEndclientcode))
                        {
                            lcSql = lcSql + " AND A.CLIENTCODE BETWEEN :pStartclientcode AND :pEndclientcode ";
                        }
                    }
                }

                lcSql += ") D ON A.FIRMNUMBER=D.FIRMNUMBER AND A.SCRIPCODE=D.SCRIPCODE AND A.REGISTRATIONNAME=D.REGISTRATIONNAME ";
                lcSql += "WHERE D.SCRIPCODE IS NULL ";
                lcSql += lcConditionforclientfilter.Replace("CLIENTCODE", "A.CLIENTCODE").Replace("A.A.CLIENTCODE", "A.CLIENTCODE");

                if (string.IsNullOrEmpty(tcClientfilter))
                {
                    if (!string.IsNullOrEmpty(tcStartclientcode))
                    {
                        if (!string.IsNullOrEmpty(tcEndclientcode))
                        {
                            lcSql = lcSql + " AND A.CLIENTCODE BETWEEN :pStartclientcode AND :pEndclientcode ";
                        }
                    }
                }

                lcSql += "UNION ALL  ";
                // The seventh branch selects period transactions from the history view with the
                // same conditions as the second branch. Under UNION ALL those rows are returned
                // again.
                lcSql += "SELECT C.MAINGROUPNAME, C.SCRIPTDESC, C.CAPITALALLOCATIONAMOUNT,  ";
                lcSql += "A.SCRIPCODE, A.TRANSACTIONTYPE, A.TRADEDATE,A.SETTLEMENTNO, A.CLIENTCODE,  ";
                lcSql += "B.CLIENTNAME, A.CERTIFICATENO, A.REGISTRATIONNAME, A.QUANTITY,B.CLIENTBOID,  ";
                lcSql += "A.UID_INSP_CLIENTSTOCKHISTORY AS UID_INSP_CLIENTSTOCK,A.FIRMNUMBER, CASE WHEN A.TRANSACTIONTYPE='PU' THEN 'PURCHASE'  ";
                lcSql += "WHEN A.TRANSACTIONTYPE='SA' THEN 'SALE' WHEN A.TRANSACTIONTYPE='TI' THEN 'TRANSFER IN'  ";
                lcSql += "WHEN A.TRANSACTIONTYPE='TO' THEN 'TRANSFER OUT' ELSE A.TRANSACTIONTYPE END AS TRANSACTIONTYPE, ";
                lcSql += "CASE WHEN B.CLIENTCATEGORYINTERNALCODE='CC' THEN 'BANK OABO' ELSE '' END AS CLIENTCATEGORYINTERNALCODE ";
                lcSql += "FROM UV_INSP_CLIENTSTOCKHISTORY A INNER JOIN UV_INSP_CLIENT B ON A.FIRMNUMBER=B.FIRMNUMBER AND A.CLIENTCODE=B.CLIENTCODE  ";
                lcSql += "AND A.FIRMNUMBER=:pFirmnumber ";
                lcSql += "AND TO_DATE(A.TRADEDATE) BETWEEN TO_DATE('" + tdStartDate.ToString("dd/MMM/yyyy") + "') AND TO_DATE('" + tdEndDate.ToString("dd/MMM/yyyy") + "') ";
                lcSql += "INNER JOIN UV_INSP_SECURITY C ON C.FIRMNUMBER=A.FIRMNUMBER AND C.SCRIPCODE=A.SCRIPCODE  ";
                lcSql += lcConditionforclientfilter.Replace("CLIENTCODE", "A.CLIENTCODE").Replace("A.A.CLIENTCODE", "A.CLIENTCODE");

                if (string.IsNullOrEmpty(tcClientfilter))
                {
                    if (!string.IsNullOrEmpty(tcStartclientcode))
                    {
                        if (!string.IsNullOrEmpty(tcEndclientcode))
                        {
                            lcSql = lcSql + " AND A.CLIENTCODE BETWEEN :pStartclientcode AND :pEndclientcode ";
                        }
                    }
                }

                lcSql += "  UNION ALL  ";
                // The eighth branch reads history opening balances recorded on the end date. It
                // still labels them 'OPENING BALANCE' and shows the start date and start-date
                // settlement.
                lcSql += "SELECT C.MAINGROUPNAME, C.SCRIPTDESC, C.CAPITALALLOCATIONAMOUNT,  ";
                lcSql += "A.SCRIPCODE,'OB' AS TRANSACTIONTYPE,TO_DATE('" + tdStartDate.ToString("dd/MMM/yyyy") + "') AS TRADEDATE,  ";
                lcSql += "'" + tdStartDate.ToString("yyMMdd") + "' AS SETTLMENTNO, A.CLIENTCODE,   B.CLIENTNAME,  ";
                lcSql += "A.CERTIFICATENO, A.REGISTRATIONNAME, A.QUANTITY,B.CLIENTBOID,A.UNIQUEID AS UID_INSP_CLIENTSTOCK,A.FIRMNUMBER,'OPENING BALANCE' AS TRANSACTIONTYPE  ";
                lcSql += ",CASE WHEN B.CLIENTCATEGORYINTERNALCODE='CC' THEN 'BANK OABO' ELSE '' END AS CLIENTCATEGORYINTERNALCODE ";
                lcSql += "FROM UV_INSP_CLIENTOBHISTORY A INNER JOIN UV_INSP_CLIENT B ON A.FIRMNUMBER=B.FIRMNUMBER AND A.CLIENTCODE=B.CLIENTCODE  ";
                lcSql += "AND A.FIRMNUMBER=:pFirmnumber ";
                // The view is matched on the end date, while the date and settlement written above
                // come from the start date.
                lcSql += "AND TO_DATE(A.OBDATE)=TO_DATE('" + tdEndDate.ToString("dd/MMM/yyyy") + "') ";
                lcSql += "INNER JOIN UV_INSP_SECURITY C ON C.FIRMNUMBER=A.FIRMNUMBER AND C.SCRIPCODE=A.SCRIPCODE  ";
                lcSql += lcConditionforclientfilter.Replace("CLIENTCODE", "A.CLIENTCODE").Replace("A.A.CLIENTCODE", "A.CLIENTCODE");

                if (string.IsNullOrEmpty(tcClientfilter))
                {
                    if (!string.IsNullOrEmpty(tcStartclientcode))
                    {
                        if (!string.IsNullOrEmpty(tcEndclientcode))
                        {
                            lcSql = lcSql + " AND A.CLIENTCODE BETWEEN :pStartclientcode AND :pEndclientcode ";
                        }
                    }
                }

                lcSql += "UNION ALL ";
                // The ninth branch selects period transactions from the current stock view with
                // the same conditions as the first branch.
                lcSql += "SELECT C.MAINGROUPNAME, C.SCRIPTDESC, C.CAPITALALLOCATIONAMOUNT,  ";
                lcSql += "A.SCRIPCODE, A.TRANSACTIONTYPE, A.TRADEDATE,A.SETTLEMENTNO, A.CLIENTCODE,  ";
                lcSql += "B.CLIENTNAME, A.CERTIFICATENO, A.REGISTRATIONNAME, A.QUANTITY,B.CLIENTBOID,  ";
                lcSql += "A.UID_INSP_CLIENTSTOCK AS UID_INSP_CLIENTSTOCK,A.FIRMNUMBER, CASE WHEN A.TRANSACTIONTYPE='PU' THEN 'PURCHASE'  ";
                lcSql += "WHEN A.TRANSACTIONTYPE='SA' THEN 'SALE' WHEN A.TRANSACTIONTYPE='TI' THEN 'TRANSFER IN'  ";
                lcSql += "WHEN A.TRANSACTIONTYPE='TO' THEN 'TRANSFER OUT' ELSE A.TRANSACTIONTYPE END AS TRANSACTIONTYPE, ";
                lcSql += "CASE WHEN B.CLIENTCATEGORYINTERNALCODE='CC' THEN 'BANK OABO' ELSE '' END AS CLIENTCATEGORYINTERNALCODE ";
                lcSql += "FROM UV_INSP_CLIENTSTOCK A INNER JOIN UV_INSP_CLIENT B ON A.FIRMNUMBER=B.FIRMNUMBER AND A.CLIENTCODE=B.CLIENTCODE  ";
                lcSql += "AND A.FIRMNUMBER=:pFirmnumber ";
                lcSql += "AND TO_DATE(A.TRADEDATE) BETWEEN TO_DATE('" + tdStartDate.ToString("dd/MMM/yyyy") + "') AND TO_DATE('" + tdEndDate.ToString("dd/MMM/yyyy") + "') ";
                lcSql += "INNER JOIN UV_INSP_SECURITY C ON C.FIRMNUMBER=A.FIRMNUMBER AND C.SCRIPCODE=A.SCRIPCODE  ";
                lcSql += lcConditionforclientfilter.Replace("CLIENTCODE", "A.CLIENTCODE").Replace("A.A.CLIENTCODE", "A.CLIENTCODE");

                if (string.IsNullOrEmpty(tcClientfilter))
                {
                    if (!string.IsNullOrEmpty(tcStartclientcode))
                    {
                        if (!string.IsNullOrEmpty(tcEndclientcode))
                        {
                            lcSql = lcSql + " AND A.CLIENTCODE BETWEEN :pStartclientcode AND :pEndclientcode ";
                        }
                    }
                }

                lcSql += "UNION ALL  ";
                // The tenth branch repeats the history-view period selection a third time with
                // identical conditions.
                lcSql += "SELECT C.MAINGROUPNAME, C.SCRIPTDESC, C.CAPITALALLOCATIONAMOUNT,  ";
                lcSql += "A.SCRIPCODE, A.TRANSACTIONTYPE, A.TRADEDATE,A.SETTLEMENTNO, A.CLIENTCODE,  ";
                lcSql += "B.CLIENTNAME, A.CERTIFICATENO, A.REGISTRATIONNAME, A.QUANTITY,B.CLIENTBOID,  ";
                lcSql += "A.UID_INSP_CLIENTSTOCKHISTORY AS UID_INSP_CLIENTSTOCK,A.FIRMNUMBER, CASE WHEN A.TRANSACTIONTYPE='PU' THEN 'PURCHASE'  ";
                lcSql += "WHEN A.TRANSACTIONTYPE='SA' THEN 'SALE' WHEN A.TRANSACTIONTYPE='TI' THEN 'TRANSFER IN'  ";
                lcSql += "WHEN A.TRANSACTIONTYPE='TO' THEN 'TRANSFER OUT' ELSE A.TRANSACTIONTYPE END AS TRANSACTIONTYPE, ";
                lcSql += "CASE WHEN B.CLIENTCATEGORYINTERNALCODE='CC' THEN 'BANK OABO' ELSE '' END AS CLIENTCATEGORYINTERNALCODE ";
                lcSql += "FROM UV_INSP_CLIENTSTOCKHISTORY A INNER JOIN UV_INSP_CLIENT B ON A.FIRMNUMBER=B.FIRMNUMBER AND A.CLIENTCODE=B.CLIENTCODE  ";
                lcSql += "AND A.FIRMNUMBER=:pFirmnumber ";
                lcSql += "AND TO_DATE(A.TRADEDATE) BETWEEN TO_DATE('" + tdStartDate.ToString("dd/MMM/yyyy") + "') AND TO_DATE('" + tdEndDate.ToString("dd/MMM/yyyy") + "') ";
                lcSql += "INNER JOIN UV_INSP_SECURITY C ON C.FIRMNUMBER=A.FIRMNUMBER AND C.SCRIPCODE=A.SCRIPCODE  ";
                lcSql += lcConditionforclientfilter.Replace("CLIENTCODE", "A.CLIENTCODE").Replace("A.A.CLIENTCODE", "A.CLIENTCODE");

                if (string.IsNullOrEmpty(tcClientfilter))
                {
                    if (!string.IsNullOrEmpty(tcStartclientcode))
                    {
                        if (!string.IsNullOrEmpty(tcEndclientcode))
                        {
                            lcSql = lcSql + " AND A.CLIENTCODE BETWEEN :pStartclientcode AND :pEndclientcode ";
                        }
                    }
                }

                lcSql += "UNION ALL ";
                // The eleventh branch reads history balances on the end date as closing balances.
                // It keeps the code 'OB' but uses the end date and the label 'CLOSING BALANCE'.
                lcSql += "SELECT C.MAINGROUPNAME, C.SCRIPTDESC, C.CAPITALALLOCATIONAMOUNT, ";
                lcSql += "A.SCRIPCODE,'OB' AS TRANSACTIONTYPE,TO_DATE('" + tdEndDate.ToString("dd/MMM/yyyy") + "') AS TRADEDATE, ";
                // The settlement column is the end date as yyMMdd, so 31 March 2024 gives
                // '240331'.
                lcSql += "'" + tdEndDate.ToString("yyMMdd") + "' AS SETTLMENTNO, A.CLIENTCODE,   B.CLIENTNAME, ";
                lcSql += "A.CERTIFICATENO, A.REGISTRATIONNAME, A.QUANTITY,B.CLIENTBOID,A.UNIQUEID AS UID_INSP_CLIENTSTOCK,A.FIRMNUMBER,'CLOSING BALANCE' AS TRANSACTIONTYPE ";
                lcSql += ", CASE WHEN B.CLIENTCATEGORYINTERNALCODE='CC' THEN 'BANK OABO' ELSE '' END AS CLIENTCATEGORYINTERNALCODE ";
                lcSql += "FROM UV_INSP_CLIENTOBHISTORY A INNER JOIN UV_INSP_CLIENT B ON A.FIRMNUMBER=B.FIRMNUMBER AND A.CLIENTCODE=B.CLIENTCODE ";
                lcSql += "AND A.FIRMNUMBER=:pFirmnumber ";
                lcSql += "AND TO_DATE(A.OBDATE)=TO_DATE('" + tdEndDate.ToString("dd/MMM/yyyy") + "')  ";
                lcSql += "INNER JOIN UV_INSP_SECURITY C ON C.FIRMNUMBER=A.FIRMNUMBER AND C.SCRIPCODE=A.SCRIPCODE ";
                lcSql += lcConditionforclientfilter.Replace("CLIENTCODE", "A.CLIENTCODE").Replace("A.A.CLIENTCODE", "A.CLIENTCODE");

                if (string.IsNullOrEmpty(tcClientfilter))
                {
                    if (!string.IsNullOrEmpty(tcStartclientcode))
                    {
                        if (!string.IsNullOrEmpty(tcEndclientcode))
                        {
                            lcSql = lcSql + " AND A.CLIENTCODE BETWEEN :pStartclientcode AND :pEndclientcode ";
                        }
                    }
                }

                lcSql += "UNION ALL  ";
                // The twelfth branch adds end-date closing balances from UV_INSP_CLIENTOB with the
                // same columns as the previous branch.
                lcSql += "SELECT C.MAINGROUPNAME, C.SCRIPTDESC, C.CAPITALALLOCATIONAMOUNT,  ";
                lcSql += "A.SCRIPCODE,'OB' AS TRANSACTIONTYPE,TO_DATE('" + tdEndDate.ToString("dd/MMM/yyyy") + "') AS TRADEDATE,  ";
                lcSql += "'" + tdEndDate.ToString("yyMMdd") + "' AS SETTLMENTNO, A.CLIENTCODE,   B.CLIENTNAME,  ";
                lcSql += "A.CERTIFICATENO, A.REGISTRATIONNAME, A.QUANTITY,B.CLIENTBOID,A.UNIQUEID AS UID_INSP_CLIENTSTOCK,A.FIRMNUMBER,'CLOSING BALANCE' AS TRANSACTIONTYPE  ";
                lcSql += "             , CASE WHEN B.CLIENTCATEGORYINTERNALCODE='CC' THEN 'BANK OABO' ELSE '' END AS CLIENTCATEGORYINTERNALCODE ";
                lcSql += "FROM UV_INSP_CLIENTOB A INNER JOIN UV_INSP_CLIENT B ON A.FIRMNUMBER=B.FIRMNUMBER AND A.CLIENTCODE=B.CLIENTCODE  ";
                lcSql += "AND A.FIRMNUMBER=:pFirmnumber ";
                lcSql += "AND TO_DATE(A.OBDATE)=TO_DATE('" + tdEndDate.ToString("dd/MMM/yyyy") + "') ";
                lcSql += "INNER JOIN UV_INSP_SECURITY C ON C.FIRMNUMBER=A.FIRMNUMBER AND C.SCRIPCODE=A.SCRIPCODE  ";
                lcSql += lcConditionforclientfilter.Replace("CLIENTCODE", "A.CLIENTCODE").Replace("A.A.CLIENTCODE", "A.CLIENTCODE");

                if (string.IsNullOrEmpty(tcClientfilter))
                {
                    if (!string.IsNullOrEmpty(tcStartclientcode))
                    {
                        if (!string.IsNullOrEmpty(tcEndclientcode))
                        {
                            lcSql = lcSql + " AND A.CLIENTCODE BETWEEN :pStartclientcode AND :pEndclientcode ";
                        }
                    }
                }

                lcSql += "             UNION ALL  ";
                // The last branch reads history-view rows whose OBDATE is the end date. It takes
                // the type code from OBTYPE, the date from OBDATE and the unique id from
                // UID_OPENINGBALCLIENTSTOCK, leaves the settlement empty and uses the label
                // 'CLOSING BALANCE'.
                lcSql += "             SELECT C.MAINGROUPNAME, C.SCRIPTDESC, C.CAPITALALLOCATIONAMOUNT,  ";
                lcSql += "             A.SCRIPCODE, A.OBTYPE AS TRANSACTIONTYPE,A.OBDATE AS TRADEDATE,'' AS SETTLMENTNO, A.CLIENTCODE,  ";
                lcSql += "             B.CLIENTNAME, A.CERTIFICATENO, A.REGISTRATIONNAME, A.QUANTITY,B.CLIENTBOID,  ";
                lcSql += "             A.UID_OPENINGBALCLIENTSTOCK AS UID_INSP_CLIENTSTOCK,A.FIRMNUMBER,'CLOSING BALANCE' AS TRANSACTIONTYPE  ";
                lcSql += "             , CASE WHEN B.CLIENTCATEGORYINTERNALCODE='CC' THEN 'BANK OABO' ELSE '' END AS CLIENTCATEGORYINTERNALCODE ";
                lcSql += "             FROM UV_INSP_CLIENTSTOCKHISTORY A INNER JOIN UV_INSP_CLIENT B ON A.FIRMNUMBER=B.FIRMNUMBER AND A.CLIENTCODE=B.CLIENTCODE  ";
                lcSql += "             AND A.FIRMNUMBER=:pFirmnumber ";
                // Only purchase, sale and transfer rows qualify for this branch. The end-date
                // match is on OBDATE, not TRADEDATE.
                lcSql += "             AND TO_DATE(A.OBDATE)=TO_DATE('" + tdEndDate.ToString("dd/MMM/yyyy") + "') AND A.TRANSACTIONTYPE IN ('PU','SA','TO','TI')  ";
                lcSql += "             INNER JOIN UV_INSP_SECURITY C ON C.FIRMNUMBER=A.FIRMNUMBER AND C.SCRIPCODE=A.SCRIPCODE  ";
                lcSql += lcConditionforclientfilter.Replace("CLIENTCODE", "A.CLIENTCODE").Replace("A.A.CLIENTCODE", "A.CLIENTCODE");

                if (string.IsNullOrEmpty(tcClientfilter))
                {
                    if (!string.IsNullOrEmpty(tcStartclientcode))
                    {
                        if (!string.IsNullOrEmpty(tcEndclientcode))
                        {
                            lcSql = lcSql + " AND A.CLIENTCODE BETWEEN :pStartclientcode AND :pEndclientcode ";
                        }
                    }
                }

                // A new adapter replaces whatever the shared object held before. Any other code
                // using moDataadapter afterwards sees this query's command.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                // Oracle commands bind by position unless told otherwise. Binding by name lets one
                // parameter object fill every repeated :pFirmnumber and client placeholder;
                // positional binding would need one value per occurrence in order.
                loLdcommon.moDataadapter.SelectCommand.BindByName = true;
                // The firm comes from the shared object, so the caller cannot choose a firm
                // through this method's arguments.
                loLdcommon.moDataadapter.SelectCommand.Parameters.Add("pFirmnumber", loLdcommon.gcFirmnumber);
                // Values are added under the same index-based names generated earlier, pairing
                // :pClientfilter0 with the first cleaned code and so on.
                if (!string.IsNullOrEmpty(tcClientfilter))
                {
                    for (int i = 0; i < laClientcodes.Length; i++)
                    {
                        loLdcommon.moDataadapter.SelectCommand.Parameters.Add("pClientfilter" + i.ToString(), laClientcodes[i]);
                    }
                }
                // This condition must stay identical to the one used while building the SQL. If a
                // placeholder appears in the text without a bound value, Oracle raises an error,
                // which lands in the catch block below.
                if (string.IsNullOrEmpty(tcClientfilter) && !string.IsNullOrEmpty(tcStartclientcode) && !string.IsNullOrEmpty(tcEndclientcode))
                {
                    loLdcommon.moDataadapter.SelectCommand.Parameters.Add("pStartclientcode", tcStartclientcode);
                    loLdcommon.moDataadapter.SelectCommand.Parameters.Add("pEndclientcode", tcEndclientcode);
                }
                // Fill opens no connection here, since it was already open, and executes the whole
                // union in one round trip.
                int ldnRows = loLdcommon.moDataadapter.Fill(loDatatableclientstock);
       
                // On success the error message field carries a status text, for example "Total No.
                // of Rows:42", so callers read it as a message rather than as a failure flag.
                loLdcommon.gcErrormessage = "Total No. of Rows:" + loDatatableclientstock.Rows.Count.ToString();

                // The connection is left open on success, unlike the failure paths.
                return loDatatableclientstock;
            }
            catch (Exception ex)
            {
                // Starts from 0 so the reported line stays 0 when the stack trace carries no line
                // information.
                ldnLineNo = 0;
                // The pattern needs the trace to end with ":line" followed by digits, which
                // happens only when line information is available for the last frame.
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, @":line\s\d+$") == true)
                {
                    if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @":line\s\d+$").Index > 0)
                        ldnLineNo = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf(@":line", 0) + 6));
                }

                // The text labelled as the class actually reports the current method's name,
                // getregisterofsecurities, followed by the parsed line number.
                loLdcommon.gcErrormessage = "Error Message:" + ex.Message + Environment.NewLine + "Error in Class " + System.Reflection.MethodBase.GetCurrentMethod().Name
                                            + " Line No. " + ldnLineNo;

                // Any failure closes the shared connection, so the next call returns null at the
                // first check unless the caller reopens it.
                if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }

                // The log receives the method name, the stack trace, the composed message, the
                // firm number, the user id joined directly with the login IP address, and the SQL
                // text built so far.
                loLdcommon.WriteToErrorLog("Error in Class : " + System.Reflection.MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, lcSql);
                // Null is the only failure signal returned. Callers must check for it and read
                // gcErrormessage for the reason.
                return null;
            }
        }
    }
}
