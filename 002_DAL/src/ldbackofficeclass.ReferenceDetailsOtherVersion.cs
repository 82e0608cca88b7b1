/*
 * Reads a client's option values and reference details from Oracle by laying stored values over a
 * fixed template of codes whose defaults are built from SELECTs on dual. getGenOptionVIGridII
 * overlays client_gendtl on one template; getReferenceDetails overlays client_refdtl on a larger,
 * partly loop-generated template and adds a description looked up in mbrokdt. Both take the client
 * code and the shared ldclasslibrary, bind the firm from gcFirmnumber, fill a DataTable through
 * moDataadapter and report status in gcErrormessage. The caller must open gcConn first; both close
 * it when refusing a 32-bit process and when no rows come back.
 */
using Model;
using Ldcommon;
using Ldglobals;
using Systems;
using Ldmgmt;
using System;
using System.Linq;
using System.Data;
using System.Diagnostics;

namespace DAL
{
    /// <summary>
    /// Holds no state of its own; each method works only on the ldclasslibrary passed in, so calls
    /// depend on each other only through that shared connection.
    /// </summary>
    public class ldbackofficeclass
    {
        #region vi grid basic
        /// <summary>
        /// Returns one row per template code with its label in GENVALUEDEAL, effective value, sort
        /// number and btnsaveyn flag, or null. Because the template is joined outward, all 13 codes
        /// appear even for a client with no stored rows.
        /// </summary>
        public DataTable getGenOptionVIGridII(string tcClientCode, ldclasslibrary loldclasslibrary)
        {
            String lcsql;
            DataTable loviclientgendtl;
            Int32 lnerrorposition;
            Oracle.ManagedDataAccess.Client.OracleCommand locommand;


            // The connection is checked first, so a closed connection returns without replacing
            // moDataadapter.
            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Oracle connection not opened. Please try again";
                return null;
            }

            // A 32-bit process on a 64-bit OS is refused and the connection closed, so the next
            // call needs gcConn reopened.
            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "This is a 32 bit process. unable to proceed further";
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    loldclasslibrary.gcConn.Close();
                return null;
            }

            lcsql = string.Empty;
            loviclientgendtl = new DataTable();

