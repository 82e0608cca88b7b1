/*
 * Builds one Oracle SELECT, runs it on the connection held by the shared ldclasslibrary object and
 * returns upfront stock rows for a client scope and a date or date range as a DataTable. The
 * detail rows come from STKSCRIPBILLABLES2 in two UNION ALL parts. They are followed by a 'SERVICE
 * TAX' row summed from CLIENTSERVICETAX and a 'TOTAL' row that sums the same parts again inside a
 * subquery. The branch and dealer restriction is read from the shared object's fields and spliced
 * into every part, with branch codes sent as named bind parameters. Results, errors and the
 * adapter used all go back through that shared object, and the connection is closed before
 * returning whenever it was found open.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.OleDb;
using System.Resources;
    namespace Inspection
    {
        /// <summary>
        /// This class is defined for reduction in the size of the ldsoapservice file
        /// </summary>
        public partial class Inspectionofbooksofaccounts
        {
            /// <summary>
            /// Returns the filled table, or null when the connection is not open, the process is
            /// 32-bit on a 64-bit OS, or any exception occurs; on null the reason is in
            /// loLdcommon.gcErrormessage. The caller must open loLdcommon.gcConn first, because
            /// this method only checks it and never opens it. Equal start and end dates select the
            /// single-day query, which also applies tnStocktimes; different dates select the range
            /// query.
            /// </summary>
            public DataTable getUpfrontstkbreakup(int tnEntiredates, DateTime tdStartdate, DateTime tdEnddate, string tcExchangefilter, Ldcommon.ldclasslibrary loLdcommon, int tnStocktimes)
            {
                // Starts empty and receives the rows from the adapter's Fill; the same object is
                // returned on success.
                DataTable loData = new DataTable();

                // Declared before the try block so the catch block can pass whatever SQL text was
                // built so far to the error log.
                String lcCommand = String.Empty;
                try
                {
                    // Returns null here without touching the connection, since it is not open;
                    // nothing else in this method opens it.
                    if (loLdcommon.gcConn.State != System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcErrormessage ="BDTE.LT_DB_CONNECTION_FAILED_ERRMSG"; // Connecting to the database failed. Check with the system administrator
                            return null;
                        }
                        else
                        {
                            // On a 32-bit OS this check passes straight through; only a 64-bit OS
                            // running this code in a 32-bit process is rejected, and the
                            // connection is closed before that return.
                            if (Environment.Is64BitOperatingSystem == true)
                            {
                                if (Environment.Is64BitProcess == false)
                                {
                                    loLdcommon.gcErrormessage = "ER.ER_CHECKWITH_ADM_32_UTILS";
                                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                                    {
                                        loLdcommon.gcConn.Close();
                                    }
                                    return null;
                                }
                            }
                            // Both filters start empty, so a scope with no branch restriction adds
                            // only spaces to the SQL and the query covers every branch of the
                            // firm.
                            String lcBranchcodeFilter = "";
                            String lcDealercodeFilter = "";
                            // Because BindByName is set on the command below, parameters match
                            // placeholders by name, not by list order, so the single FIRMNUMBER
                            // entry serves each :FIRMNUMBER placeholder in the text.
                            List<Oracle.ManagedDataAccess.Client.OracleParameter> loParameters = new List<Oracle.ManagedDataAccess.Client.OracleParameter>();
                            // A null firm number is bound as DBNull.Value instead of being left
                            // unset.
                            loParameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("FIRMNUMBER", (object)loLdcommon.gcFirmnumber ?? DBNull.Value));
                            //Get the list of all subbranches for consolidated senarios : Start here
                            if (loLdcommon.gcBranchid.Substring(0, 1).Equals("A"))
                            {
                                // The branch restriction applies only when gcBranchid starts with
                                // "A" and is not "A0000000"; every other id leaves
                                // lcBranchcodeFilter empty. An empty or null gcBranchid throws on
                                // the Substring call above and ends in the catch block, returning
                                // null.
                                if (loLdcommon.gcBranchid != "A0000000")
                                {
                                    // With gnSubho equal to 1 the scope is a list of sub-branches
                                    // from gaSubbranchho; any other value binds the single code in
                                    // gcBranchcode.
                                    if (loLdcommon.gnSubho == 1)
                                    {
                                        // Builds one bind name per sub-branch, :BRANCHCODE0,
                                        // :BRANCHCODE1 and so on, each bound to its array entry.
                                        // The first entry is always taken, and a later one only
                                        // while it is not blank. For {"B1","B2",""} the filter
                                        // becomes "AND BRANCH.BRANCHCODE IN
                                        // (:BRANCHCODE0,:BRANCHCODE1)". The closing bracket is
                                        // written on reaching a blank entry, or after the last
                                        // code when there is none.
                                        int i = 0;
                                        lcBranchcodeFilter = "AND BRANCH.BRANCHCODE IN (";
                                        for (i = 0; i <= loLdcommon.gaSubbranchho.Length - 1; i++)
                                        {
                                            lcBranchcodeFilter = lcBranchcodeFilter + ":BRANCHCODE" + i;
                                            loParameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("BRANCHCODE" + i, (object)loLdcommon.gaSubbranchho[i] ?? DBNull.Value));
                                            // The bounds check stops the look-ahead from indexing
                                            // past the last element. A null entry after the first
                                            // makes Trim throw, which is caught and returns null.
                                            if (i + 1 <= loLdcommon.gaSubbranchho.Length - 1)
                                            {
                                                if (loLdcommon.gaSubbranchho[i + 1].Trim() != String.Empty)
                                                {
                                                    lcBranchcodeFilter = lcBranchcodeFilter + ",";
                                                }
                                                else
                                                {
                                                    lcBranchcodeFilter = lcBranchcodeFilter + ")";
                                                    break;
                                                }
                                            }

                                        }
                                        if (!lcBranchcodeFilter.EndsWith(")"))
                                        {
                                            lcBranchcodeFilter = lcBranchcodeFilter + ")";
                                        }

                                        // The dealer list is added only when at least one of the
                                        // seven flags equals 1, and it is read from
                                        // gaSubbranchcode, a different array from the one used for
                                        // branches. Unlike branch codes these codes are written
                                        // into the SQL text as quoted literals, not bound. For
                                        // {"D1","D2"," "} the result is "AND DEALERS.DEALERCODE IN
                                        // ('D1','D2')".
                                        if ((loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 || loLdcommon.gnDealerfilter == 1 || loLdcommon.gnTeamleaderfilter == 1 || loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1 || loLdcommon.gnCurDealerfilter == 1))
                                        {
                                            // Resets the counter shared with the branch loop; the
                                            // for statement also reassigns it.
                                            i = 0;
                                            lcDealercodeFilter = lcDealercodeFilter + "AND DEALERS.DEALERCODE IN (";
                                            for (i = 0; i <= loLdcommon.gaSubbranchcode.Length - 1; i++)
                                            {
                                                // Each branch of this chain appends the same quoted
                                                // text, so the output does not depend on which flag
                                                // is set, only on at least one being set.
                                                if (loLdcommon.gnFamilyfilter == 1)
                                                {
                                                    lcDealercodeFilter = lcDealercodeFilter + "'" + loLdcommon.gaSubbranchcode[i] + "'";
                                                }
                                                else if (loLdcommon.gnSubFamilyfilter == 1)
                                                {
                                                    lcDealercodeFilter = lcDealercodeFilter + "'" + loLdcommon.gaSubbranchcode[i] + "'";
                                                }
                                                else if (loLdcommon.gnDealerfilter == 1)
                                                {
                                                    lcDealercodeFilter = lcDealercodeFilter + "'" + loLdcommon.gaSubbranchcode[i] + "'";
                                                }
                                                else if (loLdcommon.gnCurDealerfilter == 1)
                                                {
                                                    lcDealercodeFilter = lcDealercodeFilter + "'" + loLdcommon.gaSubbranchcode[i] + "'";
                                                }
                                                else if (loLdcommon.gnTeamleaderfilter == 1)
                                                {
                                                    lcDealercodeFilter = lcDealercodeFilter + "'" + loLdcommon.gaSubbranchcode[i] + "'";
                                                }
                                                else if (loLdcommon.gnIntroducerfilter == 1)
                                                {
                                                    lcDealercodeFilter = lcDealercodeFilter + "'" + loLdcommon.gaSubbranchcode[i] + "'";
                                                }
                                                else
                                                {
                                                    lcDealercodeFilter = lcDealercodeFilter + "'" + loLdcommon.gaSubbranchcode[i] + "'";
                                                }

                                                // Same look-ahead as the branch loop: a blank next
                                                // entry closes the list and ends the loop; a
                                                // non-blank one adds a comma.
                                                if (i + 1 <= loLdcommon.gaSubbranchcode.Length - 1)
                                                {
                                                    if (loLdcommon.gaSubbranchcode[i + 1].Trim() != String.Empty)
                                                    {
                                                        lcDealercodeFilter = lcDealercodeFilter + ",";
                                                    }
                                                    else
                                                    {
                                                        lcDealercodeFilter = lcDealercodeFilter + ")";
                                                        break;
                                                    }
                                                }

                                            }
                                            // Closes the list when the loop ran to the last entry
                                            // without meeting a blank one.
                                            if (!lcDealercodeFilter.EndsWith(")"))
                                            {
                                                lcDealercodeFilter = lcDealercodeFilter + ")";
                                            }
                                            // The dealer condition is appended after the branch
                                            // condition with a space, so rows must satisfy both.
                                            lcBranchcodeFilter = lcBranchcodeFilter + " " + lcDealercodeFilter;

                                        }
                                    }
                                    else
                                    {
                                        // Binds gcBranchcode, not gcBranchid; a null code is bound
                                        // as DBNull.Value.
                                        lcBranchcodeFilter = "AND BRANCH.BRANCHCODE IN (:BRANCHCODE)";
                                        loParameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("BRANCHCODE", (object)loLdcommon.gcBranchcode ?? DBNull.Value));
                                    }
                                }
                            }
                            //Get the list of all subbranches for consolidated senarios : End here
                            //If Start and End Dates are Same Upfront Trading Else Past Trading
                            if (tdStartdate != tdEnddate)
                            {
                                // The date test compares full DateTime values, so two values on
                                // the same day with different times take this range branch,
                                // although the SQL truncates both bounds to whole days. The range
                                // query is two parts joined by UNION ALL: this one is bounded and
                                // grouped by SCRIPDATE.
                                lcCommand += "SELECT TRUNC(SCRIPDATE) AS SCRIPDATE,SCRIPCODE,SCRIPNAME,";
                                lcCommand += "EXCHANGE,SEGMENT,BUYQTY,BUYAMT,SELLQTY,SELLAMT,NIL,STT,";
                                lcCommand += "SERVICETAX,0 AS STAXWITHHELD,0 AS VATTNVAT,";
                                lcCommand += "0 AS SECSTAMPDUETY,EDUCESS,TAXEDVALUE,";
                                lcCommand += "SEBITAX,TURNOVERTAX,DPCHARGES,ANCLCHARGES,BROKERAGE,TRANSCHARGES,";
                                lcCommand += "EXCHANGETURNOVERTAX,SECURITIESTRANSACTIONTAX,BROKERAGESERVICETAX,INTREST, ";
                                lcCommand += "OTHEXCHANGECHARGE,OTHSTTESI,PARTICIPANTCHARGES,STOCKEXPENCE,CLEARINGEXPENCE, ";
                                lcCommand += "NETAMT,INTRODUCERCOMMISION,INTRODUCERSERVICETAX,0 AS TRANCHARGES,0 AS REVERSALCHARGES  ";
                                lcCommand += "FROM STKSCRIPBILLABLES2 WHERE FIRMNUMBER = :FIRMNUMBER ";
                                // The financial year is written into the SQL as its number text,
                                // not bound.
                                lcCommand += "AND FINYEAR = " + loLdcommon.gnFinancialyear + " AND TYPE = 'UPFRONT' ";
                                lcCommand += "AND STKSCRIPBILLABLES2.CLIENTCODE=CLIENTS.CLIENTCODE ";
                                lcCommand += "AND CLIENTS.AGENTCODE = BRANCH.BRANCHCODE AND CLIENTS.AGENTCODE = DEALERS.DEALERCODE AND CLIENTS.INTRODUCERCODE=INTRODUCERS.INTRODUCERCODE ";
                                lcCommand += "AND DEALERS.BRANCHCODE = BRANCH.BRANCHCODE ";
                                lcCommand += "AND DEALERS.FIRMNUMBER = BRANCH.FIRMNUMBER ";
                                // The branch and dealer filter is spliced in right after the firm
                                // condition; when empty it adds only spaces.
                                lcCommand += "AND BRANCH.FIRMNUMBER = :FIRMNUMBER " + lcBranchcodeFilter + " ";
                                // Dates are formatted as day, three-letter month abbreviation and
                                // four-digit year using the current culture, since no format
                                // provider is passed. TO_DATE is given no format mask, so Oracle
                                // reads the string with the session's default date format.
                                lcCommand += "AND TRUNC(SCRIPDATE) >= TO_DATE('" + tdStartdate.ToString("dd/MMM/yyyy") + "') ";
                                lcCommand += "AND TRUNC(SCRIPDATE) <= TO_DATE('" + tdEnddate.ToString("dd/MMM/yyyy") + "') ";
                                lcCommand += "GROUP BY TRUNC(SCRIPDATE),SCRIPCODE,SCRIPNAME,EXCHANGE,SEGMENT ";
                                lcCommand += "UNION ALL ";
                                // This second part takes its date from TRANSDATE but names the
                                // column SCRIPDATE, so UNION ALL lines it up with the first part's
                                // first column.
                                lcCommand += "SELECT TRUNC(TRANSDATE) AS SCRIPDATE,SCRIPCODE,SCRIPNAME,";
                                lcCommand += "EXCHANGE,SEGMENT,BUYQTY,BUYAMT,SELLQTY,SELLAMT,NIL,STT,";
                                lcCommand += "SERVICETAX,0 AS STAXWITHHELD,0 AS VATTNVAT,";
                                lcCommand += "0 AS SECSTAMPDUETY,EDUCESS,TAXEDVALUE,";
                                lcCommand += "SEBITAX,TURNOVERTAX,DPCHARGES,ANCLCHARGES,BROKERAGE,TRANSCHARGES,";
                                lcCommand += "EXCHANGETURNOVERTAX,SECURITIESTRANSACTIONTAX,BROKERAGESERVICETAX,INTREST, ";
                                lcCommand += "OTHEXCHANGECHARGE,OTHSTTESI,PARTICIPANTCHARGES,STOCKEXPENCE,CLEARINGEXPENCE, ";
                                lcCommand += "NETAMT, INTRODUCERCOMMISION,INTRODUCERSERVICETAX,0 AS TRANCHARGES,0 AS REVERSALCHARGES  ";
                                lcCommand += "FROM STKSCRIPBILLABLES2 WHERE FIRMNUMBER = :FIRMNUMBER ";
                                lcCommand += "AND FINYEAR = " + loLdcommon.gnFinancialyear + " AND TYPE = 'UPFRONT' ";
                                lcCommand += "AND STKSCRIPBILLABLES2.CLIENTCODE=CLIENTS.CLIENTCODE ";
                                lcCommand += "AND DELIVERIES.SCRIPCODE=8888888 ";
                                lcCommand += "AND CLIENTS.AGENTCODE = BRANCH.BRANCHCODE AND CLIENTS.AGENTCODE = DEALERS.DEALERCODE AND CLIENTS.INTRODUCERCODE=INTRODUCERS.INTRODUCERCODE ";
                                lcCommand += "AND DEALERS.BRANCHCODE = BRANCH.BRANCHCODE ";
                                lcCommand += "AND DEALERS.FIRMNUMBER = BRANCH.FIRMNUMBER ";
                                lcCommand += "AND BRANCH.FIRMNUMBER = :FIRMNUMBER " + lcBranchcodeFilter + " ";
                                lcCommand += "AND TRUNC(TRANSDATE) >= TO_DATE('" + tdStartdate.ToString("dd/MMM/yyyy") + "') ";
                                lcCommand += "AND TRUNC(TRANSDATE) <= TO_DATE('" + tdEnddate.ToString("dd/MMM/yyyy") + "') ";
                                lcCommand += "GROUP BY TRUNC(TRANSDATE),SCRIPCODE,SCRIPNAME,EXCHANGE,SEGMENT ";
                            }
                            else
                            {
                                // Single-day query: only this first part also requires MARKETTYPE
                                // other than 'Z' and SESSIONSTIMES equal to tnStocktimes, and it
                                // matches SCRIPDATE against the start date only.
                                lcCommand += "SELECT TRUNC(SCRIPDATE) AS SCRIPDATE,SCRIPCODE,SCRIPNAME,";
                                lcCommand += "EXCHANGE,SEGMENT,BUYQTY,BUYAMT,SELLQTY,SELLAMT,NIL,STT,";
                                lcCommand += "SERVICETAX,0 AS STAXWITHHELD,0 AS VATTNVAT,";
                                lcCommand += "0 AS SECSTAMPDUETY,EDUCESS,TAXEDVALUE,";
                                lcCommand += "SEBITAX,TURNOVERTAX,DPCHARGES,ANCLCHARGES,BROKERAGE,TRANSCHARGES,";
                                lcCommand += "EXCHANGETURNOVERTAX,SECURITIESTRANSACTIONTAX,BROKERAGESERVICETAX,INTREST, ";
                                lcCommand += "OTHEXCHANGECHARGE,OTHSTTESI,PARTICIPANTCHARGES,STOCKEXPENCE,CLEARINGEXPENCE, ";
                                lcCommand += "NETAMT,INTRODUCERCOMMISION,INTRODUCERSERVICETAX,0 AS TRANCHARGES,0 AS REVERSALCHARGES  ";
                                lcCommand += "FROM STKSCRIPBILLABLES2 WHERE FIRMNUMBER = :FIRMNUMBER ";
                                lcCommand += "AND FINYEAR = " + loLdcommon.gnFinancialyear + " AND TYPE = 'UPFRONT' ";
                                lcCommand += "AND STKSCRIPBILLABLES2.CLIENTCODE=CLIENTS.CLIENTCODE ";
                                lcCommand += "AND CLIENTS.AGENTCODE = BRANCH.BRANCHCODE AND CLIENTS.AGENTCODE = DEALERS.DEALERCODE AND CLIENTS.INTRODUCERCODE=INTRODUCERS.INTRODUCERCODE ";
                                lcCommand += "AND DEALERS.BRANCHCODE = BRANCH.BRANCHCODE ";
                                lcCommand += "AND DEALERS.FIRMNUMBER = BRANCH.FIRMNUMBER ";
                                lcCommand += "AND BRANCH.FIRMNUMBER = :FIRMNUMBER " + lcBranchcodeFilter + " ";
                                lcCommand += "AND STKSCRIPBILLABLES2.MARKETTYPE <> 'Z' ";
                                // The session count is written into the SQL as integer text, not
                                // bound.
                                lcCommand += "AND SESSIONSTIMES= " + tnStocktimes + " ";
                                lcCommand += "AND TRUNC(SCRIPDATE) = TO_DATE('" + tdStartdate.ToString("dd/MMM/yyyy") + "') ";
                                lcCommand += "GROUP BY TRUNC(SCRIPDATE),SCRIPCODE,SCRIPNAME,EXCHANGE,SEGMENT ";
                                lcCommand += "UNION ALL ";
                                // The second single-day part matches TRANSDATE against the start
                                // date and has no market type or session condition.
                                lcCommand += "SELECT TRUNC(SCRIPDATE) AS SCRIPDATE,SCRIPCODE,SCRIPNAME,";
                                lcCommand += "EXCHANGE,SEGMENT,BUYQTY,BUYAMT,SELLQTY,SELLAMT,NIL,STT,";
                                lcCommand += "SERVICETAX,0 AS STAXWITHHELD,0 AS VATTNVAT,";
                                lcCommand += "0 AS SECSTAMPDUETY,EDUCESS,TAXEDVALUE,";
                                lcCommand += "SEBITAX,TURNOVERTAX,DPCHARGES,ANCLCHARGES,BROKERAGE,TRANSCHARGES,";
                                lcCommand += "EXCHANGETURNOVERTAX,SECURITIESTRANSACTIONTAX,BROKERAGESERVICETAX,INTREST, ";
                                lcCommand += "OTHEXCHANGECHARGE,OTHSTTESI,PARTICIPANTCHARGES,STOCKEXPENCE,CLEARINGEXPENCE, ";
                                lcCommand += "NETAMT,INTRODUCERCOMMISION,INTRODUCERSERVICETAX,0 AS TRANCHARGES,0 AS REVERSALCHARGES  ";
                                lcCommand += "FROM STKSCRIPBILLABLES2 WHERE FIRMNUMBER = :FIRMNUMBER ";
                                lcCommand += "AND FINYEAR = " + loLdcommon.gnFinancialyear + " AND TYPE = 'UPFRONT' ";
                                lcCommand += "AND STKSCRIPBILLABLES2.CLIENTCODE=CLIENTS.CLIENTCODE ";
                                lcCommand += "AND DELIVERIES.SCRIPCODE=8888888 ";
                                lcCommand += "AND CLIENTS.AGENTCODE = BRANCH.BRANCHCODE AND CLIENTS.AGENTCODE = DEALERS.DEALERCODE AND CLIENTS.INTRODUCERCODE=INTRODUCERS.INTRODUCERCODE ";
                                lcCommand += "AND DEALERS.BRANCHCODE = BRANCH.BRANCHCODE ";
                                lcCommand += "AND DEALERS.FIRMNUMBER = BRANCH.FIRMNUMBER ";
                                lcCommand += "AND BRANCH.FIRMNUMBER = :FIRMNUMBER " + lcBranchcodeFilter + " ";
                                lcCommand += "AND TRUNC(TRANSDATE) = TO_DATE('" + tdStartdate.ToString("dd/MMM/yyyy") + "') ";
                                lcCommand += "GROUP BY TRUNC(SCRIPDATE),SCRIPCODE,SCRIPNAME,EXCHANGE,SEGMENT ";

                            }
                            // UNION ALL matches columns by position, so every part from here on
                            // must list the same number of columns in the same order; the column
                            // names of the result come from the first part.
                            lcCommand += "UNION ALL ";

                            // Adds one row with scrip code 998877 and name 'SERVICE TAX' whose
                            // SERVICETAX column is SUM(STAX) from CLIENTSERVICETAX; every other
                            // numeric column is NULL or 0.
                            lcCommand += "SELECT NULL,998877 AS SCRIPCODE,'SERVICE TAX' AS SCRIPNAME,";
                            lcCommand += "NULL AS EXCHANGE,NULL AS SEGMENT,NULL AS BUYQTY,NULL AS BUYAMT,NULL AS SELLQTY,NULL AS SELLAMT,";
                            lcCommand += "NULL AS NIL,NULL AS STT,SUM(STAX) AS SERVICETAX,0 AS STAXWITHHELD,0 AS VATTNVAT,0 AS SECSTAMPDUETY,NULL AS EDUCESS, ";
                            lcCommand += "NULL AS TAXEDVALUE,NULL AS SEBITAX,NULL AS TURNOVERTAX,NULL AS DPCHARGES,NULL AS ANCLCHARGES,NULL AS BROKERAGE, ";
                            lcCommand += "NULL AS TRANSCHARGES,NULL AS EXCHANGETURNOVERTAX,NULL AS SECURITIESTRANSACTIONTAX,";
                            lcCommand += "NULL AS BROKERAGESERVICETAX,NULL AS INTREST,NULL AS OTHEXCHANGECHARGE,NULL AS OTHSTTESI,NULL AS PARTICIPANTCHARGES,";
                            lcCommand += "NULL AS STOCKEXPENCE,NULL AS CLEARINGEXPENCE,NULL AS NETAMT,";
                            lcCommand += "NULL AS INTRODUCERCOMMISION,NULL AS INTRODUCERSERVICETAX,NULL AS TRANCHARGES,NULL AS REVERSALCHARGES  " ;
                            lcCommand += "FROM CLIENTSERVICETAX,CLIENTS,DEALERS,BRANCH,CUSTOMERS ";
                            // Both dates are used here whichever branch ran above; when start and
                            // end are equal the range covers exactly that day.
                            lcCommand += "WHERE TRUNC(CLIENTSERVICETAX.SCRIPDATE) >= TO_DATE('" + tdStartdate.ToString("dd/MMM/yyyy") + "') ";
                            lcCommand += "AND TRUNC(CLIENTSERVICETAX.SCRIPDATE) <= TO_DATE('" + tdEnddate.ToString("dd/MMM/yyyy") + "') ";
                            lcCommand += "AND CLIENTSERVICETAX.CLIENTCODE=CLIENTS.CLIENTCODE ";
                            // Only clients with CATEGORYCODE 1 and a matching CUSTOMERS row count
                            // towards this service tax sum.
                            lcCommand += "AND CLIENTS.CATEGORYCODE=1 ";
                            lcCommand += "AND CLIENTS.CLIENTCODE=CUSTOMERS.CLIENTCODE ";
                            lcCommand += "AND CLIENTS.AGENTCODE = BRANCH.BRANCHCODE AND CLIENTS.AGENTCODE = DEALERS.DEALERCODE ";
                            lcCommand += "AND DEALERS.BRANCHCODE = BRANCH.BRANCHCODE ";
                            lcCommand += "AND DEALERS.FIRMNUMBER = BRANCH.FIRMNUMBER ";
                            lcCommand += "AND BRANCH.FIRMNUMBER = :FIRMNUMBER " + lcBranchcodeFilter + " ";
                            // Grouping on constants folds all matching rows into one row; when no
                            // rows match, this GROUP BY produces no row at all.
                            lcCommand += "GROUP BY NULL,998877,'SERVICE TAX' ";

                            lcCommand += "UNION ALL ";
                            // Adds one row with scrip code 999966 and name 'TOTAL' that sums
                            // SERVICETAX and NETAMT over the subquery A opened below. SUM skips
                            // NULLs, so the service tax part counts towards SERVICETAX but not
                            // NETAMT. With detail SERVICETAX 10 and 5, a service tax sum of 3, and
                            // NETAMT 100 and 50, this row shows 18 and 150. With no GROUP BY it
                            // always yields one row.
                            lcCommand += "SELECT NULL,999966 AS SCRIPCODE,'TOTAL' AS SCRIPNAME,NULL AS EXCHANGE,NULL AS SEGMENT,NULL AS BUYQTY, ";
                            lcCommand += "NULL AS BUYAMT,NULL AS SELLQTY,NULL AS SELLAMT,NULL AS NIL,NULL AS STT, ";
                            lcCommand += "SUM(SERVICETAX) AS SERVICETAX,0 AS STAXWITHHELD,0 AS VATTNVAT,0 AS SECSTAMPDUETY,NULL AS EDUCESS,NULL AS TAXEDVALUE,";
                            lcCommand += "NULL AS SEBITAX,NULL AS TURNOVERTAX,NULL AS DPCHARGES,NULL AS ANCLCHARGES,NULL AS BROKERAGE,";
                            lcCommand += "NULL AS TRANSCHARGES,NULL AS EXCHANGETURNOVERTAX,NULL AS SECURITIESTRANSACTIONTAX,NULL AS BROKERAGESERVICETAX,";
                            lcCommand += "NULL AS INTREST,NULL AS OTHEXCHANGECHARGE,NULL AS OTHSTTESI,NULL AS PARTICIPANTCHARGES,NULL AS STOCKEXPENCE,";
                            lcCommand += "NULL AS CLEARINGEXPENCE,SUM(NETAMT) AS NETAMT,";
                            lcCommand += "NULL AS INTRODUCERCOMMISION,NULL AS INTRODUCERSERVICETAX,NULL AS TRANCHARGES ,NULL AS REVERSALCHARGES ";
                            // Opens subquery A; it is closed by the ") A" appended at the end of
                            // the text.
                            lcCommand += "FROM ( ";
                            //If Start and End Dates are Same Upfront Trading Else Past Trading
                            if (tdStartdate != tdEnddate)
                            {
                                // Repeats the range detail parts so that TOTAL sums the same kind
                                // of rows listed above; any change made to the detail parts above
                                // has to be made here as well or the totals will drift from the
                                // listed rows.
                                lcCommand += "SELECT TRUNC(SCRIPDATE) AS SCRIPDATE,SCRIPCODE,SCRIPNAME, ";
                                lcCommand += "EXCHANGE,SEGMENT,BUYQTY,BUYAMT,SELLQTY,SELLAMT,NIL,STT, ";
                                lcCommand += "SERVICETAX,0 AS STAXWITHHELD,0 AS VATTNVAT, ";
                                lcCommand += "0 AS SECSTAMPDUETY,EDUCESS,TAXEDVALUE, ";
                                lcCommand += "SEBITAX,TURNOVERTAX,DPCHARGES,ANCLCHARGES,BROKERAGE,TRANSCHARGES, ";
                                lcCommand += "EXCHANGETURNOVERTAX,SECURITIESTRANSACTIONTAX,BROKERAGESERVICETAX,INTREST, ";
                                lcCommand += "OTHEXCHANGECHARGE,OTHSTTESI,PARTICIPANTCHARGES,STOCKEXPENCE,CLEARINGEXPENCE, ";
                                lcCommand += "NETAMT, INTRODUCERCOMMISION,INTRODUCERSERVICETAX,0 AS TRANCHARGES,0 AS REVERSALCHARGES  ";
                                lcCommand += "FROM STKSCRIPBILLABLES2 WHERE FIRMNUMBER = :FIRMNUMBER ";
                                lcCommand += "AND FINYEAR = " + loLdcommon.gnFinancialyear + " ";
                                lcCommand += "AND STKSCRIPBILLABLES2.CLIENTCODE=CLIENTS.CLIENTCODE ";
                                lcCommand += "AND TYPE = 'UPFRONT' ";
                                lcCommand += "AND CLIENTS.AGENTCODE = BRANCH.BRANCHCODE AND CLIENTS.AGENTCODE = DEALERS.DEALERCODE AND CLIENTS.INTRODUCERCODE=INTRODUCERS.INTRODUCERCODE ";
                                lcCommand += "AND DEALERS.BRANCHCODE = BRANCH.BRANCHCODE ";
                                lcCommand += "AND DEALERS.FIRMNUMBER = BRANCH.FIRMNUMBER ";
                                lcCommand += "AND BRANCH.FIRMNUMBER = :FIRMNUMBER " + lcBranchcodeFilter + " ";
                                lcCommand += "AND TRUNC(SCRIPDATE) >= TO_DATE('" + tdStartdate.ToString("dd/MMM/yyyy") + "') ";
                                lcCommand += "AND TRUNC(SCRIPDATE) <= TO_DATE('" + tdEnddate.ToString("dd/MMM/yyyy") + "') ";
                                lcCommand += "GROUP BY TRUNC(SCRIPDATE),SCRIPCODE,SCRIPNAME,EXCHANGE,SEGMENT ";
                                lcCommand += "UNION ALL ";
                                lcCommand += "SELECT TRUNC(TRANSDATE) AS SCRIPDATE,SCRIPCODE,SCRIPNAME, ";
                                lcCommand += "EXCHANGE,SEGMENT,BUYQTY,BUYAMT,SELLQTY,SELLAMT,NIL,STT, ";
                                lcCommand += "SERVICETAX,0 AS STAXWITHHELD,0 AS VATTNVAT, ";
                                lcCommand += "0 AS SECSTAMPDUETY,EDUCESS,TAXEDVALUE, ";
                                lcCommand += "SEBITAX,TURNOVERTAX,DPCHARGES,ANCLCHARGES,BROKERAGE,TRANSCHARGES, ";
                                lcCommand += "EXCHANGETURNOVERTAX,SECURITIESTRANSACTIONTAX,BROKERAGESERVICETAX,INTREST, ";
                                lcCommand += "OTHEXCHANGECHARGE,OTHSTTESI,PARTICIPANTCHARGES,STOCKEXPENCE,CLEARINGEXPENCE, ";
                                lcCommand += "NETAMT, INTRODUCERCOMMISION,INTRODUCERSERVICETAX,0 AS TRANCHARGES,0 AS REVERSALCHARGES  ";
                                lcCommand += "FROM STKSCRIPBILLABLES2 WHERE FIRMNUMBER = :FIRMNUMBER ";
                                lcCommand += "AND FINYEAR = " + loLdcommon.gnFinancialyear + " ";
                                lcCommand += "AND STKSCRIPBILLABLES2.CLIENTCODE=CLIENTS.CLIENTCODE ";
                                lcCommand += "AND TYPE = 'UPFRONT' ";
                                lcCommand += "AND DELIVERIES.SCRIPCODE=8888888 ";
                                lcCommand += "AND CLIENTS.AGENTCODE = BRANCH.BRANCHCODE AND CLIENTS.AGENTCODE = DEALERS.DEALERCODE AND CLIENTS.INTRODUCERCODE=INTRODUCERS.INTRODUCERCODE ";
                                lcCommand += "AND DEALERS.BRANCHCODE = BRANCH.BRANCHCODE ";
                                lcCommand += "AND DEALERS.FIRMNUMBER = BRANCH.FIRMNUMBER ";
                                lcCommand += "AND BRANCH.FIRMNUMBER = :FIRMNUMBER " + lcBranchcodeFilter + " ";
                                lcCommand += "AND TRUNC(TRANSDATE) >= TO_DATE('" + tdStartdate.ToString("dd/MMM/yyyy") + "') ";
                                lcCommand += "AND TRUNC(TRANSDATE) <= TO_DATE('" + tdEnddate.ToString("dd/MMM/yyyy") + "') ";
                                lcCommand += "GROUP BY TRUNC(TRANSDATE),SCRIPCODE,SCRIPNAME,EXCHANGE,SEGMENT ";
                            }
                            else
                            {
                                // Repeats the single-day detail parts for TOTAL, including the
                                // market type and session conditions on the first part; keep in
                                // step with the single-day parts above.
                                lcCommand += "SELECT TRUNC(SCRIPDATE) AS SCRIPDATE,SCRIPCODE,SCRIPNAME, ";
                                lcCommand += "EXCHANGE,SEGMENT,BUYQTY,BUYAMT,SELLQTY,SELLAMT,NIL,STT, ";
                                lcCommand += "SERVICETAX,0 AS STAXWITHHELD,0 AS VATTNVAT, ";
                                lcCommand += "0 AS SECSTAMPDUETY,EDUCESS,TAXEDVALUE, ";
                                lcCommand += "SEBITAX,TURNOVERTAX,DPCHARGES,ANCLCHARGES,BROKERAGE,TRANSCHARGES, ";
                                lcCommand += "EXCHANGETURNOVERTAX,SECURITIESTRANSACTIONTAX,BROKERAGESERVICETAX,INTREST, ";
                                lcCommand += "OTHEXCHANGECHARGE,OTHSTTESI,PARTICIPANTCHARGES,STOCKEXPENCE,CLEARINGEXPENCE, ";
                                lcCommand += "NETAMT,INTRODUCERCOMMISION,INTRODUCERSERVICETAX,0 AS TRANCHARGES,0 AS REVERSALCHARGES  ";
                                lcCommand += "FROM STKSCRIPBILLABLES2 WHERE FIRMNUMBER = :FIRMNUMBER ";
                                lcCommand += "AND FINYEAR = " + loLdcommon.gnFinancialyear + " ";
                                lcCommand += "AND STKSCRIPBILLABLES2.CLIENTCODE=CLIENTS.CLIENTCODE ";
                                lcCommand += "AND TYPE = 'UPFRONT' ";
                                lcCommand += "AND CLIENTS.AGENTCODE = BRANCH.BRANCHCODE AND CLIENTS.AGENTCODE = DEALERS.DEALERCODE AND CLIENTS.INTRODUCERCODE=INTRODUCERS.INTRODUCERCODE ";
                                lcCommand += "AND DEALERS.BRANCHCODE = BRANCH.BRANCHCODE ";
                                lcCommand += "AND DEALERS.FIRMNUMBER = BRANCH.FIRMNUMBER ";
                                lcCommand += "AND BRANCH.FIRMNUMBER = :FIRMNUMBER " + lcBranchcodeFilter + " ";
                                lcCommand += "AND STKSCRIPBILLABLES2.MARKETTYPE <> 'Z' ";
                                lcCommand += "AND SESSIONSTIMES= " + tnStocktimes + " ";
                                lcCommand += "AND TRUNC(SCRIPDATE) = TO_DATE('" + tdStartdate.ToString("dd/MMM/yyyy") + "') ";
                                lcCommand += "GROUP BY TRUNC(SCRIPDATE),SCRIPCODE,SCRIPNAME,EXCHANGE,SEGMENT ";
                                lcCommand += "UNION ALL ";
                                lcCommand += "SELECT TRUNC(SCRIPDATE) AS SCRIPDATE,SCRIPCODE,SCRIPNAME, ";
                                lcCommand += "EXCHANGE,SEGMENT,BUYQTY,BUYAMT,SELLQTY,SELLAMT,NIL,STT, ";
                                lcCommand += "SERVICETAX,0 AS STAXWITHHELD,0 AS VATTNVAT, ";
                                lcCommand += "0 AS SECSTAMPDUETY,EDUCESS,TAXEDVALUE, ";
                                lcCommand += "SEBITAX,TURNOVERTAX,DPCHARGES,ANCLCHARGES,BROKERAGE,TRANSCHARGES, ";
                                lcCommand += "EXCHANGETURNOVERTAX,SECURITIESTRANSACTIONTAX,BROKERAGESERVICETAX,INTREST, ";
                                lcCommand += "OTHEXCHANGECHARGE,OTHSTTESI,PARTICIPANTCHARGES,STOCKEXPENCE,CLEARINGEXPENCE, ";
                                lcCommand += "NETAMT, INTRODUCERCOMMISION,INTRODUCERSERVICETAX,0 AS TRANCHARGES,0 AS REVERSALCHARGES  ";
                                lcCommand += "FROM STKSCRIPBILLABLES2 WHERE FIRMNUMBER = :FIRMNUMBER ";
                                lcCommand += "AND FINYEAR = " + loLdcommon.gnFinancialyear + " ";
                                lcCommand += "AND TYPE = 'UPFRONT' ";
                                lcCommand += "AND STKSCRIPBILLABLES2.CLIENTCODE=CLIENTS.CLIENTCODE ";
                                lcCommand += "AND DELIVERIES.SCRIPCODE=8888888 ";
                                lcCommand += "AND CLIENTS.AGENTCODE = BRANCH.BRANCHCODE AND CLIENTS.AGENTCODE = DEALERS.DEALERCODE AND CLIENTS.INTRODUCERCODE=INTRODUCERS.INTRODUCERCODE ";
                                lcCommand += "AND DEALERS.BRANCHCODE = BRANCH.BRANCHCODE ";
                                lcCommand += "AND DEALERS.FIRMNUMBER = BRANCH.FIRMNUMBER ";
                                lcCommand += "AND BRANCH.FIRMNUMBER = :FIRMNUMBER " + lcBranchcodeFilter + " ";
                                lcCommand += "AND TRUNC(TRANSDATE) = TO_DATE('" + tdStartdate.ToString("dd/MMM/yyyy") + "') ";
                                lcCommand += "GROUP BY TRUNC(TRANSDATE),SCRIPCODE,SCRIPNAME,EXCHANGE,SEGMENT ";
                            }
                            // The service tax part inside A has no GROUP BY, so it yields exactly
                            // one row, with a NULL SERVICETAX when no rows match; SUM then ignores
                            // that NULL.
                            lcCommand += "UNION ALL ";
                            lcCommand += "SELECT NULL,998877 AS SCRIPCODE,'SERVICE TAX' AS SCRIPNAME,";
                            lcCommand += "NULL AS EXCHANGE,NULL AS SEGMENT,NULL AS BUYQTY,NULL AS BUYAMT,NULL AS SELLQTY,NULL AS SELLAMT,";
                            lcCommand += "NULL AS NIL,NULL AS STT,SUM(STAX) AS SERVICETAX,0 AS STAXWITHHELD,0 AS VATTNVAT,0 AS SECSTAMPDUETY,NULL AS EDUCESS, ";
                            lcCommand += "NULL AS TAXEDVALUE,NULL AS SEBITAX,NULL AS TURNOVERTAX,NULL AS DPCHARGES,NULL AS ANCLCHARGES,NULL AS BROKERAGE, ";
                            lcCommand += "NULL AS TRANSCHARGES,NULL AS EXCHANGETURNOVERTAX,NULL AS SECURITIESTRANSACTIONTAX,";
                            lcCommand += "NULL AS BROKERAGESERVICETAX,NULL AS INTREST,NULL AS OTHEXCHANGECHARGE,NULL AS OTHSTTESI,NULL AS PARTICIPANTCHARGES,";
                            lcCommand += "NULL AS STOCKEXPENCE,NULL AS CLEARINGEXPENCE,NULL AS NETAMT,";
                            lcCommand += "NULL AS INTRODUCERCOMMISION,NULL AS INTRODUCERSERVICETAX,NULL AS TRANCHARGES,NULL AS REVERSALCHARGES  " ;
                            lcCommand += "FROM CLIENTSERVICETAX,CLIENTS,DEALERS,BRANCH,CUSTOMERS ";
                            lcCommand += "WHERE TRUNC(CLIENTSERVICETAX.SCRIPDATE) >= TO_DATE('" + tdStartdate.ToString("dd/MMM/yyyy") + "') ";
                            lcCommand += "AND TRUNC(CLIENTSERVICETAX.SCRIPDATE) <= TO_DATE('" + tdEnddate.ToString("dd/MMM/yyyy") + "') ";
                            lcCommand += "AND CLIENTSERVICETAX.CLIENTCODE=CLIENTS.CLIENTCODE ";
                            lcCommand += "AND CLIENTS.CATEGORYCODE=1 ";
                            lcCommand += "AND CLIENTS.CLIENTCODE=CUSTOMERS.CLIENTCODE ";
                            lcCommand += "AND CLIENTS.AGENTCODE = BRANCH.BRANCHCODE AND CLIENTS.AGENTCODE = DEALERS.DEALERCODE ";
                            lcCommand += "AND DEALERS.BRANCHCODE = BRANCH.BRANCHCODE ";
                            lcCommand += "AND DEALERS.FIRMNUMBER = BRANCH.FIRMNUMBER ";
                            lcCommand += "AND BRANCH.FIRMNUMBER = :FIRMNUMBER " + lcBranchcodeFilter + " ";

                            // Closes subquery A; nothing follows it, so the TOTAL row is the last
                            // part of the statement.
                            lcCommand += ") A";
                            // The adapter runs on the caller's connection, which was confirmed
                            // open above.
                            Oracle.ManagedDataAccess.Client.OracleDataAdapter loAdapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcCommand, loLdcommon.gcConn);
                            // Must be set before execution so the named parameters, including the
                            // repeated :FIRMNUMBER, are matched by name.
                            loAdapter.SelectCommand.BindByName = true;
                            loAdapter.SelectCommand.Parameters.AddRange(loParameters.ToArray());
                            // The adapter is kept on the shared object and Fill runs through that
                            // stored reference, so the object holds the adapter of the latest call
                            // after this method returns.
                            loLdcommon.moDataadapter = loAdapter;
                            // Fill leaves an already open connection open, so the explicit close
                            // below is still needed. lnResult holds the number of rows added.
                            int lnResult = loLdcommon.moDataadapter.Fill(loData);
                            // Even on success the message field is overwritten with the row count,
                            // with no space: 12 rows give "rows affected12".
                            loLdcommon.gcErrormessage = "rows affected" + loData.Rows.Count.ToString();
                            // Closing here means the caller must reopen the connection before the
                            // next call, because this method rejects a connection that is not
                            // open.
                            if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                            {
                                loLdcommon.gcConn.Close();
                            }
                            return loData;
                        }
                    }
                catch (Exception e)
                {
                    // Stays 0 unless a line number can be read from the stack trace.
                    int lnErrorline = 0;
                    // A match needs " Line " text in the stack trace, which appears only when line
                    // information is available; without it the logged line number is 0.
                    if (System.Text.RegularExpressions.Regex.IsMatch(e.StackTrace, " Line .*"))
                    {
                        if (Microsoft.VisualBasic.Conversion.Val(System.Text.RegularExpressions.Regex.Match(e.StackTrace, " Line .*").Index) > 0)
                        {
                            // Takes everything from six characters after the first "Line" in the
                            // trace to the end of the trace and converts that text to an integer.
                            lnErrorline = Convert.ToInt32(e.StackTrace.Substring(e.StackTrace.IndexOf("Line", 0) + 6));
                        }
                    }
                    // Built with no spaces around the method name, for example "Error: <message>",
                    // a newline, then "Error atgetUpfrontstkbreakupLine no: 0".
                    loLdcommon.gcErrormessage = "Error: " + e.Message + Environment.NewLine + "Error at" + System.Reflection.MethodBase.GetCurrentMethod().Name + "Line no: " + lnErrorline;
                    // Closes the connection if the failure happened while it was open, matching
                    // the success path.
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    // Logs the method name, stack trace, message, firm number, user id joined
                    // directly to the login IP address, and the SQL text as far as it had been
                    // built when the exception occurred.
                    loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, e.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid+loLdcommon.gcLoginipaddress, lcCommand);
                    // Null marks failure; a successful call returns a DataTable, even when it
                    // holds no detail rows.
                    return null;
                }
                
            }
        }
    }
