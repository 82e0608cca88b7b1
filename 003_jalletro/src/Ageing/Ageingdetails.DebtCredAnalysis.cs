/*
 * Splits each customer branch's ledger balance into up to six ageing buckets, bounded by day
 * offsets back from a transaction date, using one Oracle query, then reworks the buckets in memory
 * for a debit or credit view. Guard checks on the caller's open session come first, followed by
 * branch and scheme filters built from session arrays, then the cutoff dates, then one of three
 * query shapes picked by the angle selection. The filled table is adjusted row by row, rows with
 * unwanted totals are dropped, and the session connection is closed. Success or failure is always
 * reported through the session's gcErrormessage, and failure returns null.
 */
using Ldcommon;
using System;
using System.Data;
using System.Data.OleDb;
using System.Reflection;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;


namespace Ageing
{
   public partial class Ageingdetails
    {
        //*-------------------------------------------------------------------------*
        //* GENERATE DEBTOR/CREDITOR AGEING ANALYSIS
        //*-------------------------------------------------------------------------*
        public DataTable Debtcredanalysis(int tnDatasessionid, DateTime tdTransactiondate, String tcDatacriteria,
         int tnTotaldays1, int tnTotaldays2, int tnTotaldays3, String tcDbfalias, int tnAngleselection, Double tnAmount,
         string tcBackend, int tnIgnorefirmnumber, string tcMainstring, String tcSubstring, int tnTotaldays4,
         int tnTotaldays5, int tnTotaldays6, string tcFirmfilter, ldclasslibrary loLdcommon, out string tcSebiageingdate)
        {
            // Declared outside the try so the catch block can hand the last query text to the
            // error log, whichever statement failed.
            string lcSqlstring = string.Empty ;
            // Set to null first so every early exit leaves the out value defined. It receives the
            // cutoff-date text only once all guards have passed.
            tcSebiageingdate = null;
            string lcCustmaster = null;
            string lcScheme = null;
            // Holds the method's result: a filled table on success, and null on every failure
            // path. All failure paths meet at the Resume label.
            DataTable ldUnallocated;

            try
            {
                // The method uses the caller's already open session connection and never opens one
                // itself. A connection in any other state stops the method here with a numbered
                // message and a null result.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "001: " +
                        " StackTrace : " + @"Connection is not in open state. Please verify connection";
                    ldUnallocated = null;
                    goto Resume;
                }
                // On a 64-bit operating system, a 32-bit process is turned away and the connection
                // is closed before any query runs.
                if (Environment.Is64BitOperatingSystem == true)
                {
                    if (Environment.Is64BitProcess == false)
                    {
                        loLdcommon.gcErrormessage = "205: " +
                            " StackTrace : " + @"Connection is not in open state. Please verify connection";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        ldUnallocated = null;
                        goto Resume;
                    }
                }
                // When tnIgnorefirmnumber is 1, the firm test later becomes an IN list split out
                // of tcFirmfilter. A null or empty filter is therefore rejected here, and the
                // connection is closed.
                if (tnIgnorefirmnumber == 1)
                {
                    if (string.IsNullOrEmpty(tcFirmfilter))
                    {
                        loLdcommon.gcErrormessage = "220494: " +
                            " StackTrace : " + @"Firm filter string should not be empty. Please verify!";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        ldUnallocated = null;
                        goto Resume;
                    }
                }
                // Both filter fragments start empty, so a session that adds neither leaves the
                // WHERE clause unchanged. Only a branch id that starts with H and is not HO gets a
                // customer-branch filter; every other branch id reads all branches of the firm
                // scope.
                lcCustmaster = string.Empty;
                lcScheme = string.Empty;
                if (loLdcommon.gcBranchid.Substring(0, 1) == @"H")
                {
                    if (loLdcommon.gcBranchid != @"HO")
                    {
                        // With gnSubho set to 1, the filter is built from the session's sub-branch
                        // arrays. Any other value limits rows to the session's own gcBranchcode
                        // alone.
                        if (loLdcommon.gnSubho == 1)
                        {

                            int lnI = 1;
                            // Up to 75 sub-branches, or any individual login, are written out one
                            // by one in the IN list. For larger sub-branch sets, the list holds
                            // gcFirmnumber and gcUserid instead.
                            if (loLdcommon.gaSubbranchho.Length <= 75 || loLdcommon.gnIndividuallogin == 1)
                            {
                                // The list opens with an empty literal so every value can be added
                                // with a leading comma. Example: gaSubbranchho {"B1","B2",""}
                                // appends 'B1' and, seeing B2 next, continues. It then appends
                                // 'B2', sees the blank entry, adds two closing parentheses and
                                // stops, giving AND (custbranchid IN ('','B1','B2')).
                                lcCustmaster += @" AND (custbranchid IN (''";
                                lnI = 0;
                                for (lnI = 0; lnI <= loLdcommon.gaSubbranchho.Length - 1; lnI++)
                                {
                                    lcCustmaster = lcCustmaster + "," + @"'" + loLdcommon.gaSubbranchho[lnI] + @"'";
                                    if ((lnI + 1) <= (loLdcommon.gaSubbranchho.Length - 1))
                                    {
                                        if (!String.IsNullOrEmpty(loLdcommon.gaSubbranchho[lnI + 1].Trim()))
                                        {
                                            continue;
                                        }
                                        else
                                        {
                                            lcCustmaster = lcCustmaster + "))";
                                            break;
                                        }
                                    }
                                }
                                // When the array holds no blank entry, the loop ends without
                                // closing the list, so both closing parentheses are added here. A
                                // list already closed by the loop ends with ")" and is left alone.
                                if (!lcCustmaster.EndsWith(")"))
                                {
                                    lcCustmaster = lcCustmaster + "))";
                                }
                            }
                            else
                            {
                                // The larger-set form still opens with the empty literal and
                                // closes both parentheses, so it fits into the WHERE clause
                                // exactly like the written-out list.
                                lcCustmaster += @" AND (custbranchid IN (''";
                                lcCustmaster += "," + @"'" + loLdcommon.gcFirmnumber + @"'" + "," + @"'" + loLdcommon.gcUserid + @"'";
                                lcCustmaster += "))";
                            }

                            // Any one of the family, sub-family, dealer, team leader, introducer,
                            // relationship or current-dealer flags switches on a schemeid list
                            // built from gaSubbranchcode. This list is added alongside the
                            // customer-branch list.
                            if (loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 || loLdcommon.gnDealerfilter == 1 || loLdcommon.gnTeamleaderfilter == 1 || loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1 || loLdcommon.gnCurDealerfilter == 1)
                            {
                                lnI = 0;
                                lcScheme += "AND schemeid IN (''";
                                lnI = 0;

                                // Every arm of the flag chain appends the same gaSubbranchcode
                                // entry, so which flag is set does not change the text. As in the
                                // branch list, a blank next entry closes the list and stops the
                                // loop. Only one parenthesis is added because this list opened
                                // with one.
                                for (lnI = 0; lnI <= loLdcommon.gaSubbranchcode.Length - 1; lnI++)
                                {
                                    if (loLdcommon.gnFamilyfilter == 1)
                                    {
                                        lcScheme = lcScheme + "," + @"'" + loLdcommon.gaSubbranchcode[lnI] + @"'";
                                    }
                                    else if (loLdcommon.gnSubFamilyfilter == 1)
                                    {
                                        lcScheme = lcScheme + "," + @"'" + loLdcommon.gaSubbranchcode[lnI] + @"'";
                                    }
                                    else if (loLdcommon.gnDealerfilter == 1)
                                    {
                                        lcScheme = lcScheme + "," + @"'" + loLdcommon.gaSubbranchcode[lnI] + @"'";

                                    }
                                    else if (loLdcommon.gnCurDealerfilter == 1)
                                    {
                                        lcScheme = lcScheme + "," + @"'" + loLdcommon.gaSubbranchcode[lnI] + @"'";
                                    }
                                    else if (loLdcommon.gnTeamleaderfilter == 1)
                                    {
                                        lcScheme = lcScheme + "," + @"'" + loLdcommon.gaSubbranchcode[lnI] + @"'";
                                    }
                                    else if (loLdcommon.gnIntroducerfilter == 1)
                                    {
                                        lcScheme = lcScheme + "," + @"'" + loLdcommon.gaSubbranchcode[lnI] + @"'";
                                    }
                                    else
                                    {
                                        lcScheme = lcScheme + "," + @"'" + loLdcommon.gaSubbranchcode[lnI] + @"'";
                                    }

                                    if ((lnI + 1) <= (loLdcommon.gaSubbranchcode.Length - 1))
                                    {
                                        if (!String.IsNullOrEmpty(loLdcommon.gaSubbranchcode[lnI + 1].Trim()))
                                        {
                                            continue;
                                        }
                                        else
                                        {
                                            lcScheme = lcScheme + ")";
                                            break;
                                        }
                                    }
                                }
                                // Closes the scheme list when gaSubbranchcode has no blank entry
                                // to stop the loop.
                                if (!lcScheme.EndsWith(")"))
                                {
                                    lcScheme = lcScheme + ")";
                                }
                            }
                        }
                        else
                        {
                            // Without gnSubho, the H branch is limited to its own code, written
                            // with the same empty leading literal as the longer lists.
                            lcCustmaster += @" AND (custbranchid IN (''" + "," + @"'" + loLdcommon.gcBranchcode + @"'" + "))";
                        }
                    }
                }
                // The result table is created only after every guard has passed, so guard failures
                // keep the null result.
                ldUnallocated = new DataTable();

                // ldTransactiondate is the day after the transaction date. The queries test
                // TRANSACTIONDATE < it, so entries on the transaction date itself are included,
                // whatever their time of day.
                DateTime ldTransactiondate = tdTransactiondate.AddDays(1);
                // Each numbered cutoff lies tnTotaldaysN days before the transaction date.
                // Example: tnTotaldays1 = 30 puts ldTransactiondate1 30 days earlier. These
                // cutoffs bound the AMOUNT8 to AMOUNT13 sums through a <= test.
                DateTime ldTransactiondate1 = tdTransactiondate.AddDays(tnTotaldays1 * -1);
                DateTime ldTransactiondate2 = tdTransactiondate.AddDays(tnTotaldays2 * -1);
                DateTime ldTransactiondate3 = tdTransactiondate.AddDays(tnTotaldays3 * -1);
                DateTime ldTransactiondate4 = tdTransactiondate.AddDays(tnTotaldays4 * -1);
                DateTime ldTransactiondate5 = tdTransactiondate.AddDays(tnTotaldays5 * -1);
                DateTime ldTransactiondate6 = tdTransactiondate.AddDays(tnTotaldays6 * -1);

                // These repeat the six cutoffs as the starting points for the next-day bounds
                // below.
                DateTime ldTransactiondate11 = tdTransactiondate.AddDays(tnTotaldays1 * -1);
                DateTime ldTransactiondate21 = tdTransactiondate.AddDays(tnTotaldays2 * -1);
                DateTime ldTransactiondate31 = tdTransactiondate.AddDays(tnTotaldays3 * -1);
                DateTime ldTransactiondate41 = tdTransactiondate.AddDays(tnTotaldays4 * -1);
                DateTime ldTransactiondate51 = tdTransactiondate.AddDays(tnTotaldays5 * -1);
                DateTime ldTransactiondate61 = tdTransactiondate.AddDays(tnTotaldays6 * -1);

                // Each of these is the day after its cutoff, and it bounds AMOUNT1 to AMOUNT6
                // through a < test, so every entry on the cutoff day itself is counted. Example:
                // tnTotaldays1 = 30 makes ldTransactiondate111 29 days before the transaction
                // date.
                DateTime ldTransactiondate111 = ldTransactiondate11.AddDays(1);
                DateTime ldTransactiondate211 = ldTransactiondate21.AddDays(1);
                DateTime ldTransactiondate311 = ldTransactiondate31.AddDays(1);
                DateTime ldTransactiondate411 = ldTransactiondate41.AddDays(1);
                DateTime ldTransactiondate511 = ldTransactiondate51.AddDays(1);
                DateTime ldTransactiondate611 = ldTransactiondate61.AddDays(1);

                // Joins the six cutoffs in dd/MMM/yyyy form, each followed by " TO ", so the text
                // always ends with a trailing " TO ". It is built before the report-date lookup,
                // so it keeps the day-offset first cutoff even when that lookup moves
                // ldTransactiondate1.
                tcSebiageingdate = ldTransactiondate1.ToString(@"dd/MMM/yyyy") + @" TO " + ldTransactiondate2.ToString(@"dd/MMM/yyyy") +
                        @" TO " + ldTransactiondate3.ToString(@"dd/MMM/yyyy") + @" TO " + ldTransactiondate4.ToString(@"dd/MMM/yyyy") +
                    @" TO " + ldTransactiondate5.ToString(@"dd/MMM/yyyy") + @" TO " + ldTransactiondate6.ToString(@"dd/MMM/yyyy") + @" TO ";

                // Quotes in the firm number are doubled so it stays a single literal inside the
                // quoted FIRMID comparisons. A null firm number becomes an empty literal.
                string lcFirmnumber = (loLdcommon.gcFirmnumber ?? string.Empty).Replace("'", "''");

                // Only an angle selection of exactly 2 looks up the firm's report date. A value of
                // -2 still reaches the second query shape through Math.Abs below, but it keeps the
                // day-offset cutoffs.
                if (tnAngleselection == 2)
                {
                    lcSqlstring = string.Empty;
                    DataTable ldAngleselection = new System.Data.DataTable();

                    // Reads the firm's DEBTORCCANGLESELECTION, which decides whether the DEBTORS
                    // or the CREDITORS report date is looked up.
                    lcSqlstring = @" SELECT DEBTORCCANGLESELECTION ";
                    lcSqlstring += @"FROM FIRM ";
                    lcSqlstring = lcSqlstring + @"WHERE FIRMID='" + lcFirmnumber + @"'";
                    loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstring, loLdcommon.gcConn);
                    int lnItemcount;
                    lnItemcount = loLdcommon.moDataadapter.Fill(ldAngleselection);
                    // A firm number with no FIRM row stops the method with a message naming that
                    // firm. The connection is closed and the result is null.
                    if (ldAngleselection.Rows.Count == 0)
                    {
                        loLdcommon.gcErrormessage = "No Firm Exists For " + loLdcommon.gcFirmnumber + " So Please Provide Vaild Firm Number";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        ldUnallocated = null;
                        goto Resume;
                    }
                    // Convert.ToInt16 reads the setting. Only 1 selects DEBTORS; any other value
                    // selects CREDITORS.
                    int lnDebtorangle = Convert.ToInt16(ldAngleselection.Rows[0]["DEBTORCCANGLESELECTION"]);

                    DataTable ldOutstandingdetails = new DataTable();
                    lcSqlstring = string.Empty;
                    lcSqlstring += @"SELECT REPORTDATE,ACRONYM ";
                    lcSqlstring += @"FROM ";
                    // The inner query takes the latest REPORTDATE on or before the transaction
                    // date for the chosen acronym. It keeps that date only if it is later than
                    // SYSDATE minus tnTotaldays1 + 1 days. Example: tnTotaldays1 = 30 requires a
                    // report date within the last 31 days of the database clock. ROWNUM = 1 keeps
                    // at most one row.
                    lcSqlstring += @"( SELECT MAX(REPORTDATE)REPORTDATE,ACRONYM ";
                    lcSqlstring += @"FROM TBLSEBIREPORTDATE ";
                    lcSqlstring = lcSqlstring + @"WHERE FIRMID ='" + lcFirmnumber + @"'";
                    if (lnDebtorangle == 1)
                    {
                        lcSqlstring += @" AND ACRONYM = ";
                        lcSqlstring += @"'DEBTORS' ";
                    }
                    else
                    {
                        lcSqlstring += @" AND ACRONYM = ";
                        lcSqlstring += @"'CREDITORS' ";
                    }
                    lcSqlstring += @"AND REPORTDATE<=";
                    lcSqlstring = lcSqlstring + @"TO_DATE('" + tdTransactiondate.ToString(@"dd/MMM/yyyy") + @"','DD/MM/YYYY') ";
                    lcSqlstring += @"GROUP BY ACRONYM ";
                    lcSqlstring = lcSqlstring + @"HAVING MAX(REPORTDATE) > SYSDATE - " + (tnTotaldays1 + 1).ToString() + @" ) WHERE ROWNUM = 1";
                    loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstring, loLdcommon.gcConn);
                    int val = loLdcommon.moDataadapter.Fill(ldOutstandingdetails);
                    // When a recent report date exists, it replaces the first cutoff.
                    // ldTransactiondate1 becomes the report date for AMOUNT8, and
                    // ldTransactiondate111 becomes the day after it for AMOUNT1. With no row, the
                    // day-offset cutoffs stay.
                    if (ldOutstandingdetails.Rows.Count != 0)
                    {

                        var lcSebiagingdate = Convert.ToDateTime(ldOutstandingdetails.Rows[0]["REPORTDATE"]);
                        ldTransactiondate111 = lcSebiagingdate.AddDays(1);
                        ldTransactiondate1 = Convert.ToDateTime(ldOutstandingdetails.Rows[0]["REPORTDATE"]);
                    }
                    // Cleared because the second and third query shapes build their text with +=
                    // onto lcSqlstring.
                    lcSqlstring = string.Empty;

                }


