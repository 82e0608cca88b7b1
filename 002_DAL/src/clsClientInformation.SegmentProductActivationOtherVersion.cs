/*
 * Reads a client's segment and product activation state from an Oracle database, using the
 * connection, firm number and adapter held on the ldclasslibrary object the caller passes in. Both
 * methods follow the same steps: check that the connection is open and the process is 64-bit,
 * build the SQL text, bind the firm number and internal code by name, fill a DataTable, and report
 * the outcome through gcErrormessage. On failure or an empty result they return null and leave the
 * reason in that message. The connection is closed on the bit-width and no-row paths but stays
 * open on success and on exception.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;
using DAL;
using System.Data.Common;
using System.Reflection;


namespace DAL
{
    public class clsClientInformation : DalDispose
    {
        /// <summary>
        /// Returns the segment rows for one client's current contract: segment name, scheme text
        /// per segment, activation status per segment and category, sorted by category.
        /// </summary>
        public DataTable getsegmentactivatedetails(string tcClientCode, string tcbranchcode, string cInternalCode, ldclasslibrary loldclasslibrary)
        {
            // The caller must open gcConn before calling; here it returns null without touching
            // the connection.
            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Failed To Connect " + '\n' + "Please Check Network Connection ";
                return null;
            }

            // A 32-bit process on a 64-bit OS is refused and the connection is closed, so the
            // caller has to reopen it before any further call.
            if (Environment.Is64BitOperatingSystem == true && Environment.Is64BitProcess == false)
            {
                loldclasslibrary.gcErrormessage = "Application Running in 32 Bit Mode Please Update The Path/Reference in Report Generation";
                if (loldclasslibrary.gcConn.State == ConnectionState.Open) { loldclasslibrary.gcConn.Close(); }
                return null;
            }

            StringBuilder loSQLQterystringb = new StringBuilder();
            DataSet loDS = new DataSet();
            DataTable loDataTable = new DataTable();
            try
            {
                // Falls back to the raw segment value when the cash scheme mapping has no
                // description.
                loSQLQterystringb.Append(" SELECT NVL(CMAP1.CDESCRIPTION,CCV.CVALUE) CSEGMENTNAME,");
                // Each scheme column is filled only on the row of its own segment. For example, on
                // the CASH row this column is description-SD-breakup, and on every other row it is
                // empty.
                loSQLQterystringb.Append(" (CASE WHEN CMAP1.CDESCRIPTION IS NOT NULL AND CCV.CVALUE = 'CASH' THEN CMAP1.CDESCRIPTION ||'-'|| CCM1.DBL_SCHEME_SD ||'-'|| TO_CHAR(CCM1.DBL_SCHEME_BREAKUP) ELSE '' END) AS CCASHSCHEMENAME,  ");
                loSQLQterystringb.Append(" (CASE WHEN CMAP2.CDESCRIPTION IS NOT NULL AND CCV.CVALUE = 'DERIVATIVE' THEN CMAP2.CDESCRIPTION ||'-'|| CCM2.DVC_SCHEME_SD ||'-'|| TO_CHAR(CCM2.DVC_SCHEME_BREAKUP) ELSE '' END) AS CDERSCHEMENAME,  ");
                loSQLQterystringb.Append(" (CASE WHEN CMAP3.CDESCRIPTION IS NOT NULL AND (CCV.CVALUE = 'NSDL' OR CCV.CVALUE = 'CDSL') THEN CMAP3.CDESCRIPTION ||'-'|| CCM3.DEM_EABKRG_SD ||'-'|| TO_CHAR(CCM3.DEM_EABKRG_BREAKUP) ELSE '' END) AS CDEMSCHEMENAME,  ");
                loSQLQterystringb.Append(" (CASE WHEN CMAP4.CDESCRIPTION IS NOT NULL AND CCV.CVALUE = 'COMMODITY' THEN CMAP4.CDESCRIPTION ||'-'|| CCM4.CMF_BRK_DESC ||'-'|| TO_CHAR(CCM4.CMF_BRK_ABAMT_BREAKUP) ELSE '' END) AS CCOMSCHEMENAME  ");
                // Each status column reads ACTIVE when its ALDERIACLIENT join found a row with
                // CACTIVATED set. All four are computed on every row, whatever the row's segment.
                loSQLQterystringb.Append(" ,(CASE WHEN LOA1.CACTIVATED IS NOT NULL THEN 'ACTIVE' ELSE 'INACTIVE' END) CSTATUS                    ");
                loSQLQterystringb.Append(" ,(CASE WHEN LOA2.CACTIVATED IS NOT NULL THEN 'ACTIVE' ELSE 'INACTIVE' END) CSTATUSDER      ");
                loSQLQterystringb.Append(" ,(CASE WHEN LOA3.CACTIVATED IS NOT NULL THEN 'ACTIVE' ELSE 'INACTIVE' END) CSTATUSDEM        	");
                loSQLQterystringb.Append(" ,(CASE WHEN LOA4.CACTIVATED IS NOT NULL THEN 'ACTIVE' ELSE 'INACTIVE' END) CSTATUSCOM ");
                loSQLQterystringb.Append(" ,CCV.CCATEGORY ");
                loSQLQterystringb.Append(" FROM CONTRACTMAST CCM1  ");
                loSQLQterystringb.Append(" LEFT JOIN ALDERIACLIENT LOA1 ON LOA1.CINTERNALCODE = CCM1.CINTERNALCODE AND LOA1.CSEGMENT = 'CASH' ");
                loSQLQterystringb.Append(" LEFT JOIN CODEMAPPER CMAP1 ON CMAP1.CVALUE1 = CCM1.CCLSSCHEME AND CMAP1.CTABLENAME = 'TRADSFSCHMAST' AND CMAP1.CCODE IN ('A','B') ");
                loSQLQterystringb.Append(" LEFT JOIN (	");
                // Inline list of the five segment names with their category codes. Joined ON 1=1,
                // it repeats the contract row once per segment. The codes are strings, so ORDER BY
                // gives CDSL, NSDL, DERIVATIVE, CASH, COMMODITY.
                loSQLQterystringb.Append(" SELECT 'CASH' AS  CVALUE, '4' AS CCATEGORY FROM DUAL UNION ALL  ");
                loSQLQterystringb.Append(" SELECT 'DERIVATIVE' AS  CVALUE,'3' AS CCATEGORY FROM DUAL UNION ALL  ");
                loSQLQterystringb.Append(" SELECT 'NSDL' AS  CVALUE, '2' AS CCATEGORY  FROM DUAL UNION ALL ");
                loSQLQterystringb.Append(" SELECT 'CDSL' AS  CVALUE,'1' AS CCATEGORY  FROM DUAL UNION ALL ");
                loSQLQterystringb.Append(" SELECT 'COMMODITY' AS  CVALUE,'5' AS CCATEGORY  FROM DUAL)  ");
                loSQLQterystringb.Append(" CCV ON 1=1 ");
                // CCM2 to CCM4 rejoin the same contract table on the internal code with a filter
                // column, so a segment's scheme columns come back null when the contract lacks
                // that field. If several contract rows match, the result rows multiply.
                loSQLQterystringb.Append(" LEFT JOIN CONTRACTMAST CCM2 ON CCM2.CINTERNALCODE = CCM1.CINTERNALCODE AND CCM2.DBL_SCHEME_TYPE IS NOT NULL AND CCM2.DVC_SCHEME_TYPE IS NOT NULL ");
                loSQLQterystringb.Append(" LEFT JOIN ALDERIACLIENT LOA2 ON LOA2.CINTERNALCODE = CCM2.CINTERNALCODE AND LOA2.CSEGMENT = 'DERIVATIVE' ");
                loSQLQterystringb.Append(" LEFT JOIN CODEMAPPER CMAP2 ON CMAP2.CVALUE1 = CCM2.DVC_SCHEME_TYPE AND CMAP2.CTABLENAME = 'FEATURESETTING' AND CMAP2.CCODE ='FEATURE_SETUP' ");
                loSQLQterystringb.Append(" LEFT JOIN CONTRACTMAST CCM3 ON CCM3.CINTERNALCODE = CCM1.CINTERNALCODE AND CCM3.DEM_EABKRG_SD IS NOT NULL ");
                loSQLQterystringb.Append(" LEFT JOIN ALDERIACLIENT LOA3 ON LOA3.CINTERNALCODE = CCM3.CINTERNALCODE ");
                loSQLQterystringb.Append(" LEFT JOIN CODEMAPPER CMAP3 ON CMAP3.CVALUE1 = CCM3.DEM_EABKRG_SD AND CMAP3.CTABLENAME = 'DEMSCHMST' AND CMAP3.CCODE IN ('29','30','96') ");
                loSQLQterystringb.Append(" LEFT JOIN CONTRACTMAST CCM4 ON CCM4.CINTERNALCODE = CCM1.CINTERNALCODE AND CCM4.CMF_BRK_ABAMT IS NOT NULL ");
                loSQLQterystringb.Append(" LEFT JOIN ALDERIACLIENT LOA4 ON LOA4.CINTERNALCODE = CCM4.CINTERNALCODE AND LOA4.CSEGMENT = 'COMMODITY' ");
                loSQLQterystringb.Append(" LEFT JOIN CODEMAPPER CMAP4 ON CMAP4.CVALUE1 = CCM4.CMF_BRK_ABAMT AND CMAP4.CTABLENAME = 'BRKSCHMAST' AND CMAP4.CCODE IN ('C','D') ");
                // CEFFECTTODATE IS NULL keeps only the contract row that has no end date.
                loSQLQterystringb.Append(" WHERE CCV.CVALUE IN ('CASH','DERIVATIVE','NSDL','CDSL','COMMODITY') AND CCM1.CEFFECTTODATE IS NULL ");
                loSQLQterystringb.Append(" AND CCM1.CFIRMNUMBER = :FIRMNUMBER AND CCM1.CINTERNALCODE = :INTERNALCODE ");
                loSQLQterystringb.Append(" ORDER BY CCV.CCATEGORY ");

                OracleCommand loCommand = new OracleCommand(loSQLQterystringb.ToString(), loldclasslibrary.gcConn);
                // ODP.NET binds parameters by position unless BindByName is set. Here the names
                // must match :FIRMNUMBER and :INTERNALCODE.
                loCommand.BindByName = true;
                loCommand.Parameters.Add("FIRMNUMBER", loldclasslibrary.gcFirmnumber);
                loCommand.Parameters.Add("INTERNALCODE", cInternalCode);
                // The adapter is stored on the shared object and replaces whatever adapter it held
                // before.
                loldclasslibrary.moDataadapter = new OracleDataAdapter(loCommand);
                int fildata = loldclasslibrary.moDataadapter.Fill(loDataTable);
                loDS.Tables.Add(loDataTable);
                // No rows closes the connection and returns null. A null result can therefore mean
                // no connection, a 32-bit process, no data or an exception, and only
                // gcErrormessage tells them apart.
                if (loDataTable.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open) { loldclasslibrary.gcConn.Close(); }
                    loldclasslibrary.gcErrormessage = "No Data Found For Report Generation";
                    return null;
                }
                else
                {
                    // The success path also writes gcErrormessage. For example, five segment rows
                    // give "Data Found Row Count 5".
                    loldclasslibrary.gcErrormessage = "Data Found Row Count " + loDataTable.Rows.Count;
                }




                return loDataTable;
            }
            catch (Exception loException)
            {
                // Takes the number from the first "line N" in the stack trace, which appears only
                // when line information is available. Otherwise the value stays 0, and a match
                // starting at position 0 is also ignored.
                int liStackTraceNumber = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(loException.StackTrace, "line ([0-9]+)"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(loException.StackTrace, "line ([0-9]+)").Index > 0)
                    {
                        liStackTraceNumber = Convert.ToInt32(System.Text.RegularExpressions.Regex.Match(loException.StackTrace, "line ([0-9]+)").Groups[1].Value);
                    }
                }
                loldclasslibrary.gcErrormessage = "Errors :" + loException.Message + Environment.NewLine + "OffLine Message :" + MethodBase.GetCurrentMethod().Name + " @LINE " + liStackTraceNumber;
                // The log gets the method name, stack trace, composed message, firm, user and the
                // full SQL text, so the failing query can be rerun.
                loldclasslibrary.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, loException.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid, loSQLQterystringb.ToString());
                return null;
            }

        }
        /// <summary>
        /// Counts the client's current, activated rows of segment type PRODUCT for the session's
        /// firm.
        /// </summary>
        public DataTable getproductactivatedetails(string tcClientCode, string tcbranchcode, string cInternalCode, ldclasslibrary loldclasslibrary)
        {
            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Failed To Connect " + '\n' + "Please Check Network Connection ";
                return null;
            }

            if (Environment.Is64BitOperatingSystem == true && Environment.Is64BitProcess == false)
            {
                loldclasslibrary.gcErrormessage = "Application Running in 32 Bit Mode Please Update The Path/Reference in Report Generation";
                if (loldclasslibrary.gcConn.State == ConnectionState.Open) { loldclasslibrary.gcConn.Close(); }
                return null;
            }
            StringBuilder loSQLQterystringb = new StringBuilder();
            DataSet loDS = new DataSet();
            DataTable loDataTable = new DataTable();
            try
            {

                // COUNT without GROUP BY always yields exactly one row. A client with no product
                // activation gets CSTATUSCNT 0 rather than an empty table.
                loSQLQterystringb.Append(" SELECT COUNT(LOA.CINTERNALCODE) CSTATUSCNT FROM ALDERIACLIENT  LOA 	");
                loSQLQterystringb.Append(" WHERE LOA.CACTIVATED IS NOT NULL ");
                loSQLQterystringb.Append(" AND CACTIVATED IS NOT NULL AND CEFFECTTODATE IS NULL AND CSEGMENTTYPE = 'PRODUCT' ");
                loSQLQterystringb.Append(" AND LOA.CFIRMNUMBER = :FIRMNUMBER ");
                loSQLQterystringb.Append(" AND CINTERNALCODE = :INTERNALCODE ");



                OracleCommand loCommand = new OracleCommand(loSQLQterystringb.ToString(), loldclasslibrary.gcConn);
                loCommand.BindByName = true;
                loCommand.Parameters.Add("FIRMNUMBER", loldclasslibrary.gcFirmnumber);
                loCommand.Parameters.Add("INTERNALCODE", cInternalCode);
                loldclasslibrary.moDataadapter = new OracleDataAdapter(loCommand);
                loldclasslibrary.moDataadapter.Fill(loDataTable);
                loDS.Tables.Add(loDataTable);
                // Because the count query always returns one row, this branch is not reached on a
                // successful query.
                if (loDataTable.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open) { loldclasslibrary.gcConn.Close(); }
                    loldclasslibrary.gcErrormessage = "No Data Found For Report Generation";
                    return null;
                }
                else
                {
                    // On success this always reads "Data Found Row Count 1". The actual activation
                    // count is in CSTATUSCNT, not in the row count.
                    loldclasslibrary.gcErrormessage = "Data Found Row Count " + loDataTable.Rows.Count;
                }




                return loDataTable;
            }
            catch (Exception loException)
            {
                // Uses the same stack-trace line extraction as the segment query, with 0 when no
                // usable line number is found.
                int liStackTraceNumber = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(loException.StackTrace, "line ([0-9]+)"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(loException.StackTrace, "line ([0-9]+)").Index > 0)
                    {
                        liStackTraceNumber = Convert.ToInt32(System.Text.RegularExpressions.Regex.Match(loException.StackTrace, "line ([0-9]+)").Groups[1].Value);
                    }
                }
                loldclasslibrary.gcErrormessage = "Errors :" + loException.Message + Environment.NewLine + "OffLine Message :" + MethodBase.GetCurrentMethod().Name + " @LINE " + liStackTraceNumber;
                loldclasslibrary.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, loException.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid, loSQLQterystringb.ToString());
                return null;
            }

        }
    }
}
