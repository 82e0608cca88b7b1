/*
 * Supplies fixed code-and-description lookup lists as DataTables: identity proof types, FATCA
 * identity proof types with a key per row, occupations, PEP status, document submission modes,
 * company status and PAN relationship reasons. Each method builds an Oracle SELECT over literal
 * rows unioned from DUAL, so the values live in this code and the database only turns them into a
 * result set. All seven methods share one pattern and one piece of state, the caller's
 * ldclasslibrary. Its connection must already be open, its adapter field is overwritten on every
 * call, and its gcErrormessage ends up holding either a row count or the failure text. A null
 * return means failure, and on some failure paths the shared connection has been closed, so it
 * must be reopened before the next lookup.
 */
using System;
using System.Linq;
using System.Data;
using Oracle.ManagedDataAccess;
using Oracle.ManagedDataAccess.Client;
using System.Text.RegularExpressions;
using System.Reflection;
using Ldcommon;

namespace DAL
{
    public partial class clsClientInformation
    {
        /// <summary>
        /// Returns the identity proof list in columns CODE and DESCRIPTION: twelve rows with
        /// two-character text codes '00' through '10' plus '49'. The codes are strings, so leading
        /// zeros are kept, and comparisons must use text such as '05', not the number 5.
        /// </summary>
        public DataTable getKraIDProof(Ldcommon.ldclasslibrary loldclasslibrary)
        {
            string lcSql;
            DataTable loDataTable;

            // Used only in the catch block. It holds the source line parsed from the stack trace,
            // or 0 when no line information is found.
            int lnErrorLineNumber;

            // The connection is borrowed from the caller and is never opened here. Any state other
            // than Open, including Closed, Connecting, Executing, Fetching or Broken, returns null
            // at once with the reason in gcErrormessage and leaves the connection untouched.
            if (loldclasslibrary.gcConn.State != System.Data.ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Database connection is not open.";
                return null;
            }

            // Fires only for a 32-bit process on a 64-bit OS, so a 32-bit OS or a 64-bit process
            // passes. Unlike the guard above, this path closes the shared connection before
            // returning null, so the caller has to reopen it before calling any other lookup.
            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "Application is running in 32 bit process. Please run it as 64 bit process.";
                if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                    loldclasslibrary.gcConn.Close();
                return null;
            }

            // Set before the try so the catch block always has a string to pass to the error log.
            // If Fill fails, the log receives the full statement that was sent.
            lcSql = string.Empty;
            // A new table is made on every call and handed to the caller, so callers can change or
            // bind it without affecting later lookups.
            loDataTable = new DataTable();

