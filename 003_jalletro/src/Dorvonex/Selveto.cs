/*
 * Pulls client master, bank, depository and product rows for one firm from Oracle tables over the
 * GT database link into DataSets, and turns four XML files of such rows into comma-separated
 * export files. The four get methods share one pattern: check that the shared connection on the
 * ldclasslibrary object is open, refuse to run as a 32-bit process on a 64-bit OS, build the
 * SELECT as a string, narrow it by a caller filter or a bound client-code range, fill a named
 * table through the shared moDataadapter, and close the connection. Each call closes gcConn on its
 * way out, so the caller has to reopen it before the next call. Failures never reach the caller as
 * exceptions: they return null and leave the reason in gcErrormessage. getcanaraclientexport reads
 * the XML files through ReadXmlFile, writes one CSV per file and returns the list of paths it
 * wrote.
 */
using System;
using System.IO;
using System.Data;
using System.Data.OleDb;
using System.Xml;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;

namespace Dorvonex
{
    public partial class Selveto
    {


        /// <summary>
        /// Holds no state; everything a call needs arrives through the ldclasslibrary argument.
        /// </summary>
        public Selveto()
		{


		}

        /// <summary>
        /// Returns a DataSet with one table, tblclient, holding one row per client of the firm in
        /// gcFirmnumber, with columns renamed to export names such as CLIENTNO, PAN and ADDRESS1.
        /// Returns null when the connection is closed, the process is 32-bit on a 64-bit OS, no row
        /// matches, or the query fails; gcErrormessage then says which.
        /// </summary>
        public DataSet getClientdetails(ldclasslibrary loLdcommon, int tnEntireClient, string tcStartclientcode, string tcEndclientcode, string tcClientfilter)
        {
            // Declared outside the try so that the catch can pass the SQL that failed to
            // WriteToErrorLog.
            string lcClientsql = string.Empty;
            string tcclientFilter = "";

            DataSet ds = new DataSet();
            DataTable dt = new DataTable();
            string strLine = "";


            try
            {

                // This early return is the only exit that does not close gcConn, since the
                // connection is not open at that point.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Client database not connected";
                    return null;
                }

                // Generic Master Application 32/64 bit check and if Match then proceed
                if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
                {
                    // Reached only when the OS is 64-bit and the process is not; on a 32-bit OS
                    // the check always passes.
                    loLdcommon.gcErrormessage = "Selveto_Export.dll & Ldcommmon.dll should be build for (64) bit";
                    if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                    return null;
                }


                // An optional caller filter becomes an extra AND clause, with double quotes turned
                // into single quotes so they read as Oracle string literals: branch_id = "B01"
                // becomes " and branch_id = 'B01' ". A non-empty filter also switches off the
                // client-code range further down.
                if (!string.IsNullOrEmpty(tcClientfilter))
                    tcclientFilter = " and " + tcClientfilter.Replace(@"""", @"'") + " ";

                // Columns are aliased to the names the export side expects; SETTORID and DAPSTATUS
                // are constant empty strings, not table columns.
                lcClientsql = " Select ";
                lcClientsql = lcClientsql + "  CLIENT_CODE CLIENTNO "; // Client code
                lcClientsql = lcClientsql + ",  CLIENT_NAME CLIENTNAME"; // Client Name
                lcClientsql = lcClientsql + ", DEPT_ID RMNAME";
                lcClientsql = lcClientsql + ", PAN_GIR_NO PAN";
                // PAN card number
                lcClientsql = lcClientsql + ", CLIENT_CODE CUSTOMERID";
                // Client code
                lcClientsql = lcClientsql + ", '" + "' SETTORID";
                // Trading Terminal ID
                lcClientsql = lcClientsql + ", '' DAPSTATUS";
                // DAP Status
                lcClientsql = lcClientsql + ", STATUS CLIENTSTATUS";
                // Client status
                lcClientsql = lcClientsql + ", DEL_ADD1 ADDRESS1";
                lcClientsql = lcClientsql + ", DEL_ADD2 ADDRESS2";
                lcClientsql = lcClientsql + ", DEL_ADD3 ADDRESS3";
                lcClientsql = lcClientsql + ", DEL_CITY CITY";
                lcClientsql = lcClientsql + ", DEL_STATE STATE";
                lcClientsql = lcClientsql + ", COUNTRY COUNTRY";
                lcClientsql = lcClientsql + ", DEL_PIN PINCODE";
                lcClientsql = lcClientsql + ", PHONE PHONE";
                lcClientsql = lcClientsql + ", MOBILE MOBILE";
                lcClientsql = lcClientsql + ", BRANCH_ID BRANCHCODE";
                lcClientsql = lcClientsql + ", BANK_NAME BANKNAME";
                lcClientsql = lcClientsql + ", BANK_AC_NO ACNO";
                lcClientsql = lcClientsql + ", BANK_IFSC_CODE IFSCCODE";
                lcClientsql = lcClientsql + ", BANK_MICR MICRCODE";
                lcClientsql = lcClientsql + ", AC_TYPE ACTYPE";
                // SECANA1, SECANA2 and THIRDANA take the first, second and third non-null
                // beneficiary name for the client and firm from ldbenef, keeping only rows with no
                // FY_CODE or one inside the row's period. rownum <= 1 takes one row, and offset 1
                // or 2 with fetch next 1 skips ahead to the next one. A client with only one such
                // name gets null in the other two columns.
                lcClientsql = lcClientsql + ", (select BENEF_NAME CLIENT_NAME from ldbenef@gt where client_code = itrec1.client_code and firmnumber = itrec1.grp_code";
                lcClientsql = lcClientsql + "  and (FY_CODE is null or FY_CODE between period_from and period_to)";
                lcClientsql = lcClientsql + "  and benef_name is not null";
                lcClientsql = lcClientsql + "  and rownum <= 1";
                lcClientsql = lcClientsql + "  ) SECANA1";
                lcClientsql = lcClientsql + ", (select BENEF_NAME CLIENT_NAME from ldbenef@gt where client_code = itrec1.client_code and firmnumber = itrec1.grp_code";
                lcClientsql = lcClientsql + "  and (FY_CODE is null or FY_CODE between period_from and period_to)";
                lcClientsql = lcClientsql + "  and benef_name is not null";
                lcClientsql = lcClientsql + "  offset 1 rows";
                lcClientsql = lcClientsql + "  fetch next 1 rows only";
                lcClientsql = lcClientsql + "  ) SECANA2";
                lcClientsql = lcClientsql + ", (select BENEF_NAME CLIENT_NAME from ldbenef@gt where client_code = itrec1.client_code and firmnumber = itrec1.grp_code";
                lcClientsql = lcClientsql + "  and (FY_CODE is null or FY_CODE between period_from and period_to)";
                lcClientsql = lcClientsql + "  and benef_name is not null";
                lcClientsql = lcClientsql + "  offset 2 rows";
                lcClientsql = lcClientsql + "  fetch next 1 rows only";
                lcClientsql = lcClientsql + "  ) THIRDANA";
                // FINYEAR is the gnFinancialyear value from the library object, inlined as a
                // literal so that every row carries it.
                lcClientsql = lcClientsql + ", '" + loLdcommon.gnFinancialyear + "' FINYEAR";
                lcClientsql = lcClientsql + ", GRP_CODE";
                lcClientsql = lcClientsql + ", GRP_NAME";
                lcClientsql = lcClientsql + ", email EMAIL";
                lcClientsql = lcClientsql + ", branch_id";
                // itrec1 is the alias the correlated subqueries above use to reach the current
                // client row.
                lcClientsql = lcClientsql + "   from ldclient@GT itrec1 ";
                lcClientsql = lcClientsql + " where ";
                // Rows are always limited to the firm in gcFirmnumber, then to the caller filter
                // if there is one.
                lcClientsql = lcClientsql + "grp_code = '" + loLdcommon.gcFirmnumber + "'";
                lcClientsql = lcClientsql + tcclientFilter;
                // The code range applies only when tnEntireClient is 0 and no filter was given.
                // With tnEntireClient 0 and a filter, the filter alone decides; with any other
                // tnEntireClient value and no filter, the whole firm comes back. Both bounds are
                // inclusive, so startcode A001 and endcode A100 keep A001 and A100.
                if (tnEntireClient == 0)
                {
                    if (string.IsNullOrWhiteSpace(tcclientFilter))
                    {
                        lcClientsql = lcClientsql + " and client_code >= :startcode ";
                        lcClientsql = lcClientsql + "and client_code <= :endcode";
                    }
                }

                // The adapter is stored on the shared library object, so each call replaces
                // whatever adapter an earlier call left there.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcClientsql, loLdcommon.gcConn);
                // The same condition as above decides the binding, so the two placeholders are
                // bound exactly when the SQL contains them. A null code is sent as DBNull, and a
                // comparison with NULL matches no row, so a null bound leads to the "No rows
                // found" exit.
                if (tnEntireClient == 0 && string.IsNullOrWhiteSpace(tcclientFilter))
                {
                    loLdcommon.moDataadapter.SelectCommand.Parameters.Add(new OracleParameter("startcode", (object)tcStartclientcode ?? DBNull.Value));
                    loLdcommon.moDataadapter.SelectCommand.Parameters.Add(new OracleParameter("endcode", (object)tcEndclientcode ?? DBNull.Value));
                }
                // Fill runs on the already open gcConn and leaves it open, which is why every exit
                // below closes it explicitly; the returned count is not used, and dt.Rows.Count is
                // checked instead.
                int rows  = loLdcommon.moDataadapter.Fill(dt); ;

                // An empty result counts as a failure here: the caller gets null, not an empty
                // table.
                if (dt.Rows.Count == 0)
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();

                    loLdcommon.gcErrormessage = "No rows found from client";
                    return null;
                }

                // Callers find this result inside the DataSet by the table name.
                dt.TableName = "tblclient";
                ds.Tables.Add(dt);

                // Success also closes the connection, so the caller must reopen gcConn before
                // calling another of these methods.
                if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                return ds;
            }
            catch (Exception lo_Err)
            {
                strLine = "";
                if (Regex.IsMatch(lo_Err.StackTrace, @":line "))
                {
                    if (Regex.Match(lo_Err.StackTrace, @":line ").Index > 0)
                    {
                        strLine = Convert.ToString(lo_Err.StackTrace.Substring(lo_Err.StackTrace.IndexOf(@":line ") + 6));
                    }
                }

                // The method name comes from reflection, and the same message is handed to
                // WriteToErrorLog together with the firm, NA in place of a user, and the SQL that
                // was run.
                loLdcommon.gcErrormessage = "Error: " + lo_Err.Message + Environment.NewLine + "Function/Method : " + MethodBase.GetCurrentMethod().Name
                        + " Line  " + strLine;

                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, lo_Err.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, "NA", lcClientsql);

                // Every failure after the connection check closes gcConn before returning null.
                if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                return null;

            }

        }

        /// <summary>
        /// Returns tblclientbank with one bank row per client of the firm, taken from the account
        /// with the lowest srno whose bank_status is A or O, joined to LDASCDESC for the CAD and
        /// MAD data. Unlike getClientdetails, an empty result comes back as an empty table, not
        /// null; null still means a closed connection, the wrong bitness or a failed query.
        /// </summary>
        public DataSet getClientbankdetails(ldclasslibrary loLdcommon, int tnEntireClient, string tcStartclientcode, string tcEndclientcode, string tcClientfilter)
        {
            string lcClientsql = string.Empty;
            string tcclientFilter = "";

            DataSet ds = new DataSet();
            DataTable dt = new DataTable();

            string strLine = "";



            try
            {

                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Client database not connected";
                    return null;
                }

                // Generic Master Application 32/64 bit check and if Match then proceed
                if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
                {
                    loLdcommon.gcErrormessage = "Selveto_Export.dll & Ldcommmon.dll should be build for (64) bit";
                    if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                    return null;
                }


                // Same filter rewrite as in getClientdetails: double quotes become single quotes,
                // and a non-empty filter replaces the code range.
                if (!string.IsNullOrEmpty(tcClientfilter))
                    tcclientFilter = " and " + tcClientfilter.Replace(@"""", @"'") + " ";

                lcClientsql = "  SELECT A.CLIENT_CODE,";
                lcClientsql = lcClientsql + "  A.BRANCH_ID,";
                lcClientsql = lcClientsql + "  A.BANK_NAME,";
                lcClientsql = lcClientsql + "  A.BANK_AC_NO,";
                lcClientsql = lcClientsql + "  A.BANK_IFSC_CODE,";
                lcClientsql = lcClientsql + "  A.BANK_MICR,";
                // ACTIVITY_TYPE is read from the bank row with the smallest srno among the
                // client's A or O accounts in the same firm.
                lcClientsql = lcClientsql + "  (SELECT ACTIVITY_TYPE" ;
                lcClientsql = lcClientsql + "  FROM LDBANKAC@gt B" ;
                lcClientsql = lcClientsql + "  WHERE CLIENT_CODE   =A.CLIENT_CODE" ;
                lcClientsql = lcClientsql + "  and GRP_CODE = A.GRP_CODE";
                lcClientsql = lcClientsql + "  AND b.srno in (SELECT MIN(srno)" ;
                lcClientsql = lcClientsql + "  FROM LDBANKAC@gt C" ;
                lcClientsql = lcClientsql + "  WHERE C.CLIENT_CODE=A.CLIENT_CODE" ;
                lcClientsql = lcClientsql + "  and c.GRP_CODE = A.GRP_CODE";
                lcClientsql = lcClientsql + "  AND c.bank_status in('A','O'))";
                lcClientsql = lcClientsql + "  ) ACTIVITY_TYPE, " ;
                // CAD_RULE is exposed under the name CAD_PERCENTAGE.
                lcClientsql = lcClientsql + "  C.CAD_NAME ,";
                lcClientsql = lcClientsql + "  C.CAD_RULE CAD_PERCENTAGE,";
                lcClientsql = lcClientsql + "  C.MAD_NAME ,";
                // bse_cd_settlement_id takes TER_ID from ldscripfamily for the listed SF_CODE
                // values, where that TER_ID equals the client's SETT_TER_ID in ldclient for the
                // same firm.
                lcClientsql = lcClientsql + "  (select b.TER_ID from ldscripfamily@GT b,ldclient@GT  where  " ;
                lcClientsql = lcClientsql + "  SF_CODE IN('BSECAPITAL', 'BSECLEAR','BSEDERIV','BFOISEFNO', 'BOLTCO')" ;
                lcClientsql = lcClientsql + "  AND  B.GROUP_CODE = A.GRP_CODE" ;
                lcClientsql = lcClientsql + "  and b.group_code = grp_code" ;
                lcClientsql = lcClientsql + "  and B.TER_ID = SETT_TER_ID" ;
                lcClientsql = lcClientsql + "  and client_code = A.CLIENT_CODE" ;
                lcClientsql = lcClientsql + "  )bse_cd_settlement_id" ;
                // Bank rows and LDASCDESC rows are joined on client and firm, and only rows with
                // no FY_CODE or one inside the period are kept.
                lcClientsql = lcClientsql + "  FROM LDBANKAC@GT A, LDASCDESC@Gt C ";
                lcClientsql = lcClientsql + " where  A.CLIENT_CODE=C.CLIENT_CODE" ;
                lcClientsql = lcClientsql + " and a.grp_code = c.grp_code" ;
                lcClientsql = lcClientsql + " and a.grp_code = '" + loLdcommon.gcFirmnumber + "'" ;
                lcClientsql = lcClientsql + " and (A.FY_CODE is null or a.FY_CODE between period_from and period_to)" ;
                // The SRNO IN subquery keeps, per client, only the smallest srno among A or O
                // accounts that also have a matching LDASCDESC row in the period. A client with
                // accounts srno 3 (A), 5 (O) and 1 (another status) keeps srno 3.
                lcClientsql = lcClientsql + " AND SRNO IN" ;
                lcClientsql = lcClientsql + "  (SELECT MIN(srno)" ;
                lcClientsql = lcClientsql + "  FROM  LDBANKAC@GT B, LDASCDESC@gt  D ";
                lcClientsql = lcClientsql + "  where D.CLIENT_CODE=B.CLIENT_CODE ";
                lcClientsql = lcClientsql + "   AND B.CLIENT_CODE=A.CLIENT_CODE" ;
                lcClientsql = lcClientsql + "  AND A.CLIENT_CODE=D.CLIENT_CODE" ;
                lcClientsql = lcClientsql + "  AND A.CLIENT_CODE=B.CLIENT_CODE" ;
                lcClientsql = lcClientsql + "  AND B.bank_status IN ('A','O')" ;
                lcClientsql = lcClientsql + "  AND B.CLIENT_CODE=D.CLIENT_CODE" ;
                lcClientsql = lcClientsql + "  and a.grp_code = b.grp_code" ;
                lcClientsql = lcClientsql + "  and b.grp_code = d.grp_code" ;
                lcClientsql = lcClientsql + "  and (B.FY_CODE is null or b.FY_CODE between b.period_from and b.period_to)" ;
                lcClientsql = lcClientsql + "  and  (D.FY_CODE is null or d.FY_CODE between d.period_from and d.period_to)" ;
                lcClientsql = lcClientsql + "  ) ";
                // The filter and the range are appended after the closing parenthesis, so they act
                // on the outer query; the range names A.client_code because both joined tables
                // have a CLIENT_CODE column.
                lcClientsql = lcClientsql + tcclientFilter;
                if (tnEntireClient == 0)
                {
                    if (string.IsNullOrWhiteSpace(tcclientFilter))
                    {
                        lcClientsql = lcClientsql + " and A.client_code >= :startcode ";
                        lcClientsql = lcClientsql + "and A.client_code <= :endcode";
                    }
                }

                loLdcommon.moDataadapter = new OracleDataAdapter(lcClientsql, loLdcommon.gcConn);
                if (tnEntireClient == 0 && string.IsNullOrWhiteSpace(tcclientFilter))
                {
                    loLdcommon.moDataadapter.SelectCommand.Parameters.Add(new OracleParameter("startcode", (object)tcStartclientcode ?? DBNull.Value));
                    loLdcommon.moDataadapter.SelectCommand.Parameters.Add(new OracleParameter("endcode", (object)tcEndclientcode ?? DBNull.Value));
                }
                // No row check follows, so zero rows still produce a table.
                int rows = loLdcommon.moDataadapter.Fill(dt); ;

                dt.TableName = "tblclientbank";
                ds.Tables.Add(dt);

                if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                return ds;
            }
            catch (Exception lo_Err)
            {
                strLine = "";
                if (Regex.IsMatch(lo_Err.StackTrace, @":line "))
                {
                    if (Regex.Match(lo_Err.StackTrace, @":line ").Index > 0)
                    {
                        strLine = Convert.ToString(lo_Err.StackTrace.Substring(lo_Err.StackTrace.IndexOf(@":line ") + 6));
                    }
                }

                loLdcommon.gcErrormessage = "Error: " + lo_Err.Message + Environment.NewLine + "Function/Method : " + MethodBase.GetCurrentMethod().Name
                        + " Line  " + strLine;

                // The log entry carries the firm, NA in place of a user, and the bank SQL that was
                // run.
                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, lo_Err.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, "NA", lcClientsql);

                if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                return null;

            }

        }

