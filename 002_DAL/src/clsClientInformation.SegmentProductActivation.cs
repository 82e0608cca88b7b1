/*
 * Two query methods read SEBI activation detail rows from Oracle for the firm in
 * loldclasslibrary.gcFirmnumber and a given internal code, using the connection held by that
 * shared library object. Each method first requires an open gcConn and a 64-bit process. It then
 * binds the firm number and internal code by name and fills a DataTable through the adapter stored
 * on the library object. Results are reported through gcErrormessage: "Total##n" with the table on
 * success, or "No Data Available" or exception text with a null return otherwise. The segment
 * query unions three row shapes, while the product query is a single select.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using Ldcommon;
using System.Reflection;
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess;
using System.Net.Mail;
using System.Text.RegularExpressions;

namespace DAL
{
    public partial class clsClientInformation
    {
        /// <summary>
        /// Returns activation rows whose di_no contains cInternalCode, or null with the reason left
        /// in gcErrormessage. The caller must open gcConn first; this method closes it on the
        /// bitness check and on an empty result, but leaves it open after success or an exception.
        /// </summary>
        public DataTable getsegmentactivatedetails(string tcClientCode, string tcbranchcode, string cInternalCode, ldclasslibrary loldclasslibrary)
        {
            // Nothing is closed on this path; the caller learns the reason only from
            // gcErrormessage.
            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Connection is not open";
                return null;
            }

            // A 32-bit process on a 64-bit OS is refused before any SQL runs, and the connection
            // is closed, so the caller has to reopen it before calling again.
            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "For Report Open Dasboard with Run as 64 Bit from Plugins";
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                return null;
            }
            string lcQuery = string.Empty;
            StringBuilder loSqlStr = new StringBuilder();
            System.Data.DataSet ldTempDataSet = new DataSet();
            DataTable ldTempDataTable = new DataTable();

            try
            {
                // The first branch lists detail rows not marked Deactivation, joined to MULTICLT
                // by CDSL id. TOTAL_COUNT and LEFT_TOBE_LINKED are window counts over
                // DEP_CD||EXCHANGE_CODE||SUB_BROKER: a group of 3 rows with one CROSS_CLTID filled
                // gives 3 and 2. The second branch yields rows keyed by client PAN from the
                // cross-reference table, joined to active ('C') validation rows. The third adds
                // deactivated HFT entries. UNION also drops duplicate rows across the branches.
                loSqlStr.Append("  SELECT 	 COUNT (1) " +
                                "  OVER (PARTITION BY 	DEP_CD||EXCHANGE_CODE||invhdr.SUB_BROKER ) TOTAL_COUNT,depository_code,depository_name,HFT_REFNO, STATUS, " +
                                "  CROSS_DPID,CROSS_CLTID,invhdr.SUB_BROKER,C.FIRST_NAME,DO_BRANCH_CODE,c.CROSS_DP_TYPE, " +
                                "  SUM (case WHEN cross_cltid IS NULL then 1 else 0 end) " +
                                "  OVER (PARTITION BY 	DEP_CD||EXCHANGE_CODE||invhdr.SUB_BROKER ) LEFT_TOBE_LINKED,c.STATUS   " +
                                "  FROM 	CLIENT_SEBI_ACTIVATION_DET invhdr " +
                                "  left join MULTICLT  c on invhdr.DEP_CD=c.CDSL_ID and c.firm_name=:firmnumber" +
                                "  WHERE invhdr.FIRM_NAME = :firmnumber" +
                                "  and di_no like '%' || :internalcode || '%'" +
                                "  and invhdr.STATUS not LIKE 'Deactivation%' " +
                                "  UNION" +
                                "  SELECT " +
                                "  COUNT (1) OVER (PARTITION BY PAN_NO) TOTAL_COUNT,'' a," +
                                "  '' a1, '' a2, '' a3, '' a4, PAN_NO," +
                                "  LEFT_TOBE_LINKED,  invhdr.DP_TYPE,'' sb,'' dob,'' ddd,'' dde" +
          " FROM (  SELECT DISTINCT a2.CLIENT_PAN_NO PAN_NO" +
          " FROM CLIENT_SEBI_ACTIVATION_DET a1" +
          " JOIN EXC_DET_MC_SB_XREF_SEBI a2" +
                 " ON     a1.exchange_code = a2.exchange_code" +
                       " AND a1.sub_broker = a2.sub_broker" +
                       " AND a1.firm_name = a2.firm_name" +
         " WHERE     a2.firm_name = :firmnumber " +
               "   AND a2.CLIENT_PAN_NO = (SELECT PAN_NO FROM sebi_activation_hdr WHERE internal_code=:internalcode)      AND (a1.status <> 'Deactivation' OR a1.status IS NULL)) invhdr" +
                                "  LEFT JOIN" +
                                "  (  SELECT DISTINCT BO_PAIDIN_DATE, " +
                                "  i.exchange_code,i.sub_broker,i.mc_code,clo.tm_no," +
                               "  ClO.dp_id, ClO.active_status,FIRST_NAME,I.DP_TYPE,CLIENT_STATUS, " +
                               "  PAN_NO, CLO.BO_DOB,i.status as STATUS,i.INTERNAL_BRANCH_CODE " +
                       "  FROM SEBI_ACTIVATION_hdr I " +
                                "  JOIN TP_CLIENT_VALIDATION CLO " +
                                  "  ON     I.MC_CODE = CLO.mc_code " +
                                  "  AND I.TM_NO = CLO.tm_no " +
                       "  AND CLO.ACTIVE_STATUS = 'C'" +
                       "  AND I.firm_name =:firmnumber" +
                       "  and i.internal_code like '%' || :internalcode || '%'" +
                  "  WHERE ClO.firm_name = :firmnumber ) c   ON invhdr.PAN_NO = c.pan_no" +
                     "  AND c.mc_code = clt_mc_code AND c.tm_no = clt_TM_NO" +
                       "   AND c.dp_id = decode(DP_ID,'13','12',dp_id)" +
               " AND FIRST_NAME IS NOT NULL AND invhdr.STATUS='Pending' " + 
  " UNION  SELECT" +
                                "  HFT_REFNO, STATUS, HFT_REFNO, STATUS, REJECT_REASON, CROSS_CLTID," +
                                "  CROSS_DPID, CROSS_DPTYPE, '', '', " +
                                "  '', 1, HFT_REFNO from " +
                                "  (SELECT DISTINCT HFT_REFNO, STATUS, REJECT_REASON," +
                                "  CROSS_DPID, CROSS_CLTID, CROSS_DPTYPE" +
                        "  FROM CLIENT_SEBI_ACTIVATION_DET " +
                       "   WHERE FIRM_NAME =:firmnumber" +
                        "  AND status like '%Deactivation%' and di_no like '%' || :internalcode || '%'" +
                        "  ORDER BY first_name)");

                // The connection is the shared one on loldclasslibrary, so the command runs in
                // whatever session state the caller left there.
                OracleCommand loCommand = new OracleCommand(loSqlStr.ToString(), loldclasslibrary.gcConn);
                // Both placeholders occur several times in the SQL; binding by name lets one
                // parameter each serve every occurrence, where positional binding would need one
                // entry per occurrence.
                loCommand.BindByName = true;
                // A null value goes to Oracle as NULL: FIRM_NAME = NULL is never true, so a null
                // firm number returns no rows, whereas '%' || NULL || '%' becomes '%%' and matches
                // any non-null di_no.
                loCommand.Parameters.Add("firmnumber", (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value);
                loCommand.Parameters.Add("internalcode", (object)cInternalCode ?? DBNull.Value);
                // The adapter is kept on the shared library object, replacing any adapter a
                // previous call stored there.
                loldclasslibrary.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(loCommand);
                // Oracle names the result columns after the first branch, so the other branches
                // land by position. In the second branch PAN_NO arrives under CROSS_CLTID. In the
                // third, HFT_REFNO fills TOTAL_COUNT and the constant 1 fills LEFT_TOBE_LINKED.
                loldclasslibrary.moDataadapter.Fill(ldTempDataTable);
                ldTempDataSet.Tables.Add(ldTempDataTable);
                // An empty result is treated like a failure for the caller: null is returned and
                // only the message tells it apart from an exception.
                if (ldTempDataTable.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    loldclasslibrary.gcErrormessage = "No Data Available";
                    return null;
                }
                else
                {

                    // The row count travels in the message, e.g. 12 rows give "Total##12"; the
                    // connection is left open for the caller.
                    loldclasslibrary.gcErrormessage = "Total" + "##" + ldTempDataTable.Rows.Count.ToString();
                    return ldTempDataTable;
                }
            }
            catch (Exception ex)
            {
                // lcLine stays 0 unless the stack trace ends with ":line N", which depends on line
                // information being available. In that case the text after the first ":line " is
                // converted to the number.
                int lcLine = 0;
                if (Regex.IsMatch(ex.StackTrace, @":line (\d+)$"))
                {
                    if (Regex.Match(ex.StackTrace, @":line (\d+)$").Index > 0)
                    {
                        lcLine = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf(":line ", 0) + 6));
                    }
                }

                // The same message, the stack trace, the built SQL text, and the firm and user ids
                // go to WriteToErrorLog; the connection is not closed on this path.
                loldclasslibrary.gcErrormessage = "Exception:" + ex.Message + Environment.NewLine + "Method Name:" + MethodBase.GetCurrentMethod().Name + "<EventLineNo : " + lcLine + ">";
                loldclasslibrary.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid, loSqlStr.ToString());
                return null;
            }
           

        }

        /// <summary>
        /// Same contract and connection handling as getsegmentactivatedetails, but only activation
        /// detail rows are returned, with the product code column.
        /// </summary>
        public DataTable getproductactivatedetails(string tcClientCode, string tcbranchcode, string cInternalCode, ldclasslibrary loldclasslibrary)
        {
            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Connection is not open";
                return null;
            }

            // As above, a 32-bit process on a 64-bit OS closes the connection and returns null
            // before querying.
            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "For Report Open Dasboard with Run as 64 Bit from Plugins";
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                return null;
            }
            string lcQuery = string.Empty;
            StringBuilder loSqlStr = new StringBuilder();
            System.Data.DataSet ldTempDataSet = new DataSet();
            DataTable ldTempDataTable = new DataTable();

            try
            {

                  // Detail rows for the firm whose status does not start with Deactivation and
                  // whose di_no contains the internal code, sorted by sub_broker. LEFT_TOBE_LINKED
                  // counts rows in the same DEP_CD||EXCHANGE_CODE||SUB_BROKER group that still
                  // lack a CROSS_CLTID: a group of 4 with 1 linked shows TOTAL_COUNT 4 and
                  // LEFT_TOBE_LINKED 3 on each of its rows.
                  loSqlStr.Append(" SELECT 	 COUNT (1) " +
                                "  OVER (PARTITION BY 	DEP_CD||EXCHANGE_CODE||SUB_BROKER ) TOTAL_COUNT,depository_code,depository_name,HFT_REFNO, STATUS, " +
                                "  CROSS_DPID,CROSS_CLTID,CROSS_DP_TYPE,SUB_BROKER,BO_PROD_CODE, " +
                                "  SUM (case WHEN cross_cltid IS NULL then 1 else 0 end) " +
                                "  OVER (PARTITION BY 	DEP_CD||EXCHANGE_CODE||SUB_BROKER ) LEFT_TOBE_LINKED   " +
                                "  FROM 	CLIENT_SEBI_ACTIVATION_DET   " +
                                "  WHERE FIRM_NAME = :firmnumber " +
                                "  AND STATUS NOT LIKE 'Deactivation%'" +
                                    " AND di_no like '%' || :internalcode || '%' order by sub_broker");

                OracleCommand loCommand = new OracleCommand(loSqlStr.ToString(), loldclasslibrary.gcConn);
                // Named binding lets the two parameters below cover every use of :firmnumber and
                // :internalcode in the text.
                loCommand.BindByName = true;
                loCommand.Parameters.Add("firmnumber", (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value);
                loCommand.Parameters.Add("internalcode", (object)cInternalCode ?? DBNull.Value);
                loldclasslibrary.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(loCommand);
                loldclasslibrary.moDataadapter.Fill(ldTempDataTable);
                ldTempDataSet.Tables.Add(ldTempDataTable);
                // No matching rows closes the connection and returns null with "No Data
                // Available", as in the segment query.
                if (ldTempDataTable.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    loldclasslibrary.gcErrormessage = "No Data Available";
                    return null;
                }
                else
                {

                    // Success leaves the connection open and reports the count as "Total##" plus
                    // the row number.
                    loldclasslibrary.gcErrormessage = "Total" + "##" + ldTempDataTable.Rows.Count.ToString();
                    return ldTempDataTable;
                }
            }
            catch (Exception ex)
            {
                // The line number is recovered only when the stack trace ends with ":line N";
                // otherwise it is logged as 0.
                int lcLine = 0;
                if (Regex.IsMatch(ex.StackTrace, @":line (\d+)$"))
                {
                    if (Regex.Match(ex.StackTrace, @":line (\d+)$").Index > 0)
                    {
                        lcLine = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf(":line ", 0) + 6));
                    }
                }

                loldclasslibrary.gcErrormessage = "Exception:" + ex.Message + Environment.NewLine + "Method Name:" + MethodBase.GetCurrentMethod().Name + "<EventLineNo : " + lcLine + ">";
                // Logging passes the method name, the stack trace, the composed message, the firm
                // and user ids and the SQL text; the caller still gets null.
                loldclasslibrary.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid, loSqlStr.ToString());
                return null;
            }


        }

    }
}