            try
            {
                // Each branch selects one literal row from Oracle's single-row DUAL table. UNION
                // ALL stacks the rows without removing duplicates or sorting, and the outer query
                // only picks the columns by name. There is no ORDER BY, so SQL does not guarantee
                // the row order.
                lcSql = " SELECT  LM.CODE,LM.DESCRIPTION from ";
                lcSql = lcSql + " (select '00' as code,'Not Provided'as Description from dual ";
                lcSql = lcSql + " UNION ALL select '01' as code,'PAN Card'as Description from dual ";
                lcSql = lcSql + " UNION ALL select '02' as code,'Voters Identity Card'as Description from dual ";
                lcSql = lcSql + " UNION ALL select '03' as code,'Driving License'as Description from dual ";
                lcSql = lcSql + " UNION ALL select '04' as code,'Passport'as Description from dual ";
                lcSql = lcSql + " UNION ALL select '05' as code,'UID'as Description from dual ";
                lcSql = lcSql + " UNION ALL select '06' as code,'NREGA Card'as Description from dual ";
                lcSql = lcSql + " UNION ALL select '07' as code,'PF Proof'as Description from dual ";
                lcSql = lcSql + " UNION ALL select '08' as code,'ESIC Card'as Description from dual ";
                lcSql = lcSql + " UNION ALL select '09' as code,'NPR Letter containing details of Name, Address and Photograph'as Description from dual ";
                lcSql = lcSql + " UNION ALL select '10' as code,'Ration Card'as Description from dual ";
                // The '49' code breaks the sequence after '10'. Validation against this list
                // should use the codes in the returned rows rather than assume a continuous
                // numeric range.
                lcSql = lcSql + " UNION ALL select '49' as code,'Any other identification proof sepecifically permitted by SEBI'as Description from dual ";
                lcSql = lcSql + " ) LM ";

                // The adapter is stored on the shared library object and replaces whatever adapter
                // an earlier call left there. Fill runs over the already-open connection, and
                // because the connection was open beforehand, Fill leaves it open afterwards.
                loldclasslibrary.moDataadapter = new OracleDataAdapter(lcSql, loldclasslibrary.gcConn);
                loldclasslibrary.moDataadapter.Fill(loDataTable);

                // Zero rows counts as failure: the connection is closed and null is returned. This
                // keeps the contract that a non-null result always contains at least one row.
                if (loDataTable.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                        loldclasslibrary.gcConn.Close();
                    loldclasslibrary.gcErrormessage = "Query does not contain any records.";
                    return null;
                }
                else 
                {
                // On success gcErrormessage holds a count message, not an error. Callers must
                // therefore test the return value for null rather than test gcErrormessage for
                // emptiness. For this list the message reads "Total records are 12".
                loldclasslibrary.gcErrormessage = "Total records are " + loDataTable.Rows.Count.ToString();
                return loDataTable;
                }

                
            }
            catch (Exception ex)
            {
                // Any exception from building the adapter or filling the table ends up here. The
                // connection is left in whatever state it had, and null is returned after logging.
                lnErrorLineNumber = 0;
                // A stack trace contains ':line N' text only when line information is available,
                // for example when debug symbols are deployed. Without it the number stays 0.
                if (Regex.IsMatch(ex.StackTrace, @":line \d+"))
                {
                    // Match returns the first occurrence, so the number comes from the first frame
                    // in the trace that carries line information, which may lie inside library
                    // code rather than this method. Frame text always comes before any ':line', so
                    // a found match does not sit at index 0 in a normal trace.
                    if (Regex.Match(ex.StackTrace, @":line \d+").Index > 0)
                    {
                        lnErrorLineNumber = Convert.ToInt32(Regex.Match(ex.StackTrace, @":line (\d+)").Groups[1].Value);
                    }
                }
                // GetCurrentMethod is evaluated inside this method, so the message names this
                // lookup even when the exception came from deeper inside the Oracle library.
                loldclasslibrary.gcErrormessage = "Error Message:" + ex.Message + Environment.NewLine + "Error Method: " + MethodBase.GetCurrentMethod().Name + "Error Line: " + lnErrorLineNumber;
                // Logs the method name, the raw stack trace, the composed message, the firm number
                // and user id from the shared object, and the SQL that was attempted.
                loldclasslibrary.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid, lcSql);
                return null;
            }
        }

        /// <summary>
        /// Returns FATCA identity proof types in three columns: CODE, DESCRIPTION and
        /// KRA_IDPROOF_DESC, the last a fixed uppercase key. The codes use three prefixes, FOK (7
        /// rows), FIN (11 rows) and FSE (6 rows), each numbered from 01, for 24 rows in all.
        /// Several codes share the same key and description, so a key maps back to more than one
        /// code, and filtering by prefix is how one group is chosen.
        /// </summary>
        public DataTable getFatcaIDProof(Ldcommon.ldclasslibrary loldclasslibrary)
        {
            string lcSql;
            DataTable loDataTable;

            int lnErrorLineNumber;

            // Same open-connection precondition as the identity proof lookup. Nothing is closed on
            // this path.
            if (loldclasslibrary.gcConn.State != System.Data.ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Database connection is not open.";
                return null;
            }

            // The 32-bit guard again closes the caller's connection before returning null.
            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "Application is running in 32 bit process. Please run it as 64 bit process.";
                if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                    loldclasslibrary.gcConn.Close();
                return null;
            }

            lcSql = string.Empty;
            loDataTable = new DataTable();

            try
            {
                // Three columns are selected, so any row added below must supply all three values
                // in the same order. Otherwise Oracle rejects the UNION ALL because the column
                // counts differ.
                lcSql = " SELECT  LM.CODE,LM.DESCRIPTION,LM.KRA_IDPROOF_DESC from ";
                lcSql = lcSql + " (select 'FOK01' as code,'Certificate of Registration'as Description,'CERT_REGISTRATION' as KRA_IDPROOF_DESC from dual ";
                lcSql = lcSql + " UNION ALL select 'FOK02' as code,'Certificate of Incorporation'as Description,'CERT_INCORPORATION' as KRA_IDPROOF_DESC from dual ";
                lcSql = lcSql + " UNION ALL select 'FOK03' as code,'Letter from relevant Govt. Authority'as Description,'GOVT_LETTER' as KRA_IDPROOF_DESC from dual ";
                lcSql = lcSql + " UNION ALL select 'FOK04' as code,'Tax Residency Certificate'as Description,'TAX_RESIDENCY_CER' as KRA_IDPROOF_DESC from dual ";
                lcSql = lcSql + " UNION ALL select 'FOK05' as code,'Any other relevant documents'as Description,'OTHER_DOCUMENTS' as KRA_IDPROOF_DESC from dual ";
                lcSql = lcSql + " UNION ALL select 'FOK06' as code,'Certificate of Tax Residency'as Description,'CERT_TAX_RESIDENCY' as KRA_IDPROOF_DESC from dual ";
                lcSql = lcSql + " UNION ALL select 'FOK07' as code,'Certificate of incorpn/registration'as Description,'INCORPORATION_REGISTNO' as KRA_IDPROOF_DESC from dual ";
                lcSql = lcSql + " UNION ALL select 'FIN01' as code,'Passport'as Description,'PASSPORT' as KRA_IDPROOF_DESC from dual ";
                lcSql = lcSql + " UNION ALL select 'FIN02' as code,'UID'as Description,'UID' as KRA_IDPROOF_DESC from dual ";
                lcSql = lcSql + " UNION ALL select 'FIN03' as code,'Voters Identity Card'as Description,'VOTERS_ID' as KRA_IDPROOF_DESC from dual ";
                lcSql = lcSql + " UNION ALL select 'FIN04' as code,'NREGA Card'as Description,'NREGA' as KRA_IDPROOF_DESC from dual ";
                lcSql = lcSql + " UNION ALL select 'FIN05' as code,'Driving License'as Description,'DRIVING_LICENSE' as KRA_IDPROOF_DESC from dual ";
                lcSql = lcSql + " UNION ALL select 'FIN06' as code,'PF Proof'as Description,'PF_PROOF' as KRA_IDPROOF_DESC from dual ";
                lcSql = lcSql + " UNION ALL select 'FIN07' as code,'ESIC Card'as Description,'ESIC_CARD' as KRA_IDPROOF_DESC from dual ";
                lcSql = lcSql + " UNION ALL select 'FIN08' as code,'NPR Letter containing details of Name, Address and Photograph'as Description,'NPR_LETTER' as KRA_IDPROOF_DESC from dual ";
                lcSql = lcSql + " UNION ALL select 'FIN09' as code,'PAN Card'as Description,'PAN' as KRA_IDPROOF_DESC from dual ";
                lcSql = lcSql + " UNION ALL select 'FIN10' as code,'Ration Card'as Description,'RATION' as KRA_IDPROOF_DESC from dual ";
                // This description literal ends with a trailing space, and the returned value
                // keeps it. Trim descriptions before comparing them with text from elsewhere.
                lcSql = lcSql + " UNION ALL select 'FIN11' as code,'Any other documents specifically permitted by SEBI '  as Description,'OTHER_DOCUMENTS' as KRA_IDPROOF_DESC from dual ";
                lcSql = lcSql + " UNION ALL select 'FSE01' as code,'Certificate of incorpn/registration'as Description,'INCORPORATION_REGISTNO' as KRA_IDPROOF_DESC from dual ";
                lcSql = lcSql + " UNION ALL select 'FSE02' as code,'Letter from relevant Govt. Authority'as Description,'GOVT_LETTER' as KRA_IDPROOF_DESC from dual ";
                lcSql = lcSql + " UNION ALL select 'FSE03' as code,'Certificate of Tax Residency'as Description,'CERT_TAX_RESIDENCY' as KRA_IDPROOF_DESC from dual ";
                lcSql = lcSql + " UNION ALL select 'FSE04' as code,'Any other relevant documents'as Description,'OTHER_DOCUMENTS' as KRA_IDPROOF_DESC from dual ";
                lcSql = lcSql + " UNION ALL select 'FSE05' as code,'Tax Residency Certificate'as Description,'TAX_RESIDENCY_CER' as KRA_IDPROOF_DESC from dual ";
                lcSql = lcSql + " UNION ALL select 'FSE06' as code,'Certificate of Tax Residency'as Description,'CERT_TAX_RESIDENCY' as KRA_IDPROOF_DESC from dual ";
                lcSql = lcSql + " ) LM ";

                // Replaces the shared adapter and fills the local table while the connection stays
                // open.
                loldclasslibrary.moDataadapter = new OracleDataAdapter(lcSql, loldclasslibrary.gcConn);
                loldclasslibrary.moDataadapter.Fill(loDataTable);

                // An empty result closes the connection and returns null, the same as in the other
                // lookups.
                if (loDataTable.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                        loldclasslibrary.gcConn.Close();
                    loldclasslibrary.gcErrormessage = "Query does not contain any records.";
                    return null;
                }
                else
                {
                    // On success the message reports 24 records.
                    loldclasslibrary.gcErrormessage = "Total records are " + loDataTable.Rows.Count.ToString();
                    return loDataTable;
                }


            }
            catch (Exception ex)
            {
                // Error handling mirrors the identity proof lookup. When the failure comes from
                // Fill, lcSql here is the full FATCA statement.
                lnErrorLineNumber = 0;
                if (Regex.IsMatch(ex.StackTrace, @":line \d+"))
                {
                    if (Regex.Match(ex.StackTrace, @":line \d+").Index > 0)
                    {
                        lnErrorLineNumber = Convert.ToInt32(Regex.Match(ex.StackTrace, @":line (\d+)").Groups[1].Value);
                    }
                }
                loldclasslibrary.gcErrormessage = "Error Message:" + ex.Message + Environment.NewLine + "Error Method: " + MethodBase.GetCurrentMethod().Name + "Error Line: " + lnErrorLineNumber;
                // The logged SQL lets the failing statement be rerun by hand against the same
                // database.
                loldclasslibrary.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid, lcSql);
                return null;
            }
        }

        /// <summary>
        /// Returns occupation codes in KRA_CODE and DESCRIPTION, nine rows numbered 1 through 9.
        /// Unlike the other lists, KRA_CODE is a numeric literal, so Oracle returns it as NUMBER
        /// and the DataTable column is numeric rather than string. Several codes carry the same
        /// description, so a description alone does not identify a code.
        /// </summary>
        public DataTable getKraOccupation(Ldcommon.ldclasslibrary loldclasslibrary)
        {
            string lcSql;
            DataTable loDataTable;

            int lnErrorLineNumber;

            // Returns null without touching the connection when it is not open.
            if (loldclasslibrary.gcConn.State != System.Data.ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Database connection is not open.";
                return null;
            }

            // On a 32-bit process under a 64-bit OS the connection is closed before null is
            // returned.
            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "Application is running in 32 bit process. Please run it as 64 bit process.";
                if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                    loldclasslibrary.gcConn.Close();
                return null;
            }

            lcSql = string.Empty;
            loDataTable = new DataTable();

            try
            {
                // The first branch fixes the column types for the whole union. A text code added
                // to KRA_CODE would clash with the numeric column and make Oracle reject the
                // query, so new codes must stay numeric.
                lcSql = " SELECT  LM.KRA_CODE,LM.DESCRIPTION FROM ";
                lcSql = lcSql + " (SELECT 1 AS KRA_CODE,'Business'as Description from dual ";
                lcSql = lcSql + " UNION ALL SELECT 2 AS KRA_CODE,'Service'as Description from dual ";
                lcSql = lcSql + " UNION ALL SELECT 3 AS KRA_CODE,'Business'as Description from dual ";
                lcSql = lcSql + " UNION ALL SELECT 4 AS KRA_CODE,'Government Service'as Description from dual ";
                lcSql = lcSql + " UNION ALL SELECT 5 AS KRA_CODE,'Agriculturist'as Description from dual ";
                lcSql = lcSql + " UNION ALL SELECT 6 AS KRA_CODE,'Others'as Description from dual ";
                lcSql = lcSql + " UNION ALL SELECT 7 AS KRA_CODE,'Business'as Description from dual ";
                lcSql = lcSql + " UNION ALL SELECT 8 AS KRA_CODE,'Doctor'as Description from dual ";
                lcSql = lcSql + " UNION ALL SELECT 9 AS KRA_CODE,'Forex Dealer'as Description from dual ";
                lcSql = lcSql + " ) LM ";

                // The adapter on the shared object is replaced here, so an adapter kept by an
                // earlier caller no longer points at that caller's query.
                loldclasslibrary.moDataadapter = new OracleDataAdapter(lcSql, loldclasslibrary.gcConn);
                loldclasslibrary.moDataadapter.Fill(loDataTable);

                // Zero rows closes the connection and returns null.
                if (loDataTable.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                        loldclasslibrary.gcConn.Close();
                    loldclasslibrary.gcErrormessage = "Query does not contain any records.";
                    return null;
                }
                else
                {
                    // On success the message reports 9 records.
                    loldclasslibrary.gcErrormessage = "Total records are " + loDataTable.Rows.Count.ToString();
                    return loDataTable;
                }


            }
            catch (Exception ex)
            {
                // Same line-number extraction as above, defaulting to 0 when the trace has no line
                // information.
                lnErrorLineNumber = 0;
                if (Regex.IsMatch(ex.StackTrace, @":line \d+"))
                {
                    if (Regex.Match(ex.StackTrace, @":line \d+").Index > 0)
                    {
                        lnErrorLineNumber = Convert.ToInt32(Regex.Match(ex.StackTrace, @":line (\d+)").Groups[1].Value);
                    }
                }
                loldclasslibrary.gcErrormessage = "Error Message:" + ex.Message + Environment.NewLine + "Error Method: " + MethodBase.GetCurrentMethod().Name + "Error Line: " + lnErrorLineNumber;
                loldclasslibrary.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid, lcSql);
                return null;
            }
        }

        /// <summary>
        /// Returns three PEP status rows in KRA_CODE and DESCRIPTION, keyed by 'N', 'NE' and 'NT'.
        /// The codes are one or two letters long, so code checks must compare the whole string
        /// rather than its first character.
        /// </summary>
        public DataTable getKraPepStatus(Ldcommon.ldclasslibrary loldclasslibrary)
        {
            string lcSql;
            DataTable loDataTable;

            int lnErrorLineNumber;

            // Requires an open connection and leaves a closed one closed.
            if (loldclasslibrary.gcConn.State != System.Data.ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Database connection is not open.";
                return null;
            }

            // Closes the shared connection when refusing to run in a 32-bit process.
            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "Application is running in 32 bit process. Please run it as 64 bit process.";
                if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                    loldclasslibrary.gcConn.Close();
                return null;
            }

            lcSql = string.Empty;
            loDataTable = new DataTable();

            try
            {
                lcSql = " SELECT  LM.KRA_CODE,LM.DESCRIPTION FROM ";
                // Both columns are text literals, so the codes come back as strings. 'N' here
                // means not applicable, while in the document submission list 'N' means something
                // else; a code has meaning only within its own list.
                lcSql = lcSql + " (SELECT 'N' AS KRA_CODE,'Not Applicable' AS DESCRIPTION from dual ";
                lcSql = lcSql + " UNION ALL SELECT 'NE' AS KRA_CODE,'Politically Exposed Person' AS DESCRIPTION from dual ";
                lcSql = lcSql + " UNION ALL SELECT 'NT' AS KRA_CODE,'Relaive of Politically Exposed Person' AS DESCRIPTION from dual ";
                lcSql = lcSql + " ) LM ";

                // Fill runs on the caller's open connection and leaves it open for the next
                // lookup.
                loldclasslibrary.moDataadapter = new OracleDataAdapter(lcSql, loldclasslibrary.gcConn);
                loldclasslibrary.moDataadapter.Fill(loDataTable);

                // An empty result is a failure that closes the connection.
                if (loDataTable.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                        loldclasslibrary.gcConn.Close();
                    loldclasslibrary.gcErrormessage = "Query does not contain any records.";
                    return null;
                }
                else
                {
                    // On success the message reports 3 records.
                    loldclasslibrary.gcErrormessage = "Total records are " + loDataTable.Rows.Count.ToString();
                    return loDataTable;
                }


            }
            catch (Exception ex)
            {
                // Failures are logged with the attempted SQL, and null is returned without closing
                // the connection.
                lnErrorLineNumber = 0;
                if (Regex.IsMatch(ex.StackTrace, @":line \d+"))
                {
                    if (Regex.Match(ex.StackTrace, @":line \d+").Index > 0)
                    {
                        lnErrorLineNumber = Convert.ToInt32(Regex.Match(ex.StackTrace, @":line (\d+)").Groups[1].Value);
                    }
                }
                loldclasslibrary.gcErrormessage = "Error Message:" + ex.Message + Environment.NewLine + "Error Method: " + MethodBase.GetCurrentMethod().Name + "Error Line: " + lnErrorLineNumber;
                loldclasslibrary.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid, lcSql);
                return null;
            }
        }

        /// <summary>
        /// Returns eight document submission modes in KRA_CODE and DESCRIPTION, each keyed by a
        /// single uppercase letter: Y, N, A, R, O, L, E and P. Codes are case-sensitive text, so a
        /// lowercase 'y' matches no row.
        /// </summary>
        public DataTable getKraDocSubmission(Ldcommon.ldclasslibrary loldclasslibrary)
        {
            string lcSql;
            DataTable loDataTable;

            int lnErrorLineNumber;

            // Same open-connection precondition as the other lookups.
            if (loldclasslibrary.gcConn.State != System.Data.ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Database connection is not open.";
                return null;
            }

            // Closes the connection and returns null when running as a 32-bit process on a 64-bit
            // OS.
            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "Application is running in 32 bit process. Please run it as 64 bit process.";
                if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                    loldclasslibrary.gcConn.Close();
                return null;
            }

            lcSql = string.Empty;
            loDataTable = new DataTable();

            try
            {
                lcSql = " SELECT  LM.KRA_CODE,LM.DESCRIPTION FROM ";
                // The letters follow no alphabetical order, and there is no ORDER BY, so any list
                // built from this table shows the rows as returned unless the caller sorts them.
                lcSql = lcSql + " (SELECT 'Y' AS KRA_CODE,'Original Seen and Verified' AS DESCRIPTION from dual ";
                lcSql = lcSql + " UNION ALL SELECT 'N' AS KRA_CODE,'Notarized' AS DESCRIPTION from dual ";
                lcSql = lcSql + " UNION ALL SELECT 'A' AS KRA_CODE,'Attestation' AS DESCRIPTION from dual ";
                lcSql = lcSql + " UNION ALL SELECT 'R' AS KRA_CODE,'Original Seen and Verified by other than SEBI Registered Intermediary' AS DESCRIPTION from dual ";
                lcSql = lcSql + " UNION ALL SELECT 'O' AS KRA_CODE,'Other' AS DESCRIPTION from dual ";
                lcSql = lcSql + " UNION ALL SELECT 'L' AS KRA_CODE,'Attestation by other than SEBI Registered Intermediary' AS DESCRIPTION from dual ";
                lcSql = lcSql + " UNION ALL SELECT 'E' AS KRA_CODE,'Copy Self Certified' AS DESCRIPTION from dual ";
                lcSql = lcSql + " UNION ALL SELECT 'P' AS KRA_CODE,'Equivalent e-document' AS DESCRIPTION from dual ";
                lcSql = lcSql + " ) LM ";

                // Replaces the shared adapter and fills a fresh table.
                loldclasslibrary.moDataadapter = new OracleDataAdapter(lcSql, loldclasslibrary.gcConn);
                loldclasslibrary.moDataadapter.Fill(loDataTable);

                // Zero rows closes the connection and returns null.
                if (loDataTable.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                        loldclasslibrary.gcConn.Close();
                    loldclasslibrary.gcErrormessage = "Query does not contain any records.";
                    return null;
                }
                else
                {
                    // On success the message reports 8 records.
                    loldclasslibrary.gcErrormessage = "Total records are " + loDataTable.Rows.Count.ToString();
                    return loDataTable;
                }


            }
            catch (Exception ex)
            {
                // The error path sets gcErrormessage, writes the log entry and returns null.
                // Unlike the empty-result path, it does not close the connection.
                lnErrorLineNumber = 0;
                if (Regex.IsMatch(ex.StackTrace, @":line \d+"))
                {
                    if (Regex.Match(ex.StackTrace, @":line \d+").Index > 0)
                    {
                        lnErrorLineNumber = Convert.ToInt32(Regex.Match(ex.StackTrace, @":line (\d+)").Groups[1].Value);
                    }
                }
                loldclasslibrary.gcErrormessage = "Error Message:" + ex.Message + Environment.NewLine + "Error Method: " + MethodBase.GetCurrentMethod().Name + "Error Line: " + lnErrorLineNumber;
                loldclasslibrary.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid, lcSql);
                return null;
            }
        }

        /// <summary>
        /// Returns twelve company status rows in KRA_CODE and DESCRIPTION, with codes that all
        /// start with 'N'. The codes 'N', 'NE' and 'NT' also appear in the PEP list with different
        /// meanings, so the list a value came from must be known before it can be decoded.
        /// </summary>
        public DataTable getKraCompanyStatus(Ldcommon.ldclasslibrary loldclasslibrary)
        {
            string lcSql;
            DataTable loDataTable;

            int lnErrorLineNumber;

            // Does nothing to the connection when it is not open; it only reports the reason.
            if (loldclasslibrary.gcConn.State != System.Data.ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Database connection is not open.";
                return null;
            }

            // Closes the connection on the 32-bit guard.
            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "Application is running in 32 bit process. Please run it as 64 bit process.";
                if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                    loldclasslibrary.gcConn.Close();
                return null;
            }

            lcSql = string.Empty;
            loDataTable = new DataTable();

            try
            {
                // Each description is a plain string literal, so a description containing an
                // apostrophe would need it doubled for Oracle to parse the statement.
                lcSql = " SELECT LM.KRA_CODE, LM.DESCRIPTION FROM ";
                lcSql = lcSql + " (SELECT 'N' AS KRA_CODE,'Not Applicable' AS DESCRIPTION from dual ";
                lcSql = lcSql + " UNION ALL SELECT 'NE' AS KRA_CODE,'Listed on Recognised Stock Exchange' AS DESCRIPTION from dual ";
                lcSql = lcSql + " UNION ALL SELECT 'NT' AS KRA_CODE,'Wholly Owned Subsidiary of Entities Listed on RSEs' AS DESCRIPTION from dual ";
                lcSql = lcSql + " UNION ALL SELECT 'NI' AS KRA_CODE,'Listed or Regulated by SEBI' AS DESCRIPTION from dual ";
                lcSql = lcSql + " UNION ALL SELECT 'NK' AS KRA_CODE,'Listed or Regulated by Any Indian Financial Sector Regulator' AS DESCRIPTION from dual ";
                lcSql = lcSql + " UNION ALL SELECT 'NU' AS KRA_CODE,'Incorporated or established by the Central Government or State Government' AS DESCRIPTION from dual ";
                lcSql = lcSql + " UNION ALL SELECT 'NO' AS KRA_CODE,'More than 50% shareholding or ownership controlled by government Companies' AS DESCRIPTION from dual ";
                lcSql = lcSql + " UNION ALL SELECT 'NC' AS KRA_CODE,'Wholly Owned Subsidiary of Government Company' AS DESCRIPTION from dual ";
                lcSql = lcSql + " UNION ALL SELECT 'NN' AS KRA_CODE,'Controlled by Central Governemnt or State Government' AS DESCRIPTION from dual ";
                lcSql = lcSql + " UNION ALL SELECT 'NA' AS KRA_CODE,'Active Company' AS DESCRIPTION from dual ";
                lcSql = lcSql + " UNION ALL SELECT 'NI' AS KRA_CODE,'Inactive Company' AS DESCRIPTION from dual ";
                lcSql = lcSql + " UNION ALL SELECT 'NS' AS KRA_CODE,'Subsidiary of Active Company' AS DESCRIPTION from dual ";
                lcSql = lcSql + " ) LM ";

                // Fill leaves the already-open connection open.
                loldclasslibrary.moDataadapter = new OracleDataAdapter(lcSql, loldclasslibrary.gcConn);
                loldclasslibrary.moDataadapter.Fill(loDataTable);

                // An empty result closes the connection and returns null.
                if (loDataTable.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                        loldclasslibrary.gcConn.Close();
                    loldclasslibrary.gcErrormessage = "Query does not contain any records.";
                    return null;
                }
                else
                {
                    // On success the message reports 12 records.
                    loldclasslibrary.gcErrormessage = "Total records are " + loDataTable.Rows.Count.ToString();
                    return loDataTable;
                }


            }
            catch (Exception ex)
            {
                // Extracts a line number where the trace has one, then logs and returns null.
                lnErrorLineNumber = 0;
                if (Regex.IsMatch(ex.StackTrace, @":line \d+"))
                {
                    if (Regex.Match(ex.StackTrace, @":line \d+").Index > 0)
                    {
                        lnErrorLineNumber = Convert.ToInt32(Regex.Match(ex.StackTrace, @":line (\d+)").Groups[1].Value);
                    }
                }
                loldclasslibrary.gcErrormessage = "Error Message:" + ex.Message + Environment.NewLine + "Error Method: " + MethodBase.GetCurrentMethod().Name + "Error Line: " + lnErrorLineNumber;
                loldclasslibrary.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid, lcSql);
                return null;
            }
        }

        /// <summary>
        /// Returns twelve PAN relationship rows in three columns: KRA_CODE, DESCRIPTION and
        /// RELSESH_DESC. The third column holds either a single space, a short phrase, or a copy of
        /// the row's own code letter, so callers should not read it as free text without checking
        /// which of these forms a row uses.
        /// </summary>
        public DataTable getKraPanRelationShip(Ldcommon.ldclasslibrary loldclasslibrary)
        {
            string lcSql;
            DataTable loDataTable;

            int lnErrorLineNumber;

            // Requires the caller's connection to be open.
            if (loldclasslibrary.gcConn.State != System.Data.ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Database connection is not open.";
                return null;
            }

            // Closes the connection and returns null in a 32-bit process on a 64-bit OS.
            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "Application is running in 32 bit process. Please run it as 64 bit process.";
                if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                    loldclasslibrary.gcConn.Close();
                return null;
            }

            lcSql = string.Empty;
            loDataTable = new DataTable();

            try
            {
                // With three selected columns, every branch below must supply three values, in the
                // order code, description, RELSESH_DESC.
                lcSql = " SELECT  LM.KRA_CODE,LM.DESCRIPTION, LM.RELSESH_DESC FROM ";
                // A blank RELSESH_DESC is a single space, which Oracle returns as a one-character
                // string. An empty literal '' would come back as DBNull instead, so tests for "no
                // value" here need a whitespace check rather than a null check.
                lcSql = lcSql + " (SELECT 'Y' AS KRA_CODE,'Proof of Possession of Aadhar' AS DESCRIPTION, ' ' AS RELSESH_DESC from dual ";
                lcSql = lcSql + " UNION ALL SELECT 'N' AS KRA_CODE,'Updation not Recommended due to Genuine Grounds' AS DESCRIPTION , 'Genuine Grounds' AS RELSESH_DESC from dual ";
                lcSql = lcSql + " UNION ALL SELECT 'S' AS KRA_CODE,'Signatures at Multiple Instances found differnet' AS DESCRIPTION, 'S' AS RELSESH_DESC from dual ";
                lcSql = lcSql + " UNION ALL SELECT 'E' AS KRA_CODE,'Email Mismatch suspected Forged Documents' AS DESCRIPTION, 'Forged Documents' AS RELSESH_DESC from dual ";
                lcSql = lcSql + " UNION ALL SELECT 'I' AS KRA_CODE,'Income Details Mismatch And Existing Forged ' AS DESCRIPTION, 'I' AS RELSESH_DESC from dual ";
                lcSql = lcSql + " UNION ALL SELECT 'C' AS KRA_CODE,'Communication Details Mismatch And Existing Forged' AS DESCRIPTION, 'C' AS RELSESH_DESC from dual ";
                lcSql = lcSql + " UNION ALL SELECT 'R' AS KRA_CODE,'IPV made and not reflected in the KYC Form' AS DESCRIPTION, ' ' AS RELSESH_DESC from dual ";
                lcSql = lcSql + " UNION ALL SELECT 'T' AS KRA_CODE,'Forgery Suspected' AS DESCRIPTION, 'T' AS RELSESH_DESC from dual ";
                lcSql = lcSql + " UNION ALL SELECT 'A' AS KRA_CODE,'Visits made for IPV or Login made to Santhan,Details not Changed in KYC Form' AS DESCRIPTION, ' ' AS RELSESH_DESC from dual ";
                lcSql = lcSql + " UNION ALL SELECT 'M' AS KRA_CODE,'Signatures at Multiple Instances SEEMS Same, Fresh KYC Suggested' AS DESCRIPTION, ' ' AS RELSESH_DESC from dual ";
                lcSql = lcSql + " UNION ALL SELECT 'U' AS KRA_CODE,'Update not Recommended due Suspect Genuity of Documents' AS DESCRIPTION, 'Genuity of Documents' AS RELSESH_DESC from dual ";
                lcSql = lcSql + " UNION ALL SELECT 'G' AS KRA_CODE,'Other relevant Changes' AS DESCRIPTION, ' ' AS RELSESH_DESC from dual ";
                lcSql = lcSql + " ) LM ";

                // Replaces the shared adapter and fills the table on the open connection.
                loldclasslibrary.moDataadapter = new OracleDataAdapter(lcSql, loldclasslibrary.gcConn);
                loldclasslibrary.moDataadapter.Fill(loDataTable);

                // Zero rows closes the connection and returns null.
                if (loDataTable.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                        loldclasslibrary.gcConn.Close();
                    loldclasslibrary.gcErrormessage = "Query does not contain any records.";
                    return null;
                }
                else
                {
                    // On success the message reports 12 records.
                    loldclasslibrary.gcErrormessage = "Total records are " + loDataTable.Rows.Count.ToString();
                    return loDataTable;
                }


            }
            catch (Exception ex)
            {
                // Same failure handling as the other lookups: parse the line number, compose the
                // message, log it with the SQL, and return null.
                lnErrorLineNumber = 0;
                if (Regex.IsMatch(ex.StackTrace, @":line \d+"))
                {
                    if (Regex.Match(ex.StackTrace, @":line \d+").Index > 0)
                    {
                        lnErrorLineNumber = Convert.ToInt32(Regex.Match(ex.StackTrace, @":line (\d+)").Groups[1].Value);
                    }
                }
                loldclasslibrary.gcErrormessage = "Error Message:" + ex.Message + Environment.NewLine + "Error Method: " + MethodBase.GetCurrentMethod().Name + "Error Line: " + lnErrorLineNumber;
                loldclasslibrary.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid, lcSql);
                return null;
            }
        }



    }
}
