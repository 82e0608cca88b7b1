/*
 * Reads the client numbers, returned as ContactConsentNumber, for clients in the status groups
 * named in the query, optionally limited to a firm pattern and a process-date range. It first
 * checks for an open connection and a 64-bit process. The query is built as one SQL string and
 * filled through loldclasslibrary's data adapter. An empty result or any exception closes the
 * shared connection and returns null with the reason in gcErrormessage, while a non-empty result
 * leaves the connection open.
 */
using System;
using System.Data;
using System.Configuration.Assemblies;
using System.Diagnostics;
using System.Net.Mail;
using System.Net.Mime;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;
using System.Data.OleDb;

namespace Veldevio
{
    public partial class clientdetail
    {
        /// <summary>
        /// tdStartdate and tdEnddate apply only when tnEntiredate is 0, and tnVendornumber and
        /// tnLoginLevel are written into the join on t_firmtolicensebase.
        /// </summary>
        public System.Data.DataTable getRalnebex2faexport(ldclasslibrary loldclasslibrary, string tcFirmnumber, int tnEntiredate, DateTime tdStartdate, DateTime tdEnddate, int tnVendornumber, int tnLoginLevel)
        {
            #region function Description
            //**************************************************************************************
            //Program:      getRalnebex2faexport.cs
            //Description:  Returns a list of the client details filtered on firm, vendor and login level
            //
            //Parameters:   ldclasslibrary.cs loldclasslibrary - the class library handle
            //              string tcFirmnumber - firm number
            //              int tnEntiredate    -  indicative of the date columns supplied by calling function
            //              DateTime tdStartdate - activity start date
            //              DateTime tdEnddate - activity end date
            //              int tnVendornumber - vendor number
            //              int tnLoginLevel - user login level
            #endregion

            string lcQuery = string.Empty;
            System.Data.DataTable cltdetail = new System.Data.DataTable();
            try
            {
                // An unopened connection returns null at once without being closed.
                if (loldclasslibrary.gcConn.State != System.Data.ConnectionState.Open)
                {
                    loldclasslibrary.gcErrormessage = "Something's Wrong!!! Oracle Connection is not Open";
                    return null;
                }

                // Check to see if this 64-bit OS
                if (System.Environment.Is64BitOperatingSystem)
                {
                    // Check if this process is 64-bit code.
                    if (System.Environment.Is64BitProcess != true)
                    {
                        loldclasslibrary.gcErrormessage = "This program can be build only as x64 platform target only. Change project platform to x64 and recompile";

                        if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                        {
                            loldclasslibrary.gcConn.Close();
                        }

                        return null;
                    }
                }

                string lcWhereClientgrp = string.Empty;

                // The firm number is compared with LIKE after its quotes are doubled, so a value
                // containing % or _ matches as a pattern; a blank firm number skips the firm
                // condition.
                if (!string.IsNullOrWhiteSpace(tcFirmnumber))
                {
                    lcWhereClientgrp = " AND T_CLIENTS.FIRMNUMBER like \'" + tcFirmnumber.Replace("'", "''") + "\' ";
                }

                lcQuery = " SELECT T_CLIENTS.clientnumber AS ContactConsentNumber" ;

                // All the joins are LEFT OUTER and add no selected columns, so they keep every
                // client that passes the WHERE clause and only repeat a client once per matching
                // joined row. The validation join accepts attempts with correctanswers 3 for type
                // 2, or 1 for type 7.
                lcQuery = lcQuery + " FROM t_clients LEFT OUTER JOIN t_sccntvalidationattempt ON" +
                                    " t_sccntvalidationattempt.Clientnumber = t_clients.clientnumber AND " +
                                    " ((t_sccntvalidationattempt.correctanswers = 3 AND t_sccntvalidationattempt.validationtype = 2) OR (t_sccntvalidationattempt.correctanswers = 1 AND t_sccntvalidationattempt.validationtype = 7))";

                lcQuery = lcQuery + " LEFT OUTER JOIN T_VENDOR ON T_CLIENTS.VENDORCODE = T_VENDOR.VENDORCODE" +
                        " LEFT OUTER JOIN T_VENDOR VENDOR_BYCODE ON T_CLIENTS.VENDORNUMBER = VENDOR_BYCODE.VENDORNUMBER";

                lcQuery = lcQuery + " LEFT OUTER JOIN t_firmtolicensebase ON t_firmtolicensebase.exportbaseid = " + tnVendornumber + " AND ";

                // The login level is inlined into a CASE: for the three listed levels the license
                // base is matched on the client's vendornumber, and for any other level on its
                // primaryadvisor.
                lcQuery = lcQuery + "CASE WHEN " + tnLoginLevel + " IN (100,105,90) THEN t_clients.vendornumber ELSE t_clients.primaryadvisor END = t_firmtolicensebase.licensebaseid ";

                lcQuery = lcQuery + "  WHERE (T_CLIENTS.activitystatus = 2 OR t_clients.clntstatus = 10) AND T_CLIENTS.clientstatus IN(5,6) " + lcWhereClientgrp + " ";

                if (tnEntiredate == 0)
                {
                    // Dates are sent as yyyy-MM-dd text and read back by to_date with the same
                    // mask, so the result does not depend on the session's date format. Each bound
                    // falls at midnight, so a PROCESS_DATE later in the day on the end date lies
                    // outside the range.
                    lcQuery = lcQuery + " AND t_actdtl.PROCESS_DATE >= to_date('" + tdStartdate.ToString("yyyy-MM-dd") + "','YYYY-MM-DD')";
                    lcQuery = lcQuery + " AND t_actdtl.PROCESS_DATE <= to_date('" + tdEnddate.ToString("yyyy-MM-dd") + "','YYYY-MM-DD')";
                }

                lcQuery = lcQuery + " ORDER BY CONTACTCONSENTNUMBER Asc";

                loldclasslibrary.moDataadapter = new OracleDataAdapter(lcQuery, loldclasslibrary.gcConn);
                loldclasslibrary.moDataadapter.Fill(cltdetail);

                // An empty result is treated as a failure: the connection is closed and null is
                // returned, so callers can tell it from an error only by gcErrormessage.
                if (cltdetail.Rows.Count == 0)
                {
                    loldclasslibrary.gcErrormessage = "No records to process in T_CLIENTS";

                    if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }

                    return null;
                }

                // On this path the connection is left open for the caller.
                return cltdetail;
            }
            catch (Exception lNerror)
            {
                int lNErrorReportedLine = 0;
                // The reported line number is the digits after the first "line " in the stack
                // trace; Substring(5) drops those five characters, and 0 is kept when no such text
                // exists.
                if (Regex.IsMatch(lNerror.StackTrace, @"line \d+"))
                {
                    if (Regex.Match(lNerror.StackTrace, @"line \d+").Index > 0)
                    {

                        lNErrorReportedLine = Convert.ToInt32(Regex.Match(lNerror.StackTrace, @"line \d+").Value.Substring(5));
                    }
                }
                loldclasslibrary.gcErrormessage = "The Exception Error Message =====> " + lNerror.Message + Environment.NewLine +
                    "User Defined Exception Error Message ======> " + System.Reflection.MethodBase.GetCurrentMethod().Name + " " +
                    " Error Line No ======>  " + lNErrorReportedLine;

                loldclasslibrary.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, lNerror.StackTrace, loldclasslibrary.gcErrormessage,
                                                       loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid, lcQuery);

                if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }

                return null;
            }
        }

    }
}