                string lcCondition = "";
                string lcCrout = "";
                // lcCrout picks the side that AMOUNT8 to AMOUNT13 total: DR for criteria D, and CR
                // for any other value. The literal carries its own quotes and spaces so it can
                // follow DRCR = directly.
                if (tcDatacriteria.Trim() == @"D")
                {
                    lcCrout = @" 'DR' ";
                }
                else
                {
                    lcCrout = @" 'CR' ";
                }
                // Math.Abs maps negative selections onto the same three query shapes. For any
                // other absolute value, no query text is built.
                switch (Math.Abs(tnAngleselection))
                {
                    case 1:
                        // With tnIgnorefirmnumber 0, rows are limited to the session firm.
                        // Otherwise the plus-separated tcFirmfilter becomes an IN list with its
                        // quotes doubled first, so "F1+F2" gives FIRMID IN ('F1','F2').
                        string lcOutstandingFirm = tnIgnorefirmnumber == 0 ? "FIRMID = '" + lcFirmnumber + @"'" : "FIRMID IN ('" + tcFirmfilter.Replace("'", "''").Replace("+", "','") + @"')";
                        // Single-firm runs read V_CUSTBRANCHWISEAGEINGOSOB and multi-firm runs
                        // read V_CUSTBRANCHWISEALLOCATE. The two SELECT lists name the same
                        // columns in a different order, which works because the adjustments below
                        // read every column by name.
                        if (tnIgnorefirmnumber == 0)
                        {
                            lcSqlstring = @" SELECT MAINSTRING,SUBSTRING,CUSTBRANCHID,CUSTMASTERID, ";
                            lcSqlstring += @" MAX(ACCOUNTSTYPE) AS ACCOUNTSTYPE, ";
                            lcSqlstring += @" MAX(BRANCHTYPE) AS BRANCHTYPE, ";
                            // ADJAMOUNT8 to ADJAMOUNT13 all hold one total: every CR entry of the
                            // group inside the WHERE range, with no per-cutoff date bound. The row
                            // loop adds them to AMOUNT1 to AMOUNT6 when the matching side total
                            // has the opposite sign.
                            lcSqlstring += @" SUM(CASE WHEN DRCR = 'CR' THEN TRANSACTIONVALUE ELSE 0 END) AS ADJAMOUNT8, ";
                            lcSqlstring += @" SUM(CASE WHEN DRCR = 'CR' THEN TRANSACTIONVALUE ELSE 0 END) AS ADJAMOUNT9, ";
                            lcSqlstring += @" SUM(CASE WHEN DRCR = 'CR' THEN TRANSACTIONVALUE ELSE 0 END) AS ADJAMOUNT10, ";
                            lcSqlstring += @" SUM(CASE WHEN DRCR = 'CR' THEN TRANSACTIONVALUE ELSE 0 END) AS ADJAMOUNT11, ";
                            lcSqlstring += @" SUM(CASE WHEN DRCR = 'CR' THEN TRANSACTIONVALUE ELSE 0 END) AS ADJAMOUNT12, ";
                            lcSqlstring += @" SUM(CASE WHEN DRCR = 'CR' THEN TRANSACTIONVALUE ELSE 0 END) AS ADJAMOUNT13, ";
                            lcSqlstring += @" MAX(ACCOUNTSNAME) AS ACCOUNTSNAME, ";
                            // The DRCR = DRCR test holds for every entry whose DRCR is not null.
                            // So TOTALAMOUNT is the net balance up to the transaction date, and
                            // AMOUNT1 to AMOUNT6 are net balances up to each cutoff day, from the
                            // first cutoff on.
                            lcSqlstring += @" SUM (CASE WHEN ";
                            lcSqlstring = lcSqlstring + @"TRANSACTIONDATE < TO_DATE('" + ldTransactiondate.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND DRCR = ";
                            lcSqlstring += @"DRCR ";
                            lcSqlstring += @"THEN TRANSACTIONVALUE ";
                            lcSqlstring += @"ELSE 0 END) ";
                            lcSqlstring += @"AS TOTALAMOUNT, ";
                            lcSqlstring += @" SUM (CASE WHEN ";
                            lcSqlstring = lcSqlstring + @"TRANSACTIONDATE < TO_DATE('" + ldTransactiondate111.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND DRCR = ";
                            lcSqlstring += @"DRCR ";
                            lcSqlstring += @"THEN TRANSACTIONVALUE ";
                            lcSqlstring += @"ELSE 0 END) ";
                            lcSqlstring += @"AS AMOUNT1, ";
                            lcSqlstring += @" SUM (CASE WHEN ";
                            lcSqlstring = lcSqlstring + @"TRANSACTIONDATE < TO_DATE('" + ldTransactiondate211.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND DRCR = ";
                            lcSqlstring += @"DRCR ";
                            lcSqlstring += @"THEN TRANSACTIONVALUE ";
                            lcSqlstring += @"ELSE 0 END) ";
                            lcSqlstring += @"AS AMOUNT2, ";
                            lcSqlstring += @" SUM(CASE WHEN ";
                            lcSqlstring = lcSqlstring + @"TRANSACTIONDATE < TO_DATE('" + ldTransactiondate311.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND DRCR = ";
                            lcSqlstring += @"DRCR ";
                            lcSqlstring += @"THEN TRANSACTIONVALUE ";
                            lcSqlstring += @"ELSE 0 END) ";
                            lcSqlstring += @"AS AMOUNT3, ";
                            lcSqlstring += @" SUM(CASE WHEN ";
                            lcSqlstring = lcSqlstring + @"TRANSACTIONDATE < TO_DATE('" + ldTransactiondate411.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND DRCR = ";
                            lcSqlstring += @"DRCR ";
                            lcSqlstring += @"THEN TRANSACTIONVALUE ";
                            lcSqlstring += @"ELSE 0 END) ";
                            lcSqlstring += @"AS AMOUNT4, ";
                            lcSqlstring += @" SUM(CASE WHEN ";
                            lcSqlstring = lcSqlstring + @"TRANSACTIONDATE < TO_DATE('" + ldTransactiondate511.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND DRCR = ";
                            lcSqlstring += @"DRCR ";
                            lcSqlstring += @"THEN TRANSACTIONVALUE ";
                            lcSqlstring += @"ELSE 0 END) ";
                            lcSqlstring += @"AS AMOUNT5, ";
                            lcSqlstring += @" SUM(CASE WHEN ";
                            lcSqlstring = lcSqlstring + @"TRANSACTIONDATE < TO_DATE('" + ldTransactiondate611.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND DRCR = ";
                            lcSqlstring += @"DRCR ";
                            lcSqlstring += @"THEN TRANSACTIONVALUE ";
                            lcSqlstring += @"ELSE 0 END) ";
                            lcSqlstring += @"AS AMOUNT6, ";
                            // AMOUNT8 to AMOUNT13 total only the lcCrout side up to each cutoff.
                            // They compare <= against the cutoff date itself, not < against the
                            // following day as AMOUNT1 to AMOUNT6 do.
                            lcSqlstring += @" SUM(CASE WHEN ";
                            lcSqlstring = lcSqlstring + @"TRANSACTIONDATE <= TO_DATE('" + ldTransactiondate1.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND DRCR = ";
                            lcSqlstring = lcSqlstring + lcCrout + " ";
                            lcSqlstring += @"THEN TRANSACTIONVALUE ";
                            lcSqlstring += @"ELSE 0 END) ";
                            lcSqlstring += @"AS AMOUNT8, ";
                            lcSqlstring += @" SUM(CASE WHEN ";
                            lcSqlstring = lcSqlstring + @"TRANSACTIONDATE <= TO_DATE('" + ldTransactiondate2.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND DRCR = ";
                            lcSqlstring = lcSqlstring + lcCrout + " ";
                            lcSqlstring += @"THEN TRANSACTIONVALUE ";
                            lcSqlstring += @"ELSE 0 END) ";
                            lcSqlstring += @"AS AMOUNT9, ";
                            lcSqlstring += @" SUM(CASE WHEN ";
                            lcSqlstring = lcSqlstring + @"TRANSACTIONDATE <= TO_DATE('" + ldTransactiondate3.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND DRCR = ";
                            lcSqlstring = lcSqlstring + lcCrout + " ";
                            lcSqlstring += @"THEN TRANSACTIONVALUE ";
                            lcSqlstring += @"ELSE 0 END) ";
                            lcSqlstring += @"AS AMOUNT10, ";
                            lcSqlstring += @" SUM(CASE WHEN ";
                            lcSqlstring = lcSqlstring + @"TRANSACTIONDATE<=TO_DATE('" + ldTransactiondate4.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND DRCR = ";
                            lcSqlstring = lcSqlstring + lcCrout + " ";
                            lcSqlstring += @"THEN TRANSACTIONVALUE ELSE 0 ";
                            lcSqlstring += @"END ) ";
                            lcSqlstring += @"AS AMOUNT11, ";
                            lcSqlstring += @" SUM(CASE WHEN ";
                            lcSqlstring = lcSqlstring + @"TRANSACTIONDATE <= TO_DATE('" + ldTransactiondate5.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND DRCR = ";
                            lcSqlstring = lcSqlstring + lcCrout + " ";
                            lcSqlstring += @"THEN TRANSACTIONVALUE ";
                            lcSqlstring += @"ELSE 0 END) ";
                            lcSqlstring += @"AS AMOUNT12, ";
                            lcSqlstring += @" SUM(CASE WHEN ";
                            lcSqlstring = lcSqlstring + @"TRANSACTIONDATE <= TO_DATE('" + ldTransactiondate6.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND DRCR = ";
                            lcSqlstring = lcSqlstring + lcCrout + " ";
                            lcSqlstring += @"THEN TRANSACTIONVALUE ";
                            lcSqlstring += @"ELSE 0 END) ";
                            lcSqlstring += @"AS AMOUNT13 ";
                            lcSqlstring += @" FROM V_CUSTBRANCHWISEAGEINGOSOB ";
                            // The outer bound is the same day-after date that TOTALAMOUNT uses.
                            // FINANCIALYEAR <= gnFinancialyear brings in all earlier years, so the
                            // balances carry forward.
                            lcSqlstring = lcSqlstring + @" WHERE TRANSACTIONDATE < TO_DATE('" + ldTransactiondate.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND " + lcOutstandingFirm;
                            lcSqlstring = lcSqlstring + @" AND FINANCIALYEAR <= " + loLdcommon.gnFinancialyear + " ";
                            // tcMainstring and tcSubstring are appended verbatim after the
                            // financial-year test, so each must be empty or a complete clause
                            // beginning with AND. The branch and scheme lists built earlier follow
                            // them.
                            lcSqlstring = lcSqlstring + lcCondition + tcMainstring + tcSubstring + lcCustmaster + lcScheme + " ";
                            lcSqlstring += @" AND LEDGERTYPE = 'E' ";
                            lcSqlstring += @" AND TRANSACTIONVALUE IS NOT NULL ";
                            lcSqlstring += @" AND CUSTMASTERID IS NOT NULL ";
                            lcSqlstring += @" AND CUSTBRANCHID IS NOT NULL ";
                            lcSqlstring += @" GROUP BY MAINSTRING,SUBSTRING,CUSTBRANCHID,CUSTMASTERID ";
                            // A group survives when its net transaction value or its
                            // EXCESSADJUSTVALUE total is non-zero. ORDER BY then sorts the rows by
                            // MAINSTRING and SUBSTRING.
                            lcSqlstring += @" HAVING ( ";
                            lcSqlstring += @"NVL(SUM(TRANSACTIONVALUE),0)";
                            lcSqlstring += @" <> 0 ";
                            lcSqlstring += @"OR ";
                            lcSqlstring += @"NVL(SUM(EXCESSADJUSTVALUE),0)";
                            lcSqlstring += @" <> 0";
                            lcSqlstring += @" )";
                            lcSqlstring += @" AND ";
                            lcSqlstring += @"COUNT(*) > 0 ";
                            lcSqlstring += @" ORDER BY ";
                            lcSqlstring += @"MAINSTRING,SUBSTRING";
                        }
                        else
                        {
                            // The multi-firm form keeps the same sums. It drops null or zero
                            // values in WHERE and keeps only groups whose net value is non-zero,
                            // without the EXCESSADJUSTVALUE test.
                            lcSqlstring = @" SELECT MAINSTRING,SUBSTRING,CUSTBRANCHID,CUSTMASTERID, ";
                            lcSqlstring += @" MAX(ACCOUNTSTYPE) AS ACCOUNTSTYPE, ";
                            lcSqlstring += @" MAX(BRANCHTYPE) BRANCHTYPE, ";
                            lcSqlstring += @" SUM(CASE WHEN DRCR = 'CR' THEN TRANSACTIONVALUE ELSE 0 END) ";
                            lcSqlstring += @"AS ADJAMOUNT8";
                            lcSqlstring += @", ";
                            lcSqlstring += @" SUM(CASE WHEN DRCR = 'CR' THEN TRANSACTIONVALUE ELSE 0 END) ";
                            lcSqlstring += @"AS ADJAMOUNT9";
                            lcSqlstring += @", ";
                            lcSqlstring += @" SUM(CASE WHEN DRCR='CR' THEN TRANSACTIONVALUE ELSE 0 END) AS ADJAMOUNT10, ";
                            lcSqlstring += @" SUM(CASE WHEN DRCR='CR' THEN TRANSACTIONVALUE ELSE 0 END) AS ADJAMOUNT11, ";
                            lcSqlstring += @" SUM(CASE WHEN DRCR='CR' THEN TRANSACTIONVALUE ELSE 0 END) AS ADJAMOUNT12, ";
                            lcSqlstring += @" SUM(CASE WHEN DRCR='CR' THEN TRANSACTIONVALUE ELSE 0 END) AS ADJAMOUNT13, ";
                            lcSqlstring += @" SUM(CASE WHEN ";
                            lcSqlstring = lcSqlstring + @"TRANSACTIONDATE < TO_DATE('" + ldTransactiondate.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND DRCR = ";
                            lcSqlstring += @"DRCR ";
                            lcSqlstring += @"THEN TRANSACTIONVALUE ";
                            lcSqlstring += @"ELSE 0 END) ";
                            lcSqlstring += @"AS TOTALAMOUNT, ";
                            lcSqlstring += @" SUM(CASE WHEN ";
                            lcSqlstring = lcSqlstring + @"TRANSACTIONDATE < TO_DATE('" + ldTransactiondate111.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND DRCR = ";
                            lcSqlstring += @"DRCR ";
                            lcSqlstring += @"THEN TRANSACTIONVALUE ";
                            lcSqlstring += @"ELSE 0 END) ";
                            lcSqlstring += @"AS AMOUNT1, ";
                            lcSqlstring += @" SUM(CASE WHEN ";
                            lcSqlstring = lcSqlstring + @"TRANSACTIONDATE < TO_DATE('" + ldTransactiondate211.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND DRCR = ";
                            lcSqlstring += @"DRCR ";
                            lcSqlstring += @"THEN TRANSACTIONVALUE ";
                            lcSqlstring += @"ELSE 0 END) ";
                            lcSqlstring += @"AS AMOUNT2, ";
                            lcSqlstring += @" SUM(CASE WHEN ";
                            lcSqlstring = lcSqlstring + @"TRANSACTIONDATE < TO_DATE('" + ldTransactiondate311.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND DRCR = ";
                            lcSqlstring += @"DRCR ";
                            lcSqlstring += @"THEN TRANSACTIONVALUE ";
                            lcSqlstring += @"ELSE 0 END) ";
                            lcSqlstring += @"AS AMOUNT3, ";
                            lcSqlstring += @" SUM(CASE WHEN ";
                            lcSqlstring = lcSqlstring + @"TRANSACTIONDATE < TO_DATE('" + ldTransactiondate411.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND DRCR = ";
                            lcSqlstring += @"DRCR ";
                            lcSqlstring += @"THEN TRANSACTIONVALUE ";
                            lcSqlstring += @"ELSE 0 END) ";
                            lcSqlstring += @"AS AMOUNT4, ";
                            lcSqlstring += @" SUM(CASE WHEN ";
                            lcSqlstring = lcSqlstring + @"TRANSACTIONDATE < TO_DATE('" + ldTransactiondate511.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND DRCR = ";
                            lcSqlstring += @"DRCR ";
                            lcSqlstring += @"THEN TRANSACTIONVALUE ";
                            lcSqlstring += @"ELSE 0 END) ";
                            lcSqlstring += @"AS AMOUNT5, ";
                            lcSqlstring += @" SUM(CASE WHEN ";
                            lcSqlstring = lcSqlstring + @"TRANSACTIONDATE < TO_DATE('" + ldTransactiondate611.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND DRCR = ";
                            lcSqlstring += @"DRCR ";
                            lcSqlstring += @"THEN TRANSACTIONVALUE ";
                            lcSqlstring += @"ELSE 0 END) ";
                            lcSqlstring += @"AS AMOUNT6, ";
                            lcSqlstring += @" SUM(CASE WHEN ";
                            lcSqlstring = lcSqlstring + @"TRANSACTIONDATE <= TO_DATE('" + ldTransactiondate1.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND DRCR = ";
                            lcSqlstring = lcSqlstring + lcCrout + " ";
                            lcSqlstring += @"THEN TRANSACTIONVALUE ";
                            lcSqlstring += @"ELSE 0 END) ";
                            lcSqlstring += @"AS AMOUNT8, ";
                            lcSqlstring += @" SUM(CASE WHEN ";
                            lcSqlstring = lcSqlstring + @"TRANSACTIONDATE <= TO_DATE('" + ldTransactiondate2.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND DRCR = ";
                            lcSqlstring = lcSqlstring + lcCrout + " ";
                            lcSqlstring += @"THEN TRANSACTIONVALUE ";
                            lcSqlstring += @"ELSE 0 END) ";
                            lcSqlstring += @"AS AMOUNT9, ";
                            lcSqlstring += @" SUM(CASE WHEN ";
                            lcSqlstring = lcSqlstring + @"TRANSACTIONDATE <= TO_DATE('" + ldTransactiondate3.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND DRCR = ";
                            lcSqlstring = lcSqlstring + lcCrout + " ";
                            lcSqlstring += @"THEN TRANSACTIONVALUE ";
                            lcSqlstring += @"ELSE 0 END) ";
                            lcSqlstring += @"AS AMOUNT10, ";
                            lcSqlstring += @" SUM(CASE WHEN ";
                            lcSqlstring = lcSqlstring + @"TRANSACTIONDATE <= TO_DATE('" + ldTransactiondate4.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND DRCR = ";
                            lcSqlstring = lcSqlstring + lcCrout + " ";
                            lcSqlstring += @"THEN TRANSACTIONVALUE ";
                            lcSqlstring += @"ELSE 0 END) ";
                            lcSqlstring += @"AS AMOUNT11, ";
                            lcSqlstring += @" SUM(CASE WHEN ";
                            lcSqlstring = lcSqlstring + @"TRANSACTIONDATE <= TO_DATE('" + ldTransactiondate5.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND DRCR = ";
                            lcSqlstring = lcSqlstring + lcCrout + " ";
                            lcSqlstring += @"THEN TRANSACTIONVALUE ";
                            lcSqlstring += @"ELSE 0 END) ";
                            lcSqlstring += @"AS AMOUNT12, ";
                            lcSqlstring += @" SUM(CASE WHEN ";
                            lcSqlstring = lcSqlstring + @"TRANSACTIONDATE <= TO_DATE('" + ldTransactiondate6.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND DRCR = ";
                            lcSqlstring = lcSqlstring + lcCrout + " ";
                            lcSqlstring += @"THEN TRANSACTIONVALUE ";
                            lcSqlstring += @"ELSE 0 END) ";
                            lcSqlstring += @"AS AMOUNT13";
                            lcSqlstring += @", MAX(ACCOUNTSNAME) AS ACCOUNTSNAME ";
                            lcSqlstring += @" FROM V_CUSTBRANCHWISEALLOCATE ";
                            lcSqlstring = lcSqlstring + @" WHERE TRANSACTIONDATE < TO_DATE('" + ldTransactiondate.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND " + lcOutstandingFirm;
                            lcSqlstring = lcSqlstring + @" AND FINANCIALYEAR <= " + loLdcommon.gnFinancialyear + " ";
                            lcSqlstring = lcSqlstring + lcCondition + tcMainstring + tcSubstring + lcCustmaster + lcScheme + " ";
                            lcSqlstring += @" AND LEDGERTYPE='E' ";
                            lcSqlstring += @" AND TRANSACTIONDATE IS NOT NULL ";
                            lcSqlstring += @" AND NVL(TRANSACTIONVALUE,0) <> 0";
                            lcSqlstring += @" AND CUSTBRANCHID IS NOT NULL";
                            lcSqlstring += @" GROUP BY MAINSTRING,SUBSTRING,CUSTBRANCHID,CUSTMASTERID ";
                            lcSqlstring += @" HAVING NVL(SUM(TRANSACTIONVALUE),0)<>0 ";
                            lcSqlstring += @" ORDER BY MAINSTRING,SUBSTRING ";
                        }
                        break;
                    case 2:

                        // Here the firm list is joined with a comma and a space, so "F1+F2" gives
                        // FIRMID IN('F1', 'F2').
                        string lcOutstandingFirmcom = tnIgnorefirmnumber == 0 ? "FIRMID='" + lcFirmnumber + @"'" : "FIRMID IN('" + tcFirmfilter.Replace("'", "''").Replace("+", "', '") + @"')";

                        // The second shape computes only AMOUNT1 and AMOUNT8, both against the
                        // first cutoff, which the report-date lookup may have moved. AMOUNT2 to
                        // AMOUNT6 come back as constant zeros, so the credit-side code that reads
                        // them for every angle still finds the columns. TOTALAMOUNT and ADJAMOUNT9
                        // to ADJAMOUNT13 are absent, and later code reads them only for angles 1
                        // and 3.
                        lcSqlstring += @"SELECT MAINSTRING,SUBSTRING,CUSTBRANCHID,CUSTMASTERID, ";
                        lcSqlstring += @" 0 AS AMOUNT2, ";
                        lcSqlstring += @" 0 AS AMOUNT3, ";
                        lcSqlstring += @" 0 AS AMOUNT4, ";
                        lcSqlstring += @" 0 AS AMOUNT5, ";
                        lcSqlstring += @" 0 AS AMOUNT6, ";
                        lcSqlstring += @" MAX(ACCOUNTSNAME) AS ACCOUNTSNAME, ";
                        lcSqlstring += @" MAX(BRANCHNAME) AS BRANCHNAME, ";
                        lcSqlstring += @" SUM(CASE WHEN DRCR = 'CR' THEN TRANSACTIONVALUE ELSE 0 END) ADJAMOUNT8, ";
                        lcSqlstring += @" SUM(CASE WHEN LEDGERTYPE = 'E' AND ";
                        lcSqlstring = lcSqlstring + @"TRANSACTIONDATE < TO_DATE ('" + ldTransactiondate111.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND DRCR = ";
                        lcSqlstring += @" DRCR ";
                        lcSqlstring += @"THEN TRANSACTIONVALUE ELSE 0 ";
                        lcSqlstring += @"END ) ";
                        lcSqlstring += @"AS AMOUNT1,";
                        lcSqlstring += @" SUM(CASE WHEN LEDGERTYPE = 'E' AND ";
                        lcSqlstring = lcSqlstring + @"TRANSACTIONDATE<=TO_DATE('" + ldTransactiondate1.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND DRCR = ";
                        lcSqlstring = lcSqlstring + lcCrout + " ";
                        lcSqlstring += @"THEN TRANSACTIONVALUE ELSE 0 ";
                        lcSqlstring += @"END ) ";
                        lcSqlstring += @"AS AMOUNT8 ";
                        lcSqlstring += @" FROM V_CUSTBRANCHWISEALLOCATE ";
                        lcSqlstring = lcSqlstring + @" WHERE TRANSACTIONDATE<TO_DATE('" + ldTransactiondate.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND " + lcOutstandingFirmcom;
                        lcSqlstring = lcSqlstring + @" AND FINANCIALYEAR<= " + loLdcommon.gnFinancialyear + " ";
                        lcSqlstring = lcSqlstring + lcCondition + tcMainstring + tcSubstring + lcCustmaster + lcScheme + " ";
                        lcSqlstring += @" AND LEDGERTYPE = 'E'";
                        lcSqlstring += @" GROUP BY MAINSTRING,SUBSTRING,CUSTBRANCHID,CUSTMASTERID ";
                        lcSqlstring += @" HAVING NVL(SUM(TRANSACTIONVALUE),0)<>0 ";

                        break;
                    case 3:
                        string lcOutstandingFirmLegal = tnIgnorefirmnumber == 0 ? "FIRMID = '" + lcFirmnumber + @"'" : "FIRMID IN ('" + tcFirmfilter.Replace("'", "''").Replace("+", "','") + @"')";

                        // The third shape sums each group over a UNION ALL of both views. Each
                        // branch is also grouped by UPE, so one customer can contribute several
                        // inner rows that the outer GROUP BY folds together, keeping MAX(UPE).
                        lcSqlstring += @" SELECT MAINSTRING,SUBSTRING,CUSTBRANCHID,CUSTMASTERID, ";
                        lcSqlstring += @" SUM(TOTALAMOUNT) AS TOTALAMOUNT, ";
                        lcSqlstring += @" SUM(AMOUNT1) AS AMOUNT1, ";
                        lcSqlstring += @" SUM(AMOUNT2) AS AMOUNT2, ";
                        lcSqlstring += @" SUM(AMOUNT3) AS AMOUNT3, ";
                        lcSqlstring += @" SUM(AMOUNT4) AS AMOUNT4, ";
                        lcSqlstring += @" SUM(AMOUNT5) AS AMOUNT5, ";
                        lcSqlstring += @" SUM(AMOUNT6) AS AMOUNT6, ";
                        lcSqlstring += @" SUM(AMOUNT8) AS AMOUNT8, ";
                        lcSqlstring += @" SUM(AMOUNT9) AS AMOUNT9, ";
                        lcSqlstring += @" SUM(AMOUNT10) AS AMOUNT10, ";
                        lcSqlstring += @" SUM(AMOUNT11) AS AMOUNT11, ";
                        lcSqlstring += @" SUM(AMOUNT12) AS AMOUNT12, ";
                        lcSqlstring += @" SUM(AMOUNT13) AS AMOUNT13, ";
                        lcSqlstring += @" SUM(ADJAMOUNT8) AS ADJAMOUNT8, ";
                        lcSqlstring += @" SUM(ADJAMOUNT9) AS ADJAMOUNT9, ";
                        lcSqlstring += @" SUM(ADJAMOUNT10) AS ADJAMOUNT10, ";
                        lcSqlstring += @" SUM(ADJAMOUNT11) AS ADJAMOUNT11, ";
                        lcSqlstring += @" SUM(ADJAMOUNT12) AS ADJAMOUNT12, ";
                        lcSqlstring += @" SUM(ADJAMOUNT13) AS ADJAMOUNT13, ";
                        lcSqlstring += @" MAX(ACCOUNTSTYPE) ACCOUNTSTYPE, ";
                        lcSqlstring += @" MAX(BRANCHTYPE)  BRANCHTYPE, ";
                        lcSqlstring += @" MAX(UPE) UPE ";
                        lcSqlstring += @" FROM ( ";
                        // UNION ALL pairs columns by position, so both inner selects must keep the
                        // same column order: keys, types, ADJAMOUNT8-13, TOTALAMOUNT, AMOUNT1-6,
                        // AMOUNT8-13, then UPE.
                        lcSqlstring += @" SELECT MAINSTRING,SUBSTRING,CUSTBRANCHID,CUSTMASTERID, ";
                        lcSqlstring += @" MAX(ACCOUNTSTYPE) AS ACCOUNTSTYPE, MAX(BRANCHTYPE) AS BRANCHTYPE, ";
                        lcSqlstring += @" SUM(CASE WHEN DRCR = 'CR' THEN TRANSACTIONVALUE ELSE 0 END) AS ADJAMOUNT8, SUM(CASE WHEN DRCR = 'CR' THEN TRANSACTIONVALUE ELSE 0 END) AS ADJAMOUNT9, SUM(CASE WHEN DRCR = 'CR' THEN TRANSACTIONVALUE ELSE 0 END) AS ADJAMOUNT10, SUM(CASE WHEN DRCR = 'CR' THEN TRANSACTIONVALUE ELSE 0 END) AS ADJAMOUNT11, SUM(CASE WHEN DRCR = 'CR' THEN TRANSACTIONVALUE ELSE 0 END) AS ADJAMOUNT12, SUM(CASE WHEN DRCR = 'CR' THEN TRANSACTIONVALUE ELSE 0 END) AS ADJAMOUNT13, ";
                        // In this shape, LEDGERTYPE = 'E' sits inside each amount CASE rather than
                        // in WHERE. The ADJAMOUNT totals and the inner HAVING test therefore count
                        // entries of every ledger type.
                        lcSqlstring += @" SUM(CASE WHEN LEDGERTYPE = 'E' AND ";
                        lcSqlstring = lcSqlstring + @"TRANSACTIONDATE < TO_DATE ('" + ldTransactiondate.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND DRCR = ";
                        lcSqlstring += @" DRCR ";
                        lcSqlstring += @"THEN TRANSACTIONVALUE ELSE 0 ";
                        lcSqlstring += @"END ) ";
                        lcSqlstring += @"AS TOTALAMOUNT,";
                        lcSqlstring += @" SUM(CASE WHEN LEDGERTYPE = 'E' AND ";
                        lcSqlstring = lcSqlstring + @"TRANSACTIONDATE < TO_DATE ('" + ldTransactiondate111.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND DRCR = ";
                        lcSqlstring += @" DRCR ";
                        lcSqlstring += @"THEN TRANSACTIONVALUE ELSE 0 ";
                        lcSqlstring += @"END ) ";
                        lcSqlstring += @"AS AMOUNT1,";
                        lcSqlstring += @" SUM(CASE WHEN LEDGERTYPE = 'E' AND ";
                        lcSqlstring = lcSqlstring + @"TRANSACTIONDATE < TO_DATE ('" + ldTransactiondate211.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND DRCR = ";
                        lcSqlstring += @" DRCR ";
                        lcSqlstring += @"THEN TRANSACTIONVALUE ELSE 0 ";
                        lcSqlstring += @"END ) ";
                        lcSqlstring += @"AS AMOUNT2,";
                        lcSqlstring += @" SUM(CASE WHEN LEDGERTYPE = 'E' AND ";
                        lcSqlstring = lcSqlstring + @"TRANSACTIONDATE < TO_DATE ('" + ldTransactiondate311.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND DRCR = ";
                        lcSqlstring += @" DRCR ";
                        lcSqlstring += @"THEN TRANSACTIONVALUE ELSE 0 ";
                        lcSqlstring += @"END ) ";
                        lcSqlstring += @"AS AMOUNT3,";
                        lcSqlstring += @" SUM(CASE WHEN LEDGERTYPE = 'E' AND ";
                        lcSqlstring = lcSqlstring + @"TRANSACTIONDATE < TO_DATE ('" + ldTransactiondate411.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND DRCR = ";
                        lcSqlstring += @" DRCR ";
                        lcSqlstring += @"THEN TRANSACTIONVALUE ELSE 0 ";
                        lcSqlstring += @"END ) ";
                        lcSqlstring += @"AS AMOUNT4,";
                        lcSqlstring += @" SUM(CASE WHEN LEDGERTYPE = 'E' AND ";
                        lcSqlstring = lcSqlstring + @"TRANSACTIONDATE < TO_DATE ('" + ldTransactiondate511.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND DRCR = ";
                        lcSqlstring += @" DRCR ";
                        lcSqlstring += @"THEN TRANSACTIONVALUE ELSE 0 ";
                        lcSqlstring += @"END ) ";
                        lcSqlstring += @"AS AMOUNT5,";
                        lcSqlstring += @" SUM(CASE WHEN LEDGERTYPE = 'E' AND ";
                        lcSqlstring = lcSqlstring + @"TRANSACTIONDATE < TO_DATE ('" + ldTransactiondate611.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND DRCR = ";
                        lcSqlstring += @" DRCR ";
                        lcSqlstring += @"THEN TRANSACTIONVALUE ELSE 0 ";
                        lcSqlstring += @"END ) ";
                        lcSqlstring += @"AS AMOUNT6,";
                        lcSqlstring += @" SUM(CASE WHEN LEDGERTYPE = 'E' AND ";
                        lcSqlstring = lcSqlstring + @"TRANSACTIONDATE<=TO_DATE('" + ldTransactiondate1.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND DRCR = ";
                        lcSqlstring = lcSqlstring + lcCrout + " ";
                        lcSqlstring += @"THEN TRANSACTIONVALUE ELSE 0 ";
                        lcSqlstring += @"END ) ";
                        lcSqlstring += @"AS AMOUNT8,";
                        lcSqlstring += @" SUM(CASE WHEN LEDGERTYPE = 'E' AND ";
                        lcSqlstring = lcSqlstring + @"TRANSACTIONDATE<=TO_DATE('" + ldTransactiondate2.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND DRCR = ";
                        lcSqlstring = lcSqlstring + lcCrout + " ";
                        lcSqlstring += @"THEN TRANSACTIONVALUE ELSE 0 ";
                        lcSqlstring += @"END ) ";
                        lcSqlstring += @"AS AMOUNT9,";
                        lcSqlstring += @" SUM(CASE WHEN LEDGERTYPE = 'E' AND ";
                        lcSqlstring = lcSqlstring + @"TRANSACTIONDATE<=TO_DATE('" + ldTransactiondate3.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND DRCR = ";
                        lcSqlstring = lcSqlstring + lcCrout + " ";
                        lcSqlstring += @"THEN TRANSACTIONVALUE ELSE 0 ";
                        lcSqlstring += @"END ) ";
                        lcSqlstring += @"AS AMOUNT10,";
                        lcSqlstring += @" SUM(CASE WHEN LEDGERTYPE = 'E' AND ";
                        lcSqlstring = lcSqlstring + @"TRANSACTIONDATE<=TO_DATE('" + ldTransactiondate4.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND DRCR = ";
                        lcSqlstring = lcSqlstring + lcCrout + " ";
                        lcSqlstring += @"THEN TRANSACTIONVALUE ELSE 0 ";
                        lcSqlstring += @"END ) ";
                        lcSqlstring += @"AS AMOUNT11,";
                        lcSqlstring += @" SUM(CASE WHEN LEDGERTYPE = 'E' AND ";
                        lcSqlstring = lcSqlstring + @"TRANSACTIONDATE<=TO_DATE('" + ldTransactiondate5.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND DRCR = ";
                        lcSqlstring = lcSqlstring + lcCrout + " ";
                        lcSqlstring += @"THEN TRANSACTIONVALUE ELSE 0 ";
                        lcSqlstring += @"END ) ";
                        lcSqlstring += @"AS AMOUNT12,";
                        lcSqlstring += @" SUM(CASE WHEN LEDGERTYPE = 'E' AND ";
                        lcSqlstring = lcSqlstring + @"TRANSACTIONDATE<=TO_DATE('" + ldTransactiondate6.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND DRCR = ";
                        lcSqlstring = lcSqlstring + lcCrout + " ";
                        lcSqlstring += @"THEN TRANSACTIONVALUE ELSE 0 ";
                        lcSqlstring += @"END ) ";
                        lcSqlstring += @"AS AMOUNT13";
                        lcSqlstring += @",UPE";
                        lcSqlstring += @" FROM V_CUSTBRANCHWISEAGEINGOSOB";
                        lcSqlstring = lcSqlstring + @" WHERE TRANSACTIONDATE < TO_DATE('" + ldTransactiondate.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND " + lcOutstandingFirmLegal;
                        lcSqlstring = lcSqlstring + @" AND FINANCIALYEAR <= " + loLdcommon.gnFinancialyear + " ";
                        lcSqlstring = lcSqlstring + lcCondition + tcMainstring + tcSubstring + lcCustmaster + lcScheme + " ";
                        lcSqlstring += @" AND CUSTBRANCHID IS NOT NULL ";
                        lcSqlstring += @" GROUP BY MAINSTRING,SUBSTRING,CUSTBRANCHID,CUSTMASTERID ";
                        lcSqlstring += @",UPE ";
                        lcSqlstring += @" HAVING NVL(SUM(TRANSACTIONVALUE),0)<>0 ";
                        lcSqlstring += @" UNION ALL ";
                        lcSqlstring += @" SELECT MAINSTRING,SUBSTRING,CUSTBRANCHID,CUSTMASTERID, ";
                        lcSqlstring += @" MAX(ACCOUNTSTYPE) ACCOUNTSTYPE, MAX(BRANCHTYPE) BRANCHTYPE, ";
                        lcSqlstring += @" SUM(CASE WHEN DRCR='CR' THEN TRANSACTIONVALUE ELSE 0 END) ADJAMOUNT8, SUM(CASE WHEN DRCR='CR' THEN TRANSACTIONVALUE ELSE 0 END) ADJAMOUNT9, SUM(CASE WHEN DRCR='CR' THEN TRANSACTIONVALUE ELSE 0 END) ADJAMOUNT10, SUM(CASE WHEN DRCR='CR' THEN TRANSACTIONVALUE ELSE 0 END) ADJAMOUNT11, SUM(CASE WHEN DRCR='CR' THEN TRANSACTIONVALUE ELSE 0 END) ADJAMOUNT12, SUM(CASE WHEN DRCR='CR' THEN TRANSACTIONVALUE ELSE 0 END) ADJAMOUNT13, ";
                        lcSqlstring += @" SUM(CASE WHEN LEDGERTYPE = 'E' AND ";
                        lcSqlstring = lcSqlstring + @"TRANSACTIONDATE < TO_DATE ('" + ldTransactiondate.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND DRCR = ";
                        lcSqlstring += @" DRCR ";
                        lcSqlstring += @"THEN TRANSACTIONVALUE ELSE 0 ";
                        lcSqlstring += @"END ) ";
                        lcSqlstring += @"AS TOTALAMOUNT,";
                        lcSqlstring += @" SUM(CASE WHEN LEDGERTYPE = 'E' AND ";
                        lcSqlstring = lcSqlstring + @"TRANSACTIONDATE < TO_DATE ('" + ldTransactiondate111.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND DRCR = ";
                        lcSqlstring += @" DRCR ";
                        lcSqlstring += @"THEN TRANSACTIONVALUE ELSE 0 ";
                        lcSqlstring += @"END ) ";
                        lcSqlstring += @"AS AMOUNT1,";
                        lcSqlstring += @" SUM(CASE WHEN LEDGERTYPE = 'E' AND ";
                        lcSqlstring = lcSqlstring + @"TRANSACTIONDATE < TO_DATE ('" + ldTransactiondate211.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND DRCR = ";
                        lcSqlstring += @" DRCR ";
                        lcSqlstring += @"THEN TRANSACTIONVALUE ELSE 0 ";
                        lcSqlstring += @"END ) ";
                        lcSqlstring += @"AS AMOUNT2,";
                        lcSqlstring += @" SUM(CASE WHEN LEDGERTYPE = 'E' AND ";
                        lcSqlstring = lcSqlstring + @"TRANSACTIONDATE < TO_DATE ('" + ldTransactiondate311.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND DRCR = ";
                        lcSqlstring += @" DRCR ";
                        lcSqlstring += @"THEN TRANSACTIONVALUE ELSE 0 ";
                        lcSqlstring += @"END ) ";
                        lcSqlstring += @"AS AMOUNT3,";
                        lcSqlstring += @" SUM(CASE WHEN LEDGERTYPE = 'E' AND ";
                        lcSqlstring = lcSqlstring + @"TRANSACTIONDATE < TO_DATE ('" + ldTransactiondate411.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND DRCR = ";
                        lcSqlstring += @" DRCR ";
                        lcSqlstring += @"THEN TRANSACTIONVALUE ELSE 0 ";
                        lcSqlstring += @"END ) ";
                        lcSqlstring += @"AS AMOUNT4,";
                        lcSqlstring += @" SUM(CASE WHEN LEDGERTYPE = 'E' AND ";
                        lcSqlstring = lcSqlstring + @"TRANSACTIONDATE < TO_DATE ('" + ldTransactiondate511.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND DRCR = ";
                        lcSqlstring += @" DRCR ";
                        lcSqlstring += @"THEN TRANSACTIONVALUE ELSE 0 ";
                        lcSqlstring += @"END ) ";
                        lcSqlstring += @"AS AMOUNT5,";
                        lcSqlstring += @" SUM(CASE WHEN LEDGERTYPE = 'E' AND ";
                        lcSqlstring = lcSqlstring + @"TRANSACTIONDATE < TO_DATE ('" + ldTransactiondate611.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND DRCR = ";
                        lcSqlstring += @" DRCR ";
                        lcSqlstring += @"THEN TRANSACTIONVALUE ELSE 0 ";
                        lcSqlstring += @"END ) ";
                        lcSqlstring += @"AS AMOUNT6,";
                        lcSqlstring += @" SUM(CASE WHEN LEDGERTYPE = 'E' AND ";
                        lcSqlstring = lcSqlstring + @"TRANSACTIONDATE<=TO_DATE('" + ldTransactiondate1.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND DRCR = ";
                        lcSqlstring = lcSqlstring + lcCrout + " ";
                        lcSqlstring += @"THEN TRANSACTIONVALUE ELSE 0 ";
                        lcSqlstring += @"END ) ";
                        lcSqlstring += @"AS AMOUNT8,";
                        lcSqlstring += @" SUM(CASE WHEN LEDGERTYPE = 'E' AND ";
                        lcSqlstring = lcSqlstring + @"TRANSACTIONDATE<=TO_DATE('" + ldTransactiondate2.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND DRCR = ";
                        lcSqlstring = lcSqlstring + lcCrout + " ";
                        lcSqlstring += @"THEN TRANSACTIONVALUE ELSE 0 ";
                        lcSqlstring += @"END ) ";
                        lcSqlstring += @"AS AMOUNT9,";
                        lcSqlstring += @" SUM(CASE WHEN LEDGERTYPE = 'E' AND ";
                        lcSqlstring = lcSqlstring + @"TRANSACTIONDATE<=TO_DATE('" + ldTransactiondate3.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND DRCR = ";
                        lcSqlstring = lcSqlstring + lcCrout + " ";
                        lcSqlstring += @"THEN TRANSACTIONVALUE ELSE 0 ";
                        lcSqlstring += @"END ) ";
                        lcSqlstring += @"AS AMOUNT10,";
                        lcSqlstring += @" SUM(CASE WHEN LEDGERTYPE = 'E' AND ";
                        lcSqlstring = lcSqlstring + @"TRANSACTIONDATE<=TO_DATE('" + ldTransactiondate4.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND DRCR = ";
                        lcSqlstring = lcSqlstring + lcCrout + " ";
                        lcSqlstring += @"THEN TRANSACTIONVALUE ELSE 0 ";
                        lcSqlstring += @"END ) ";
                        lcSqlstring += @"AS AMOUNT11,";
                        lcSqlstring += @" SUM(CASE WHEN LEDGERTYPE = 'E' AND ";
                        lcSqlstring = lcSqlstring + @"TRANSACTIONDATE<=TO_DATE('" + ldTransactiondate5.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND DRCR = ";
                        lcSqlstring = lcSqlstring + lcCrout + " ";
                        lcSqlstring += @"THEN TRANSACTIONVALUE ELSE 0 ";
                        lcSqlstring += @"END ) ";
                        lcSqlstring += @"AS AMOUNT12,";
                        lcSqlstring += @" SUM(CASE WHEN LEDGERTYPE = 'E' AND ";
                        lcSqlstring = lcSqlstring + @"TRANSACTIONDATE<=TO_DATE('" + ldTransactiondate6.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND DRCR = ";
                        lcSqlstring = lcSqlstring + lcCrout + " ";
                        lcSqlstring += @"THEN TRANSACTIONVALUE ELSE 0 ";
                        lcSqlstring += @"END ) ";
                        lcSqlstring += @"AS AMOUNT13";
                        lcSqlstring += @",UPE";
                        lcSqlstring += @" FROM V_CUSTBRANCHWISEALLOCATE";
                        lcSqlstring = lcSqlstring + @" WHERE TRANSACTIONDATE < TO_DATE('" + ldTransactiondate.ToString(@"dd/MMM/yyyy") + @"', 'DD/MM/YYYY') AND " + lcOutstandingFirmLegal;
                        lcSqlstring = lcSqlstring + @" AND FINANCIALYEAR <= " + loLdcommon.gnFinancialyear + " ";
                        lcSqlstring = lcSqlstring + lcCondition + tcMainstring + tcSubstring + lcCustmaster + lcScheme + " ";
                        lcSqlstring += @" AND CUSTBRANCHID IS NOT NULL";
                        lcSqlstring += @" AND CUSTMASTERID IS NOT NULL ";
                        lcSqlstring += @" AND TRANSACTIONDATE IS NOT NULL ";
                        lcSqlstring += @" GROUP BY MAINSTRING,SUBSTRING,CUSTBRANCHID,CUSTMASTERID";
                        lcSqlstring += @",UPE";
                        lcSqlstring += @" HAVING NVL(SUM(TRANSACTIONVALUE),0)<>0";
                        // The outer query drops rows with null customer keys. It keeps a group
                        // when its summed TOTALAMOUNT or AMOUNT1 is non-zero.
                        lcSqlstring += @" ) TEMP001";
                        lcSqlstring += @" WHERE TEMP001.CUSTMASTERID IS NOT NULL";
                        lcSqlstring += @" AND TEMP001.CUSTBRANCHID IS NOT NULL ";
                        lcSqlstring += @" GROUP BY MAINSTRING,SUBSTRING,CUSTBRANCHID,CUSTMASTERID ";
                        lcSqlstring += @" HAVING  ( ";
                        lcSqlstring += @"NVL(SUM(TOTALAMOUNT),0)";
                        lcSqlstring += @" <> 0 ";
                        lcSqlstring += @"OR ";
                        lcSqlstring += @"NVL(SUM(AMOUNT1),0)";
                        lcSqlstring += @" <> 0";
                        lcSqlstring += @" )";
                        lcSqlstring += @" AND ";
                        lcSqlstring += @"COUNT(*) > 0 ";
                        break;
                }
                // Fill runs the chosen text on the session connection and adds its rows to
                // ldUnallocated. The adapter stays on the session in moDataadapter, replacing the
                // one from any lookup above.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstring, loLdcommon.gcConn);
                int rows = loLdcommon.moDataadapter.Fill(ldUnallocated);
 