        /// <summary>
        /// Returns tblclientdpdetails with the depository account rows from ldcliacc for the firm,
        /// one row per stored account, so a client may appear several times or not at all. As with
        /// the bank query, an empty result comes back as an empty table.
        /// </summary>
        public DataSet getClientdpdetails(ldclasslibrary loLdcommon, int tnEntireClient, string tcStartclientcode, string tcEndclientcode, string tcClientfilter)
        {
            string lcClientsql = string.Empty;
            string tcclientFilter = "";

            DataSet ds = new DataSet();
            DataTable dt = new DataTable();

            string strLine = "";



            try
            {

                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Client database not connected";
                    return null;
                }

                // Generic Master Application 32/64 bit check and if Match then proceed
                if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
                {
                    loLdcommon.gcErrormessage = "Selveto_Export.dll & Ldcommmon.dll should be build for (64) bit";
                    if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                    return null;
                }


                if (!string.IsNullOrEmpty(tcClientfilter))
                    tcclientFilter = " and " + tcClientfilter.Replace(@"""", @"'") + " ";

                // Columns keep their table names; only the firm, the filter and the code range
                // narrow the rows.
                lcClientsql = "  SELECT client_code,";
                lcClientsql = lcClientsql + "  BO_ID,";
                lcClientsql = lcClientsql + "  DP_TYPE,";
                lcClientsql = lcClientsql + "  academic_flag ,";
                lcClientsql = lcClientsql + "  ADD2 ,";
                lcClientsql = lcClientsql + "  DEPOSITORY ,";
                lcClientsql = lcClientsql + "  DP_ID  ,";
                lcClientsql = lcClientsql + "  acc_type  ,";
                lcClientsql = lcClientsql + "  SHARES_TYPE ";
                lcClientsql = lcClientsql + "  FROM ldcliacc@GT " ;
                lcClientsql = lcClientsql + "  WHERE ";
                lcClientsql = lcClientsql + "  GRP_CODE = '" + loLdcommon.gcFirmnumber + "'";
                lcClientsql = lcClientsql + tcclientFilter;
                if (tnEntireClient == 0)
                {
                    if (string.IsNullOrWhiteSpace(tcclientFilter))
                    {
                        lcClientsql = lcClientsql + " and client_code >= :startcode ";
                        lcClientsql = lcClientsql + "and client_code <= :endcode";
                    }
                }

                loLdcommon.moDataadapter = new OracleDataAdapter(lcClientsql, loLdcommon.gcConn);
                if (tnEntireClient == 0 && string.IsNullOrWhiteSpace(tcclientFilter))
                {
                    loLdcommon.moDataadapter.SelectCommand.Parameters.Add(new OracleParameter("startcode", (object)tcStartclientcode ?? DBNull.Value));
                    loLdcommon.moDataadapter.SelectCommand.Parameters.Add(new OracleParameter("endcode", (object)tcEndclientcode ?? DBNull.Value));
                }
                int rows = loLdcommon.moDataadapter.Fill(dt); ;

                dt.TableName = "tblclientdpdetails";
                ds.Tables.Add(dt);

                if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                return ds;
            }
            catch (Exception lo_Err)
            {
                strLine = "";
                if (Regex.IsMatch(lo_Err.StackTrace, @":line "))
                {
                    if (Regex.Match(lo_Err.StackTrace, @":line ").Index > 0)
                    {
                        strLine = Convert.ToString(lo_Err.StackTrace.Substring(lo_Err.StackTrace.IndexOf(@":line ") + 6));
                    }
                }

                loLdcommon.gcErrormessage = "Error: " + lo_Err.Message + Environment.NewLine + "Function/Method : " + MethodBase.GetCurrentMethod().Name
                        + " Line  " + strLine;

                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, lo_Err.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, "NA", lcClientsql);

                if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                return null;

            }

        }


        /// <summary>
        /// Returns tblclientproductdetails with per-client product fields from ldclient: five DVR_
        /// columns, safe_keeping, subscription, fee and platform fields, and tplusone. Like
        /// getClientdetails, it returns null when no row matches.
        /// </summary>
        public DataSet getClientProductdetails(ldclasslibrary loLdcommon, int tnEntireClient, string tcStartclientcode, string tcEndclientcode, string tcClientfilter)
        {
            string lcClientsql = string.Empty;
            string tcclientFilter = "";

            DataSet ds = new DataSet();
            DataTable dt = new DataTable();

            string strLine = "";



            try
            {

                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Client database not connected";
                    return null;
                }

                // Generic Master Application 32/64 bit check and if Match then proceed
                if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
                {
                    loLdcommon.gcErrormessage = "Selveto_Export.dll & Ldcommmon.dll should be build for (64) bit";
                    if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                    return null;
                }


                if (!string.IsNullOrEmpty(tcClientfilter))
                    tcclientFilter = " and " + tcClientfilter.Replace(@"""", @"'") + " ";

                lcClientsql = "  select client_code,";
                // Each DVR_ column first checks whether LDGENDESC holds DETAILS for the segment
                // code (CP_CASH here) with TYPE E for the client's firm; if it does not, the value
                // is NA. Otherwise client_level decides: 0, 1 or 3 give 01, 2 or 4 give 02, and
                // anything else gives XX. A level-4 client in a firm with CP_CASH set up gets
                // DVR_CASH 02.
                lcClientsql = lcClientsql + "  CASE WHEN (SELECT  DETAILS  FROM  LDGENDESC@GT     WHERE CODE='CP_CASH'      and  TYPE='E'     and  firmnumber = itrec1.grp_code)   IS NULL     THEN 'NA'      ELSE case when client_level in (0,1,3) then '01'	 when client_level in (2,4) then '02' else 'XX' end END  DVR_CASH,";
                // Same rule, driven by the CP_FO code, giving DVR_FO.
                lcClientsql = lcClientsql + "  CASE WHEN (SELECT  DETAILS  FROM  LDGENDESC@GT     WHERE CODE='CP_FO'      and  TYPE='E'     and  firmnumber = itrec1.grp_code)   IS NULL     THEN 'NA'      ELSE case when client_level in (0,1,3) then '01'	 when client_level in (2,4) then '02' else 'XX' end END  DVR_FO,";
                // The CP_DFO code feeds DVR_CUR under the same rule.
                lcClientsql = lcClientsql + "  CASE WHEN (SELECT  DETAILS  FROM  LDGENDESC@GT     WHERE CODE='CP_DFO'      and  TYPE='E'     and  firmnumber = itrec1.grp_code)   IS NULL     THEN 'NA'      ELSE case when client_level in (0,1,3) then '01'	 when client_level in (2,4) then '02' else 'XX' end END DVR_CUR, ";
                // CP_COMMO feeds DVR_COMM, and the next column takes CP_DCOMMO into DVR_DCOM, both
                // under the same rule.
                lcClientsql = lcClientsql + "  CASE WHEN (SELECT  DETAILS  FROM  LDGENDESC@GT     WHERE CODE='CP_COMMO'      and  TYPE='E'     and  firmnumber = itrec1.grp_code)   IS NULL     THEN 'NA'      ELSE case when client_level in (0,1,3) then '01'	 when client_level in (2,4) then '02' else 'XX' end END DVR_COMM, ";
                lcClientsql = lcClientsql + "  CASE WHEN (SELECT  DETAILS  FROM  LDGENDESC@GT     WHERE CODE='CP_DCOMMO'      and  TYPE='E'     and  firmnumber = itrec1.grp_code)   IS NULL     THEN 'NA'      ELSE case when client_level in (0,1,3) then '01'	 when client_level in (2,4) then '02' else 'XX' end END DVR_DCOM, ";
                lcClientsql = lcClientsql + "  safe_keeping,";
                lcClientsql = lcClientsql + "  safekp_accoprd,";
                lcClientsql = lcClientsql + "  safe_keeping,";
                lcClientsql = lcClientsql + "  SUBSCRIPTION,";
                lcClientsql = lcClientsql + "  fii_fees,";
                lcClientsql = lcClientsql + "  boplatform,";
                lcClientsql = lcClientsql + "  ePlatform,";
                lcClientsql = lcClientsql + "  tplusone,";
                // tplusone is selected twice, the second time as flag_t1, so both names exist in
                // the result.
                lcClientsql = lcClientsql + "  tplusone flag_t1";
                lcClientsql = lcClientsql + "  FROM ldclient@GT itrec1";
                lcClientsql = lcClientsql + "  WHERE ";
                lcClientsql = lcClientsql + "  GRP_CODE = '" + loLdcommon.gcFirmnumber + "'";
                lcClientsql = lcClientsql + tcclientFilter;
                if (tnEntireClient == 0)
                {
                    if (string.IsNullOrWhiteSpace(tcclientFilter))
                    {
                        lcClientsql = lcClientsql + " and client_code >= :startcode ";
                        lcClientsql = lcClientsql + "and client_code <= :endcode";
                    }
                }

                loLdcommon.moDataadapter = new OracleDataAdapter(lcClientsql, loLdcommon.gcConn);
                if (tnEntireClient == 0 && string.IsNullOrWhiteSpace(tcclientFilter))
                {
                    loLdcommon.moDataadapter.SelectCommand.Parameters.Add(new OracleParameter("startcode", (object)tcStartclientcode ?? DBNull.Value));
                    loLdcommon.moDataadapter.SelectCommand.Parameters.Add(new OracleParameter("endcode", (object)tcEndclientcode ?? DBNull.Value));
                }
                int rows = loLdcommon.moDataadapter.Fill(dt); ;

                // Zero rows is treated as a failure and returns null with "No rows found from
                // client".
                if (dt.Rows.Count == 0)
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();

                    loLdcommon.gcErrormessage = "No rows found from client";
                    return null;
                }

                dt.TableName = "tblclientproductdetails";
                ds.Tables.Add(dt);

                if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                return ds;
            }
            catch (Exception lo_Err)
            {
                strLine = "";
                if (Regex.IsMatch(lo_Err.StackTrace, @":line "))
                {
                    if (Regex.Match(lo_Err.StackTrace, @":line ").Index > 0)
                    {
                        strLine = Convert.ToString(lo_Err.StackTrace.Substring(lo_Err.StackTrace.IndexOf(@":line ") + 6));
                    }
                }

                loLdcommon.gcErrormessage = "Error: " + lo_Err.Message + Environment.NewLine + "Function/Method : " + MethodBase.GetCurrentMethod().Name
                        + " Line  " + strLine;

                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, lo_Err.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, "NA", lcClientsql);