            try
            {
                // NVL prefers the client's stored value and falls back to the template default: a
                // client with ACCSUBTYP stored as 'B' gets 'B', and one without a stored value
                // gets 'A'.
                lcsql = "SELECT a.GENCODE, a.GENVALUEDEAL, NVL(b.GENVALUE, a.GENVALUE) AS GENVALUE, a.SRNO, a.btnsaveyn FROM (";
                lcsql = lcsql + "SELECT  'NOOFAPP' AS GENCODE, 'No Of Applicants/ Guardians'  AS GENVALUEDEAL, ";
                // Each template row is a constant SELECT from dual joined by union all; the
                // leading space on the next fragment keeps 'all' and 'SELECT' apart.
                lcsql = lcsql + "'N' as GENVALUE ,99 as SRNO ,'N' as btnsaveyn from dual union all";
                lcsql = lcsql + " SELECT  'ACCSUBTYP' AS GENCODE, 'Type Of Account'  AS GENVALUEDEAL, ";
                lcsql = lcsql + "'A' as GENVALUE ,98 as SRNO ,'Y' as btnsaveyn from dual union all";
                lcsql = lcsql + " SELECT  'INVCAT' AS GENCODE, 'Investor Category'  AS GENVALUEDEAL, ";
                lcsql = lcsql + "'A' as GENVALUE ,97 as SRNO ,'Y' as btnsaveyn from dual union all";
                lcsql = lcsql + " SELECT  'OCCUP' AS GENCODE, 'Occupation'  AS GENVALUEDEAL, ";
                lcsql = lcsql + "'A' as GENVALUE ,96 as SRNO ,'Y' as btnsaveyn from dual union all";
                lcsql = lcsql + " SELECT  'INCRNG' AS GENCODE, 'Income Range'  AS GENVALUEDEAL, ";
                lcsql = lcsql + "'A' as GENVALUE ,95 as SRNO ,'Y' as btnsaveyn from dual union all";
                lcsql = lcsql + " SELECT  'NTWINR' AS GENCODE, 'Networth Indicator'  AS GENVALUEDEAL, ";
                lcsql = lcsql + "'A' as GENVALUE ,94 as SRNO ,'Y' as btnsaveyn from dual union all";
                lcsql = lcsql + " SELECT  'CTSTMTYN' AS GENCODE, 'Contract Note Statement'  AS GENVALUEDEAL, ";
                lcsql = lcsql + "'Y' as GENVALUE ,93 as SRNO ,'N' as btnsaveyn from dual union all";
                lcsql = lcsql + " SELECT  'FNNTWRTH' AS GENCODE, 'Net Worth As On:'  AS GENVALUEDEAL, ";
                lcsql = lcsql + "'' as GENVALUE ,92 as SRNO ,'N' as btnsaveyn from dual union all";
                lcsql = lcsql + " SELECT  'INLAKH' AS GENCODE, 'Net Worth ( in Rs.)'  AS GENVALUEDEAL, ";
                lcsql = lcsql + "'' as GENVALUE ,91 as SRNO ,'N' as btnsaveyn from dual union all";
                lcsql = lcsql + " SELECT  'BEN_OWN_ACC' AS GENCODE, 'Beneficial Owner of the Account'  AS GENVALUEDEAL, ";
                // BEN_OWN_ACC, UCC_ALT_CD, FBONUSYN and FNPEP all share SRNO 90, so the ORDER BY
                // does not fix their order among themselves.
                lcsql = lcsql + "'' as GENVALUE ,90 as SRNO ,'N' as btnsaveyn from dual union all";
                lcsql = lcsql + " SELECT  'UCC_ALT_CD' AS GENCODE, 'Alternate UCC'  AS GENVALUEDEAL, ";
                lcsql = lcsql + "'' as GENVALUE ,90 as SRNO ,'N' as btnsaveyn from dual union all";
                lcsql = lcsql + " SELECT  'FBONUSYN' AS GENCODE, 'Enter Broker Code  '  AS GENVALUEDEAL, ";
                lcsql = lcsql + "'' as GENVALUE ,90 as SRNO ,'N' as btnsaveyn from dual union all";
                lcsql = lcsql + " SELECT  'FNPEP' AS GENCODE, 'Politically Exposed Person(PEP)'  AS GENVALUEDEAL, ";
                lcsql = lcsql + "'N' as GENVALUE ,90 as SRNO ,'N' as btnsaveyn from dual";
                // Stored values are limited to the current firm and client; two stored rows with
                // the same GENCODE would make that code appear twice.
                lcsql = lcsql + ") a LEFT OUTER JOIN (SELECT GENCODE, GENVALUE FROM client_gendtl WHERE firm_conn = :firm";
                lcsql = lcsql + " AND cs_cd = :clientcode";
                lcsql = lcsql + ") b ON a.GENCODE = b.GENCODE ORDER BY a.SRNO DESC";

                locommand = new Oracle.ManagedDataAccess.Client.OracleCommand(lcsql, loldclasslibrary.gcConn);
                locommand.BindByName = true;
                // A null firm or client code is sent as DBNull; the equality tests then match
                // nothing, so only template defaults are returned.
                locommand.Parameters.Add("firm", (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value);
                locommand.Parameters.Add("clientcode", (object)tcClientCode ?? DBNull.Value);
                loldclasslibrary.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(locommand);
                loldclasslibrary.moDataadapter.Fill(loviclientgendtl);

                if (loviclientgendtl.Rows.Count == 0)
                {

                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                        loldclasslibrary.gcConn.Close();
                    loldclasslibrary.gcErrormessage = "recnotfound";
                    return null;
                }
                loldclasslibrary.gcErrormessage = "Records found: " + loviclientgendtl.Rows.Count;
                return loviclientgendtl;
            }
            catch (Exception e)
            {
                // Any failure returns null with the exception message in gcErrormessage.
                loldclasslibrary.gcErrormessage = e.Message;
                lnerrorposition = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(e.StackTrace, @":line \d"))
                    if (System.Text.RegularExpressions.Regex.Match(e.StackTrace, @":line \d").Index > 0)
                        lnerrorposition = Convert.ToInt32(System.Text.RegularExpressions.Regex.Match(e.StackTrace, @":line (\d+)").Groups[1].Value);
                return null;
            }
        }
        #endregion
        /// <summary>
        /// Returns reference rows for slots 1, 2 and 5 to 20, eight codes each, giving the
        /// effective value and its mbrokdt description in GENVALUEDESC, or null on a failed guard
        /// or error.
        /// </summary>
        public DataTable getReferenceDetails(string tcClientCode, ldclasslibrary loldclasslibrary)
        {
            String lcsql;
            DataTable loviclientgendtl;
            Int32 lnerrorposition, i;
            Oracle.ManagedDataAccess.Client.OracleCommand locommand;

            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Oracle connection not opened. Please try again";
                return null;
            }

            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "This is a 32 bit process. unable to proceed further";
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    loldclasslibrary.gcConn.Close();
                return null;
            }

            lcsql = string.Empty;
            loviclientgendtl = new DataTable();

            try
            {
                // The first block covers slots 1 and 2; GENVALUEDESC is the mbva_value of the
                // mbrokdt row whose code equals the effective value, and has no description when
                // none matches.
                lcsql = "SELECT a.GENCODE, a.GENVALUEDEAL, NVL(b.GENVALUE, a.GENVALUE) AS GENVALUE, a.SRNO, NVL(c.mbva_value, '') AS GENVALUEDESC FROM (";
                lcsql = lcsql + "SELECT  'PREF_CODE1' AS GENCODE, 'Prefix'  AS GENVALUEDEAL, ";
                lcsql = lcsql + "'1102  ' as GENVALUE ,99 as SRNO from dual union all";
                lcsql = lcsql + " SELECT  'NAME1' AS GENCODE, 'Name'  AS GENVALUEDEAL, ";
                lcsql = lcsql + "'' as GENVALUE ,99 as SRNO from dual union all";
                lcsql = lcsql + " SELECT  'FAX_COUNTRYCODE1' AS GENCODE, 'FAX_COUNTRYCODE'  AS GENVALUEDEAL, ";
                lcsql = lcsql + "'81' as GENVALUE ,99 as SRNO from dual union all";
                lcsql = lcsql + " SELECT  'FAX_CITY_STD1' AS GENCODE, 'FAX_CITY_STD'  AS GENVALUEDEAL, ";
                lcsql = lcsql + "'81' as GENVALUE ,99 as SRNO from dual union all";
                lcsql = lcsql + " SELECT  'EMAILID1' AS GENCODE, 'Email id'  AS GENVALUEDEAL, ";
                lcsql = lcsql + "'' as GENVALUE ,99 as SRNO from dual union all";
                lcsql = lcsql + " SELECT  'REF_TYP1' AS GENCODE, 'Capacity of Introduction'  AS GENVALUEDEAL, ";
                lcsql = lcsql + "'' as GENVALUE ,99 as SRNO from dual union all";
                lcsql = lcsql + " SELECT  'REMIDCD1' AS GENCODE, 'Login ID'  AS GENVALUEDEAL, ";
                lcsql = lcsql + "'' as GENVALUE ,99 as SRNO from dual union all";
                lcsql = lcsql + " SELECT  'LOCCD1' AS GENCODE, 'Location'  AS GENVALUEDEAL, ";
                lcsql = lcsql + "'1102  ' as GENVALUE ,99 as SRNO from dual union all";
                lcsql = lcsql + " SELECT  'PREF_CODE2' AS GENCODE, 'Prefix'  AS GENVALUEDEAL, ";
                lcsql = lcsql + "'1102  ' as GENVALUE ,99 as SRNO from dual union all";
                lcsql = lcsql + " SELECT  'NAME2' AS GENCODE, 'Name'  AS GENVALUEDEAL, ";
                lcsql = lcsql + "'' as GENVALUE ,99 as SRNO from dual union all";
                lcsql = lcsql + " SELECT  'FAX_COUNTRYCODE2' AS GENCODE, 'FAX_COUNTRYCODE'  AS GENVALUEDEAL, ";
                lcsql = lcsql + "'91' as GENVALUE ,99 as SRNO from dual union all";
                lcsql = lcsql + " SELECT  'FAX_CITY_STD2' AS GENCODE, 'FAX_CITY_STD'  AS GENVALUEDEAL, ";
                lcsql = lcsql + "'91' as GENVALUE ,99 as SRNO from dual union all";
                lcsql = lcsql + " SELECT  'EMAILID2' AS GENCODE, 'Email id'  AS GENVALUEDEAL, ";
                lcsql = lcsql + "'' as GENVALUE ,99 as SRNO from dual union all";
                // Only REF_TYP2 carries SRNO 91; every other template row uses 99.
                lcsql = lcsql + " SELECT  'REF_TYP2' AS GENCODE, 'Capacity of Introduction'  AS GENVALUEDEAL, ";
                lcsql = lcsql + "'' as GENVALUE ,91 as SRNO from dual union all";
                lcsql = lcsql + " SELECT  'REMIDCD2' AS GENCODE, 'Login ID'  AS GENVALUEDEAL, ";
                lcsql = lcsql + "'' as GENVALUE ,99 as SRNO from dual union all";
                lcsql = lcsql + " SELECT  'LOCCD2' AS GENCODE, 'Location'  AS GENVALUEDEAL, ";
                lcsql = lcsql + "'1102  ' as GENVALUE ,99 as SRNO from dual ";
                // Both joins are filtered by firm_conn, and the mbrokdt join uses the effective
                // value, so a stored value replaces the default in the lookup too.
                lcsql = lcsql + ") a LEFT OUTER JOIN (SELECT GENCODE, GENVALUE FROM client_refdtl WHERE cs_cd = :clientcode";
                lcsql = lcsql + " AND firm_conn = :firm) b ON a.GENCODE = b.GENCODE";
                lcsql = lcsql + " LEFT OUTER JOIN (SELECT mbvad_code, mbva_value FROM mbrokdt WHERE";
                lcsql = lcsql + " firm_conn = :firm) c ON NVL(b.GENVALUE, a.GENVALUE) = c.mbvad_code ";

                // Appends one union all block per slot from 5 to 20, which makes 16 blocks
                // repeating the same joins; with the first block the query yields 144 template
                // rows, plus any duplicates the joins add.
                for (i = 5; i <= 20; i++)
                {
                    lcsql = lcsql + " union all ";
                    lcsql = lcsql + "SELECT a.GENCODE, a.GENVALUEDEAL, NVL(b.GENVALUE, a.GENVALUE) AS GENVALUE, a.SRNO, NVL(c.mbva_value, '') AS GENVALUEDESC FROM (";
                    // The slot number is concatenated into each code, so i = 5 yields
                    // 'PREF_CODE5', 'NAME5' and so on through 'LOCCD5'.
                    lcsql = lcsql + " select 'PREF_CODE" + i + "' as GENCODE,'Prefix' as GENVALUEDEAL,'1102' as GENVALUE,99 as SRNO from dual UNION ALL ";
                    lcsql = lcsql + " SELECT 'NAME" + i + "' as GENCODE,'Name' AS GENVALUEDEAL,'' as GENVALUE,99 as SRNO from dual UNION ALL";
                    lcsql = lcsql + " SELECT  'FAX_COUNTRYCODE" + i + "' AS GENCODE, 'FAX_COUNTRYCODE'  AS GENVALUEDEAL, ";
                    lcsql = lcsql + "'91' as GENVALUE ,99 as SRNO from dual union all";
                    lcsql = lcsql + " SELECT  'FAX_CITY_STD" + i + "' AS GENCODE, 'FAX_CITY_STD'  AS GENVALUEDEAL, ";
                    lcsql = lcsql + "'91' as GENVALUE ,99 as SRNO from dual union all";
                    lcsql = lcsql + " SELECT  'EMAILID" + i + "' AS GENCODE, 'Email id'  AS GENVALUEDEAL, ";
                    lcsql = lcsql + "'' as GENVALUE ,99 as SRNO from dual union all";
                    lcsql = lcsql + " SELECT  'REF_TYP" + i + "' AS GENCODE, 'Capacity of Introduction'  AS GENVALUEDEAL, ";
                    lcsql = lcsql + "'' as GENVALUE ,99 as SRNO from dual union all";
                    lcsql = lcsql + " SELECT  'REMIDCD" + i + "' AS GENCODE, 'Login ID'  AS GENVALUEDEAL, ";
                    lcsql = lcsql + "'' as GENVALUE ,99 as SRNO from dual union all";
                    lcsql = lcsql + " SELECT  'LOCCD" + i + "' AS GENCODE, 'Location'  AS GENVALUEDEAL, ";
                    lcsql = lcsql + "'1102' as GENVALUE ,99 as SRNO from dual ";
                    lcsql = lcsql + ") a LEFT OUTER JOIN (SELECT GENCODE, GENVALUE FROM client_refdtl WHERE cs_cd = :clientcode";
                    lcsql = lcsql + " AND firm_conn = :firm) b ON a.GENCODE = b.GENCODE";
                    lcsql = lcsql + " LEFT OUTER JOIN (SELECT mbvad_code, mbva_value FROM mbrokdt WHERE";
                    lcsql = lcsql + " firm_conn = :firm) c ON NVL(b.GENVALUE, a.GENVALUE) = c.mbvad_code ";
                }
                
                locommand = new Oracle.ManagedDataAccess.Client.OracleCommand(lcsql, loldclasslibrary.gcConn);
                // With BindByName, the single clientcode and firm parameters fill every repeated
                // placeholder, 17 :clientcode and 34 :firm occurrences across the blocks; binding
                // by position would need one parameter per occurrence.
                locommand.BindByName = true;
                locommand.Parameters.Add("clientcode", (object)tcClientCode ?? DBNull.Value);
                locommand.Parameters.Add("firm", (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value);
                loldclasslibrary.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(locommand);
                loldclasslibrary.moDataadapter.Fill(loviclientgendtl);

                // The query has no ORDER BY, so row order is not fixed; rows are told apart by
                // GENCODE.
                if (loviclientgendtl.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                        loldclasslibrary.gcConn.Close();
                    loldclasslibrary.gcErrormessage = ("recnotfound");
                    return null;
                }
                loldclasslibrary.gcErrormessage = "Records found: " + loviclientgendtl.Rows.Count;
                return loviclientgendtl;
            }
            catch (Exception e)
            {
                loldclasslibrary.gcErrormessage = e.Message;
                lnerrorposition = 0;
                // Same stack-trace line extraction as in getGenOptionVIGridII.
                if (System.Text.RegularExpressions.Regex.IsMatch(e.StackTrace, @":line \d"))
                    if (System.Text.RegularExpressions.Regex.Match(e.StackTrace, @":line \d").Index > 0)
                        lnerrorposition = Convert.ToInt32(System.Text.RegularExpressions.Regex.Match(e.StackTrace, @":line (\d+)").Groups[1].Value);
                return null;
            }
        }
    }
}