                // MAINSTRING as the primary key requires non-null values that are unique across
                // all filled rows. A repeated or null value makes DataTable throw, and the catch
                // then returns null.
                ldUnallocated.PrimaryKey = new DataColumn[] { ldUnallocated.Columns["MAINSTRING"] };

                // Each row is adjusted in place in two passes: first sign clean-up and the CR
                // adjustment for the chosen side, then the tnAmount threshold. Reversing the
                // passes would change which buckets the threshold sees.
                for (int I = 0; I <= ldUnallocated.Rows.Count - 1; I++)
                {
                    if (tcDatacriteria.Trim() == @"D")
                    {
                        // In the debit view, a negative AMOUNT1 becomes zero for every angle.
                        // Angle 1 also clears negative AMOUNT2 to AMOUNT6, while angle 3 keeps
                        // them negative.
                        if (Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT1"]) < 0)
                        {
                            ldUnallocated.Rows[I]["AMOUNT1"] = 0;
                        }
                        if (Math.Abs(tnAngleselection) == 1)
                        {
                            if (Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT2"]) < 0)
                            {
                                ldUnallocated.Rows[I]["AMOUNT2"] = 0;
                            }
                            if (Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT3"]) < 0)
                            {
                                ldUnallocated.Rows[I]["AMOUNT3"] = 0;
                            }
                            if (Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT4"]) < 0)
                            {
                                ldUnallocated.Rows[I]["AMOUNT4"] = 0;
                            }
                            if (Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT5"]) < 0)
                            {
                                ldUnallocated.Rows[I]["AMOUNT5"] = 0;
                            }
                            if (Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT6"]) < 0)
                            {
                                ldUnallocated.Rows[I]["AMOUNT6"] = 0;
                            }
                        }

                        // A bucket absorbs its ADJAMOUNT when the debit-side total up to its
                        // cutoff is negative while the bucket is positive. Example: AMOUNT1 = 500,
                        // AMOUNT8 = -200, ADJAMOUNT8 = -150 gives AMOUNT1 = 350. Because this runs
                        // after the clamp, a bucket just set to zero is not adjusted.
                        if (Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT8"]) < 0)
                        {
                            if (Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT1"]) > 0)
                            {
                                ldUnallocated.Rows[I]["AMOUNT1"] = Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT1"]) + Convert.ToDouble(ldUnallocated.Rows[I]["ADJAMOUNT8"]);
                            }
                        }
                        // AMOUNT9 to AMOUNT13 are paired with AMOUNT2 to AMOUNT6 and ADJAMOUNT9 to
                        // ADJAMOUNT13. This runs only for angles 1 and 3, since the second query
                        // shape returns none of those columns.
                        if (Math.Abs(tnAngleselection) == 1 || Math.Abs(tnAngleselection) == 3)
                        {
                            if (Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT9"]) < 0)
                            {
                                if (Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT2"]) > 0)
                                {
                                    ldUnallocated.Rows[I]["AMOUNT2"] = Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT2"]) + Convert.ToDouble(ldUnallocated.Rows[I]["ADJAMOUNT9"]);
                                }
                            }
                            if (Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT10"]) < 0)
                            {
                                if (Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT3"]) > 0)
                                {
                                    ldUnallocated.Rows[I]["AMOUNT3"] = Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT3"]) + Convert.ToDouble(ldUnallocated.Rows[I]["ADJAMOUNT10"]);
                                }
                            }
                            if (Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT11"]) < 0)
                            {
                                if (Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT4"]) > 0)
                                {
                                    ldUnallocated.Rows[I]["AMOUNT4"] = Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT4"]) + Convert.ToDouble(ldUnallocated.Rows[I]["ADJAMOUNT11"]);
                                }
                            }
                            if (Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT12"]) < 0)
                            {
                                if (Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT5"]) > 0)
                                {
                                    ldUnallocated.Rows[I]["AMOUNT5"] = Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT5"]) + Convert.ToDouble(ldUnallocated.Rows[I]["ADJAMOUNT12"]);
                                }
                            }
                            if (Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT13"]) < 0)
                            {
                                if (Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT6"]) > 0)
                                {
                                    ldUnallocated.Rows[I]["AMOUNT6"] = Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT6"]) + Convert.ToDouble(ldUnallocated.Rows[I]["ADJAMOUNT13"]);
                                }
                            }
                        }
                    }
                    else if (tcDatacriteria.Trim() == @"C")
                    {
                        // The credit view mirrors the debit rules with the signs reversed, and
                        // zeroes positive buckets for every angle. A tcDatacriteria other than D
                        // or C skips this block entirely, but still meets the credit-side
                        // threshold below.
                        if (Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT1"]) > 0)
                        {
                            ldUnallocated.Rows[I]["AMOUNT1"] = 0;
                        }
                        if (Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT2"]) > 0)
                        {
                            ldUnallocated.Rows[I]["AMOUNT2"] = 0;
                        }
                        if (Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT3"]) > 0)
                        {
                            ldUnallocated.Rows[I]["AMOUNT3"] = 0;
                        }
                        if (Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT4"]) > 0)
                        {
                            ldUnallocated.Rows[I]["AMOUNT4"] = 0;
                        }
                        if (Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT5"]) > 0)
                        {
                            ldUnallocated.Rows[I]["AMOUNT5"] = 0;
                        }
                        if (Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT6"]) > 0)
                        {
                            ldUnallocated.Rows[I]["AMOUNT6"] = 0;
                        }
                        // A negative bucket takes its ADJAMOUNT when the CR-side total up to its
                        // cutoff is positive. Example: AMOUNT1 = -400, AMOUNT8 = 300, ADJAMOUNT8 =
                        // 300 gives AMOUNT1 = -100.
                        if (Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT8"]) > 0)
                        {
                            if (Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT1"]) < 0)
                            {
                                ldUnallocated.Rows[I]["AMOUNT1"] = Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT1"]) + Convert.ToDouble(ldUnallocated.Rows[I]["ADJAMOUNT8"]);
                            }
                        }
                        if (Math.Abs(tnAngleselection) == 1 || Math.Abs(tnAngleselection) == 3)
                        {
                            if (Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT9"]) > 0)
                            {
                                if (Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT2"]) < 0)
                                {
                                    ldUnallocated.Rows[I]["AMOUNT2"] = Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT2"]) + Convert.ToDouble(ldUnallocated.Rows[I]["ADJAMOUNT9"]);
                                }
                            }
                            if (Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT10"]) > 0)
                            {
                                if (Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT3"]) < 0)
                                {
                                    ldUnallocated.Rows[I]["AMOUNT3"] = Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT3"]) + Convert.ToDouble(ldUnallocated.Rows[I]["ADJAMOUNT10"]);
                                }
                            }
                            if (Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT11"]) > 0)
                            {
                                if (Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT4"]) < 0)
                                {
                                    ldUnallocated.Rows[I]["AMOUNT4"] = Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT4"]) + Convert.ToDouble(ldUnallocated.Rows[I]["ADJAMOUNT11"]);
                                }
                            }
                            if (Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT12"]) > 0)
                            {
                                if (Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT5"]) < 0)
                                {
                                    ldUnallocated.Rows[I]["AMOUNT5"] = Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT5"]) + Convert.ToDouble(ldUnallocated.Rows[I]["ADJAMOUNT12"]);
                                }
                            }
                            if (Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT13"]) > 0)
                            {
                                if (Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT6"]) < 0)
                                {
                                    ldUnallocated.Rows[I]["AMOUNT6"] = Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT6"]) + Convert.ToDouble(ldUnallocated.Rows[I]["ADJAMOUNT13"]);
                                }
                            }
                        }
                    }

                    // For angles 1 and 3 on the debit side, the first bucket below tnAmount zeroes
                    // itself and every higher-numbered bucket. Example: tnAmount = 100 with
                    // AMOUNT1 = 80 and AMOUNT2 = 150 clears all six. With AMOUNT1 = 120 and
                    // AMOUNT2 = 80, AMOUNT1 stays and AMOUNT2 to AMOUNT6 clear.
                    if (tcDatacriteria.Trim() == @"D")
                    {
                        if (Math.Abs(tnAngleselection) == 1 || Math.Abs(tnAngleselection) == 3)
                        {
                            if (Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT1"]) < tnAmount)
                            {
                                ldUnallocated.Rows[I]["AMOUNT1"] = 0;
                                ldUnallocated.Rows[I]["AMOUNT2"] = 0;
                                ldUnallocated.Rows[I]["AMOUNT3"] = 0;
                                ldUnallocated.Rows[I]["AMOUNT4"] = 0;
                                ldUnallocated.Rows[I]["AMOUNT5"] = 0;
                                ldUnallocated.Rows[I]["AMOUNT6"] = 0;
                            }
                            if (Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT2"]) < tnAmount)
                            {
                                ldUnallocated.Rows[I]["AMOUNT2"] = 0;
                                ldUnallocated.Rows[I]["AMOUNT3"] = 0;
                                ldUnallocated.Rows[I]["AMOUNT4"] = 0;
                                ldUnallocated.Rows[I]["AMOUNT5"] = 0;
                                ldUnallocated.Rows[I]["AMOUNT6"] = 0;
                            }
                            if (Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT3"]) < tnAmount)
                            {
                                ldUnallocated.Rows[I]["AMOUNT3"] = 0;
                                ldUnallocated.Rows[I]["AMOUNT4"] = 0;
                                ldUnallocated.Rows[I]["AMOUNT5"] = 0;
                                ldUnallocated.Rows[I]["AMOUNT6"] = 0;
                            }
                            if (Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT4"]) < tnAmount)
                            {
                                ldUnallocated.Rows[I]["AMOUNT4"] = 0;
                                ldUnallocated.Rows[I]["AMOUNT5"] = 0;
                                ldUnallocated.Rows[I]["AMOUNT6"] = 0;
                            }
                            if (Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT5"]) < tnAmount)
                            {
                                ldUnallocated.Rows[I]["AMOUNT5"] = 0;
                                ldUnallocated.Rows[I]["AMOUNT6"] = 0;
                            }
                            if (Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT6"]) < tnAmount)
                            {
                                ldUnallocated.Rows[I]["AMOUNT6"] = 0;
                            }
                        }
                        else
                        {
                            // The second shape has real data only in AMOUNT1, so only that bucket
                            // is checked.
                            if (Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT1"]) < tnAmount)
                            {
                                ldUnallocated.Rows[I]["AMOUNT1"] = 0;
                            }
                        }
                    }
                    else
                    {
                        // Any criteria other than D uses the mirrored test: the first bucket above
                        // tnAmount clears itself and every later one, for every angle. Example:
                        // tnAmount = -100 with AMOUNT1 = -50 clears all six, while AMOUNT1 = -250
                        // stays and checking moves on to AMOUNT2.
                        if (Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT1"]) > tnAmount)
                        {
                            ldUnallocated.Rows[I]["AMOUNT1"] = 0;
                            ldUnallocated.Rows[I]["AMOUNT2"] = 0;
                            ldUnallocated.Rows[I]["AMOUNT3"] = 0;
                            ldUnallocated.Rows[I]["AMOUNT4"] = 0;
                            ldUnallocated.Rows[I]["AMOUNT5"] = 0;
                            ldUnallocated.Rows[I]["AMOUNT6"] = 0;
                        }
                        if (Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT2"]) > tnAmount)
                        {
                            ldUnallocated.Rows[I]["AMOUNT2"] = 0;
                            ldUnallocated.Rows[I]["AMOUNT3"] = 0;
                            ldUnallocated.Rows[I]["AMOUNT4"] = 0;
                            ldUnallocated.Rows[I]["AMOUNT5"] = 0;
                            ldUnallocated.Rows[I]["AMOUNT6"] = 0;
                        }
                        if (Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT3"]) > tnAmount)
                        {
                            ldUnallocated.Rows[I]["AMOUNT3"] = 0;
                            ldUnallocated.Rows[I]["AMOUNT4"] = 0;
                            ldUnallocated.Rows[I]["AMOUNT5"] = 0;
                            ldUnallocated.Rows[I]["AMOUNT6"] = 0;
                        }
                        if (Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT4"]) > tnAmount)
                        {
                            ldUnallocated.Rows[I]["AMOUNT4"] = 0;
                            ldUnallocated.Rows[I]["AMOUNT5"] = 0;
                            ldUnallocated.Rows[I]["AMOUNT6"] = 0;
                        }
                        if (Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT5"]) > tnAmount)
                        {
                            ldUnallocated.Rows[I]["AMOUNT5"] = 0;
                            ldUnallocated.Rows[I]["AMOUNT6"] = 0;
                        }
                        if (Convert.ToDouble(ldUnallocated.Rows[I]["AMOUNT6"]) > tnAmount)
                        {
                            ldUnallocated.Rows[I]["AMOUNT6"] = 0;
                        }
                    }
                }
                // Rows are removed only for angles 1 and 3, because the second shape has no
                // TOTALAMOUNT. A debit run drops totals of zero or below; any other criteria drop
                // totals of zero or above, so a zero total is dropped on both sides.
                if (Math.Abs(tnAngleselection) == 1 || Math.Abs(tnAngleselection) == 3)
                {
                    if (tcDatacriteria.Trim() == @"D")
                    {
                        // Delete only marks a row, so indexes do not shift while the loop walks
                        // back from the last row. Each row is read once before it can be marked.
                        for (int K = ldUnallocated.Rows.Count - 1; K >= 0; K--)
                            if (Convert.ToDouble(ldUnallocated.Rows[K]["TOTALAMOUNT"]) <= 0)
                                ldUnallocated.Rows[K].Delete();
                    }
                    else
                    {
                        for (int L = ldUnallocated.Rows.Count - 1; L >= 0; L--)
                            if (Convert.ToDouble(ldUnallocated.Rows[L]["TOTALAMOUNT"]) >= 0)
                                ldUnallocated.Rows[L].Delete();
                    }
                }
                // Removes the rows marked for deletion and commits the bucket edits. The row count
                // in the message then covers kept rows only, and the caller receives no pending
                // changes.
                ldUnallocated.AcceptChanges();
                // The connection is closed on success, just as on every failure after the first
                // guard. A caller must reopen it before the next call, because the first check
                // rejects a closed connection.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                loLdcommon.gcErrormessage = @"Action Performed successfully. Total Rows Affected : " + ldUnallocated.Rows.Count;
            }
            catch (Exception loError)
            {
                // Any exception raised inside the try lands here, whether from the query, a value
                // conversion or the primary key. The method then ends with a null result.
                string lcErroroccuredin;
                lcErroroccuredin = string.Empty;
                // When the stack trace contains "line " after its first character, the text from
                // six characters past that match is kept as the location; otherwise the location
                // stays empty.
                if (Regex.IsMatch(loError.StackTrace, @"line "))
                {
                    if (Regex.Match(loError.StackTrace, @"line ").Index > 0)
                    {
                        lcErroroccuredin = loError.StackTrace.Substring(Regex.Match(loError.StackTrace, @"line ").Index + 6);
                    }
                }
                // The message combines the exception text, the current method's name via
                // reflection, and the extracted location. It uses the same numbered prefix as the
                // closed-connection guard.
                loLdcommon.gcErrormessage = "001: " + loError.Message + Environment.NewLine + " StackTrace : " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Error Occured in Line.No : " + lcErroroccuredin;
                // The log receives the stack trace, the message, the firm number and the last
                // query text built, so the failing statement can be inspected.
                loLdcommon.WriteToErrorLog(@"Debtcredanalysis", loError.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, "", lcSqlstring);
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                ldUnallocated = null;
            }
        // Every guard failure jumps here, and the normal path and the catch fall through to here.
        // The caller tells success from failure by a null result and reads the reason from
        // gcErrormessage.
        Resume:
            return ldUnallocated;
        }
    }
}