                if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                return null;

            }

        }

        /// <summary>
        /// Loads an XML file into the given table through an XmlReader with DTD processing
        /// prohibited and no resolver, so a document type declaration makes the read throw instead
        /// of pulling in outside content. Returns the mode ReadXml reports. The using block
        /// disposes the reader on return, and also when ReadXml throws.
        /// </summary>
        private static XmlReadMode ReadXmlFile(DataTable toTable, string tcFile)
        {
            XmlReaderSettings loSettings = new XmlReaderSettings();
            loSettings.DtdProcessing = DtdProcessing.Prohibit;
            loSettings.XmlResolver = null;
            using (XmlReader loReader = XmlReader.Create(tcFile, loSettings))
            {
                return toTable.ReadXml(loReader);
            }
        }

        /// <summary>
        /// Reads four XML files (client, bank, DP and products) and writes each as a CSV named
        /// Selveto_p2b_&lt;kind&gt;_&lt;user&gt;_&lt;ddMMyyyy&gt;.csv, in tcFilepath or in the temp
        /// folder when tcFilepath is blank. Returns a one-column table listing the paths written,
        /// and tblFilename gets the same table. Returns null, with gcErrormessage set, when the
        /// connection is closed, the bitness is wrong, a source file is missing, or any read or
        /// write fails.
        /// </summary>
        public DataTable getcanaraclientexport(ldclasslibrary loLdcommon, string tcFilepath, string tcCanClientFile, string tcCanBnkFile, string tcCanDpFile, string tcProductDetFile, out DataTable tblFilename)
        {
            DataTable canaraclient = new DataTable();
            DataTable canarabnk = new DataTable();
            DataTable canaradp = new DataTable();
            DataTable canaraproducts = new DataTable();

            // tblFilename is assigned first because an out parameter must be set on every path,
            // including the early returns.
            tblFilename = new DataTable();
            StreamWriter swOut = null;
            string lcPathName = "";
            string lcF1FileName;
            string lcSql = "";
            DataRow loNewrow;

            int iRowNo;

            string lcF2FileName;
            int iRowNo2;

            string lcF3FileName;
            int iRowNo3;

            string lcF4FileName;


            int iRowno = 0;


            try
            {
                lcPathName = string.Empty;

                // The connection is needed here only for the DUAL query that shapes tblFilename
                // further down.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Client database not connected";
                    return null;
                }

                // Generic Master Application 32/64 bit check and if Match then proceed
                if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
                {
                    loLdcommon.gcErrormessage = "Selveto_Export.dll & Ldcommmon.dll should be build for (64) bit";
                    if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                    return null;
                }




                // Check file exists or not
                if (!System.IO.File.Exists(tcCanClientFile) == true)
                {
                    // All four existence checks run before any read or write, so a missing file
                    // returns null without any CSV having been created.
                    loLdcommon.gcErrormessage = "Source file path " + tcCanClientFile.Trim() + " does not exist";
                    if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                    return null;
                }

                if (!System.IO.File.Exists(tcCanBnkFile) == true)
                {
                    loLdcommon.gcErrormessage = "Source file path " + tcCanBnkFile.Trim() + " does not exist";
                    if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                    return null;
                }


                if (!System.IO.File.Exists(tcCanDpFile) == true)
                {
                    loLdcommon.gcErrormessage = "Source file path " + tcCanDpFile.Trim() + " does not exist";
                    if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                    return null;
                }


                if (!System.IO.File.Exists(tcProductDetFile) == true)
                {
                    loLdcommon.gcErrormessage = "Source file path " + tcProductDetFile.Trim() + " does not exist";
                    if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                    return null;
                }

                // Each table starts without columns, so its columns come from what ReadXml finds
                // in the file. Every column name the write loops use must be present, or the row
                // lookup throws and the catch takes over. The returned mode is not used.
                XmlReadMode mode = ReadXmlFile(canaraclient, tcCanClientFile);
                mode = ReadXmlFile(canarabnk, tcCanBnkFile);
                mode = ReadXmlFile(canaradp, tcCanDpFile);
                mode = ReadXmlFile(canaraproducts, tcProductDetFile);



                // The file name is appended to this folder with no separator added, so tcFilepath
                // must end with one: C:\out\ gives C:\out\Selveto_p2b_client_..., while C:\out
                // gives C:\outSelveto_p2b_client_... . GetTempPath already ends with a separator.
                if (tcFilepath.Trim() == "")
                {
                    lcPathName = Path.GetTempPath();
                }
                else
                {
                    lcPathName = tcFilepath.Trim();
                }

                tblFilename = new DataTable();
                lcSql = string.Empty;
                // A DUAL query whose WHERE is never true returns no row, but its result still has
                // one string column, LOGFILE, which the steps below fill with file paths.
                lcSql = "SELECT  'TDS_CERT' LOGFILE FROM DUAL WHERE 1 = 0";

                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                int rows = loLdcommon.moDataadapter.Fill(tblFilename);


                // Files are named by user and the current day. A second run by the same user on
                // the same day overwrites the earlier files, because a StreamWriter created from a
                // path replaces an existing file.
                lcF1FileName = lcPathName + "Selveto_p2b_client_" + loLdcommon.gcUserid.Trim() + "_" + DateTime.Now.ToString("ddMMyyyy") + ".csv";

                swOut = new StreamWriter(lcF1FileName);
                loNewrow = tblFilename.NewRow();
                // The lowercase logfile still finds the LOGFILE column, because DataTable column
                // lookup falls back to a case-insensitive match.
                loNewrow["logfile"] = lcF1FileName;
                tblFilename.Rows.Add(loNewrow);

                iRowNo = 0;
                while (iRowNo <= canaraclient.Rows.Count - 1)
                {
                    swOut.WriteLine(Convert.ToString(canaraclient.Rows[iRowNo]["CLIENT_CODE"]).Trim()
                                    + "," + Convert.ToString(canaraclient.Rows[iRowNo]["CLIENTNO"]).Trim() + ",,," + Convert.ToString(canaraclient.Rows[iRowNo]["CLIENTNO"]).Trim()
                                    + "," + Convert.ToString(canaraclient.Rows[iRowNo]["CLIENTNAME"]).Trim() + "," + Convert.ToString(canaraclient.Rows[iRowNo]["ADDRESS1"]).Trim()
                                    + "," + Convert.ToString(canaraclient.Rows[iRowNo]["ADDRESS2"]).Trim() + "," + Convert.ToString(canaraclient.Rows[iRowNo]["ADDRESS3"]).Trim()
                                    + "," + Convert.ToString(canaraclient.Rows[iRowNo]["CITY"]).Trim() + "," + Convert.ToString(canaraclient.Rows[iRowNo]["STATE"]).Trim()
                                    + "," + Convert.ToString(canaraclient.Rows[iRowNo]["COUNTRY"]).Trim() + ",91," + Convert.ToString(canaraclient.Rows[iRowNo]["PINCODE"]).Trim()
                                    + "," + Convert.ToString(canaraclient.Rows[iRowNo]["PHONE"]).Trim()
                                    + "," + (Convert.ToDouble(canaraclient.Rows[iRowNo]["GRP_CODE"]).ToString() + Convert.ToString(canaraclient.Rows[iRowNo]["FILLER"]).Trim() + Convert.ToDouble(canaraclient.Rows[iRowNo]["CLIENTNO"]).ToString().Trim())
                                    + "," + Convert.ToString(canaraclient.Rows[iRowNo]["IDNO"]).Trim() + ",,,,," + Convert.ToString(canaraclient.Rows[iRowNo]["MOBILE"]).Trim()
                                    + "," + (!string.IsNullOrWhiteSpace(Convert.ToString(canaraclient.Rows[iRowNo]["EMAIL"])) ? Convert.ToString(canaraclient.Rows[iRowNo]["EMAIL"]) : "NA") + ",,"
                                    + Convert.ToString(canaraclient.Rows[iRowNo]["GRP_NAME"]).Trim() + "," + ' ' + "," + ' ' + ","
                                    + Convert.ToString(canaraclient.Rows[iRowNo]["RMCODE"]).Trim() + "," + "," + ",,,,,,,,,,,,,,,"
                                    + Convert.ToString(canaraclient.Rows[iRowNo]["RMNAME"]).Trim() + ",,,,,,,,,,,,,,,,,,,,,,,,,"
                                    + Convert.ToString(canaraclient.Rows[iRowNo]["CLIENTNAME"]).Trim() + "," + Convert.ToString(canaraclient.Rows[iRowNo]["RELBROKERCODE"]).Trim()
                                    + ",,,,,,,,,,,,,,N,,,"
                                    + Convert.ToString(canaraclient.Rows[iRowNo]["RELBROKERNAME"]).Trim()
                                    + ",,,,,,,,,,,,,,," + Convert.ToString(canaraclient.Rows[iRowNo]["BRANCHCODE"]).Trim() + ",,");

                    iRowNo = iRowNo + 1;
                }
                // Each writer is closed before the next file is opened, so the catch only ever has
                // the current one to close.
                swOut.Close();


                lcF2FileName = lcPathName + "Selveto_p2b_bank_" + loLdcommon.gcUserid.Trim() + "_" + DateTime.Now.ToString("ddMMyyyy") + ".csv";

                swOut = new StreamWriter(lcF2FileName);
                loNewrow = tblFilename.NewRow();
                loNewrow["logfile"] = lcF2FileName;
                tblFilename.Rows.Add(loNewrow);

                iRowNo2 = 0;

                while (iRowNo2 <= canarabnk.Rows.Count - 1)
                {
                    swOut.WriteLine(Convert.ToString(canarabnk.Rows[iRowNo2]["CLIENT_CODE"]).Trim() + "," + Convert.ToDouble(canarabnk.Rows[iRowNo2]["ID_NO"]).ToString().Trim()
                                    + "," + Convert.ToDouble(canarabnk.Rows[iRowNo2]["SRNO"]).ToString().Trim() + "," + Convert.ToString(canarabnk.Rows[iRowNo2]["ACTIVITY_TYPE"]).Trim() + ",");
                    iRowNo2 = iRowNo2 + 1;
                }

                swOut.Close();


                lcF3FileName = lcPathName + "Selveto_p2b_dp_" + loLdcommon.gcUserid.Trim() + "_" + DateTime.Now.ToString("ddMMyyyy") + ".csv";

                swOut = new StreamWriter(lcF3FileName);
                loNewrow = tblFilename.NewRow();
                loNewrow["logfile"] = lcF3FileName;
                tblFilename.Rows.Add(loNewrow);

                iRowNo3 = 0;
                // One line per DP row with CLIENT_CODE, ID_NO, DEPO_FLAG, DP_ACC_NO, TYP_SEC and
                // DP_ID as trimmed text, ending in a comma.
                while (iRowNo3 <= canaradp.Rows.Count - 1)
                {
                    swOut.WriteLine(Convert.ToString(canaradp.Rows[iRowNo3]["CLIENT_CODE"]).Trim()
                                    + "," + Convert.ToString(canaradp.Rows[iRowNo3]["ID_NO"]).Trim()
                                    + "," + Convert.ToString(canaradp.Rows[iRowNo3]["DEPO_FLAG"]).Trim() + "," + Convert.ToString(canaradp.Rows[iRowNo3]["DP_ACC_NO"]).Trim()
                                    + "," + Convert.ToString(canaradp.Rows[iRowNo3]["TYP_SEC"]).Trim() + "," + Convert.ToString(canaradp.Rows[iRowNo3]["DP_ID"]).Trim() + ",");
                    iRowNo3 = iRowNo3 + 1;
                }
                swOut.Close();


                lcF4FileName = lcPathName + "Selveto_p2b_products_" + loLdcommon.gcUserid.Trim() + "_" + DateTime.Now.ToString("ddMMyyyy") + ".csv";

                swOut = new StreamWriter(lcF4FileName);
                loNewrow = tblFilename.NewRow();
                loNewrow["logfile"] = lcF4FileName;
                tblFilename.Rows.Add(loNewrow);

                iRowno = 0;
                // Product lines put SAFE_KEEPING as the eleventh field after nine empty ones, then
                // SAFEKP_ACCOPRD, two empty fields, FII_FEES, the two platform fields, six empty
                // fields, the five DVR_ codes, four fixed N fields, one empty field, TPLUSONE and
                // a trailing empty field.
                while (iRowno <= canaraproducts.Rows.Count - 1)
                {
                    swOut.WriteLine(Convert.ToString(canaraproducts.Rows[iRowno]["CLIENT_CODE"]).Trim() + ",,,,,,,,,"
                    + "," + Convert.ToString(canaraproducts.Rows[iRowno]["SAFE_KEEPING"]).Trim()
                    + "," + Convert.ToString(canaraproducts.Rows[iRowno]["SAFEKP_ACCOPRD"]).Trim()
                    + ",,," + Convert.ToString(canaraproducts.Rows[iRowno]["FII_FEES"]).Trim()
                    + "," + Convert.ToString(canaraproducts.Rows[iRowno]["BOPLATFORM"]).Trim()
                    + "," + Convert.ToString(canaraproducts.Rows[iRowno]["EPLATFORM"]).Trim()
                    + ",,,,,,," + Convert.ToString(canaraproducts.Rows[iRowno]["DVR_CASH"]).Trim()
                    + "," + Convert.ToString(canaraproducts.Rows[iRowno]["DVR_FO"]).Trim()
                    + "," + Convert.ToString(canaraproducts.Rows[iRowno]["DVR_CUR"]).Trim()
                    + "," + Convert.ToString(canaraproducts.Rows[iRowno]["DVR_COMM"]).Trim()
                    + "," + Convert.ToString(canaraproducts.Rows[iRowno]["DVR_DCOM"]).Trim()
                    + ",N,N,N,N,"
                    + "," + Convert.ToString(canaraproducts.Rows[iRowno]["TPLUSONE"]).Trim() + ",");
                    iRowno = iRowno + 1;
                }
                swOut.Close();


                // On success the connection is left open, whereas the get methods close it.
                return tblFilename;

            }
            catch (Exception loErr)
            {
                // iRowno is reused here to hold the line number taken from the stack trace for the
                // message.
                iRowno = 0;


                // Closes the writer for the file that was being written when the error hit. Files
                // finished before it stay on disk, and their paths stay in tblFilename even though
                // the method returns null.
                if (swOut != null)
                {
                    swOut.Close();
                }

                if (Regex.IsMatch(loErr.StackTrace, @":line "))
                {
                    if (Regex.Match(loErr.StackTrace, @":line ").Index > 0)
                    {
                        iRowno = Convert.ToInt32(Regex.Match(loErr.StackTrace, @":line (\d+)").Groups[1].Value);
                    }
                }

                loLdcommon.gcErrormessage = "Error: " + loErr.Message + Environment.NewLine + "Function/Method : " + MethodBase.GetCurrentMethod().Name
                        + " Line  " + iRowno;

                // The log entry carries gcUserid instead of NA, and an empty SQL field.
                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, loErr.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, "");

                if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                return null;

            }
        }



    }

}
