/*
 * Lists accounts that have a transaction on or before a given date but no nonzero holding on or
 * before that date, and returns the rows as a DataTable. The Oracle SQL is assembled as text, with
 * table names built from the firm number and financial year held on the shared loLdcommon object.
 * The caller must supply an already open connection on that object, because the method never opens
 * one. On any failure it sets gcErrormessage, writes to the error log, closes the connection and
 * returns null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;

namespace Inspection
{
    public partial class Inspectionofbooksofaccounts
    {
        /// <summary>
        /// A tnPledgetminus1 of 1 counts pledged quantity as part of a holding. A
        /// tnIncludeOwnPoaccount of 1 keeps own accounts; any other value drops rows whose
        /// OWNACCOUNT is 'Y'.
        /// </summary>
        public DataTable benholdingzero(Ldcommon.ldclasslibrary loLdcommon, DateTime tdTransactiondate, int tnPledgetminus1, string tcExchangeOperation, int tnIncludeOwnPoaccount) 
        {
            string lcSqlStatement = string.Empty;
            DataTable loDatatable = new DataTable();
            string lcLogmessage;
            try 
            {
                #region New Database Connection
                // Returns null with code 70106 when the connection is not open, and does not try
                // to open it.
                if (loLdcommon.gcConn.State != System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "70106|Error occured while opening database connection. Check your Sqlconnection. ";//Error occured while opening database connection. Check your Sqlconnection.
                    return null;
                }
                // A 32-bit process on a 64-bit system is refused, and the caller's open connection
                // is closed before returning.
                if ((Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess))
                {
                    loLdcommon.gcErrormessage = "70106|" + "Oracleclient for 64 bit not available. Use the 32-bit version of Report Wizard.";
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open) loLdcommon.gcConn.Close();
                    return null;
                }
                #endregion New Database Connection

                lcSqlStatement = " SELECT DISTINCT fm1006.AU007 fbindi,fm1006.ACCTCODE acctcode ";
                lcSqlStatement = lcSqlStatement + " ,fm1006.WRITEOFFCODE1  writeoffcode1  ,fm1006.XREF as xref ";
                lcSqlStatement = lcSqlStatement + " , fm1006.writeoffcode2  writeoffcode2,FPW.POACCOUNT poaccount,M17.UNIQUEID uniqueid ";
                lcSqlStatement = lcSqlStatement + " , FM1006.GL01 InputVATLedgerCtrl,FM1006.GL02 As OutputVATLedgerCtrl ";
                lcSqlStatement = lcSqlStatement + " ,FM1006.GL07 InputVAT,FM1006.GL08 OutputVAT ";
                lcSqlStatement = lcSqlStatement + " ,' ' ValueSubtext,FM1006.AU007 as RegisterCode,FM1006.AU007 as CustomSecurityLevel ";
                lcSqlStatement = lcSqlStatement + " FROM ld" + loLdcommon.gcFirmnumber + "0m17 M17 ";
                lcSqlStatement = lcSqlStatement + " INNER JOIN GL" + loLdcommon.gcFinancialyear + loLdcommon.gcFirmnumber + "00MM0 MM ON MM.ACCTTYPE = 'D' ";
                // The account number is matched on a prefix whose length is chars_searchin, or
                // MM.fixed_chars when that is null; for example, with a length of 4, accountnr
                // 'ABCD123' matches POACCOUNT 'ABCD'.
                lcSqlStatement = lcSqlStatement + " INNER JOIN ld" + loLdcommon.gcFirmnumber + "0fm10poa FPW ON FPW.POACCOUNT <> ' ' AND SUBSTR(M17.accountnr, 1, NVL(FPW.chars_searchin, MM.fixed_chars)) = FPW.POACCOUNT ";
                lcSqlStatement = lcSqlStatement + " LEFT OUTER JOIN LD" + loLdcommon.gcFirmnumber + "0fm06 FM1006 ON fm1006.acctcode = SUBSTR(m17.accountnr, 1, NVL(fpw.chars_searchin, MM.FIXED_CHARS)) ";
                lcSqlStatement = lcSqlStatement + " LEFT OUTER JOIN ld" + loLdcommon.gcFirmnumber + "0fm10 NAMEADDR ";
                lcSqlStatement = lcSqlStatement + " ON NAMEADDR.ACCOUNTNR = SUBSTR(m17.accountnr, 1, NVL(fpw.chars_searchin, MM.fixed_chars)) ";
                // The date is written as dd-MM-yyyy and read back by TO_DATE with the same mask,
                // so it resolves to midnight of that day.
                lcSqlStatement = lcSqlStatement + " WHERE M17.TRANSDATE <= TO_DATE('" + tdTransactiondate.ToString("dd-MM-yyyy") + "','DD-MM-YYYY') ";
                // NOT EXISTS keeps an account only when none of its holding rows up to the date
                // has a nonzero quantity.
                lcSqlStatement = lcSqlStatement + " AND NOT EXISTS (SELECT 1 FROM ld" + loLdcommon.gcFirmnumber + "0m18 HLD WHERE HLD.ACCOUNTNR = M17.ACCOUNTNR ";
                // With pledges counted, a row with free 0 and pledge 5 sums to 5, so the account
                // is dropped; in the else branch that same row has free 0 and does not count.
                if (tnPledgetminus1 == 1)
                {
                    lcSqlStatement = lcSqlStatement + " AND NVL(HLD.FREEQTY, 0) + NVL(HLD.PLEDGEQTY, 0) <> 0 ";
                    // The closing parenthesis ends the NOT EXISTS subquery, so both branches must
                    // keep it.
                    lcSqlStatement = lcSqlStatement + " AND HLD.HOLDINGDATE <= TO_DATE('" + tdTransactiondate.ToString("dd-MM-yyyy") + "','DD-MM-YYYY')) ";
                }
                else
                {
                    lcSqlStatement = lcSqlStatement + " AND NVL(HLD.FREEQTY, 0) <> 0 ";
                    lcSqlStatement = lcSqlStatement + " AND HLD.HOLDINGDATE <= TO_DATE('" + tdTransactiondate.ToString("dd-MM-yyyy") + "','DD-MM-YYYY')) ";
                }
                // The flag is written into the SQL as a number, so a value of 1 makes the
                // condition true for every row, and a null OWNACCOUNT counts as 'N'.
                lcSqlStatement = lcSqlStatement + " AND (" + tnIncludeOwnPoaccount + " = 1 OR NVL(FPW.OWNACCOUNT, 'N') <> 'Y') ";
                // Every selected column appears in this GROUP BY, so a column added to the select
                // list must also be added here.
                lcSqlStatement = lcSqlStatement + " GROUP BY fm1006.ACCTCODE,fm1006.XREF,FM1006.FBINDI,FM1006.EXTRACT ";
                lcSqlStatement = lcSqlStatement + " ,FM1006.COLUMNCODE,fm1006.FROMDATE,fm1006.ACCT_LEVEL,fm1006.PARENT ";
                lcSqlStatement = lcSqlStatement + " ,fm1006.POA_ACC,fm1006.ACCTDESC,fm1006.CLOSINGEXTRACT,fm1006.WRITEOFFCODE1,fm1006.WRITEOFFCODE2 ";
                lcSqlStatement = lcSqlStatement + " ,fpw.poaccount,M17.UNIQUEID,FM1006.GL01,FM1006.GL02,FM1006.GL07,FM1006.GL08,FM1006.AU007 ";
                lcSqlStatement = lcSqlStatement + " ORDER BY FM1006.ACCTCODE ";

                // The adapter is stored on the shared object and replaces any earlier one.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlStatement,loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(loDatatable);
                return loDatatable;
            }
            catch (Exception e)
            {
                lcLogmessage = string.Empty;
                // The tail of the trace is kept only when a file line marker appears after its
                // first character; otherwise the logged stack text stays empty.
                if (Regex.IsMatch(e.StackTrace, @"(.cs:line)([0-9]*)"))
                {
                    if (Regex.Match(e.StackTrace, @"(.cs:line)([0-9]*)").Index > 0)
                    {
                        lcLogmessage = Convert.ToString(e.StackTrace.Substring((e.StackTrace.IndexOf(".cs:line", 0) + 6)));
                    }
                }
                loLdcommon.gcErrormessage = "Error: " + e.Message + Environment.NewLine + "Method: " + System.Reflection.MethodInfo.GetCurrentMethod().Name + "  Stack Trace: " + lcLogmessage;
                // The SQL text is logged with the error so that the failing query can be seen.
                loLdcommon.WriteToErrorLog( System.Reflection.MethodInfo.GetCurrentMethod().Name, e.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber,"198", lcSqlStatement);
                // This closes the shared connection, so later calls fail the open check until the
                // caller reopens it.
                if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                return null;
            }
        }// benholdingzero
    }
}
