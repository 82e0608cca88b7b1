/*
 * Reads and maintains per-group margin values in Oracle tables for the current user's firm. The
 * constructor opens a connection into a shared ldclasslibrary object, whose connection, adapter,
 * firm number and message fields both public methods read and write. OdinMarginData returns master
 * rows joined to their margin values and client names, optionally with a second table of client
 * codes. odinMarginSave checks the user in usermast, logs the activity, then deletes, inserts or
 * updates one margin row. Because odinMarginSave closes the connection when it ends, a later
 * OdinMarginData call on the same instance finds it closed and returns null.
 */
using Model;
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using Ldcommon;
using System.Web;
using Oracle.ManagedDataAccess.Client;
namespace DAL
{
    public class dalOdinVarMargin : DalDispose
    {
        private Model.modUser CurrUserObj { get; set; }
        /// <summary>
        /// Shared helper holding the connection, firm number, data adapter and the message text
        /// that callers read after each method.
        /// </summary>
        private ldclasslibrary Ldcommon = null;
        private System.Data.Common.DbCommand moCommand = null;
        /// <summary>
        /// Last message set by odinMarginSave, mirrored into Ldcommon.gcErrormessage.
        /// </summary>
        private string gcErrormessage = string.Empty;
        public dalOdinVarMargin(Model.modUser vCurrUserObj)
        {
            Ldcommon = new ldclasslibrary();
            this.CurrUserObj = vCurrUserObj;
            // The return value is discarded; OdinMarginData instead checks the connection state
            // before querying.
            var vlRetVal = DBConnection.Initconnection(CurrUserObj, Ldcommon, "");  // Databse Initiation
        }
        /// <summary>
        /// CurrentRecord null sorts by short name, 0 leaves rows unsorted, and any other value
        /// sorts and skips that many rows (50 skips the first 50). Returns null when the connection
        /// is closed, when a 32-bit process runs on a 64-bit OS, when the last filled table is
        /// empty, or on any exception.
        /// </summary>
        public DataSet OdinMarginData(int? CurrentRecord, bool AllRecords)
        {
            if (Ldcommon.gcConn.State != ConnectionState.Open)
            {
                Ldcommon.gcErrormessage = modErrorHandling.GetErrorMessage(1315);
                return null;
            }
            if (Environment.Is64BitOperatingSystem)
            {
                // A 32-bit process on a 64-bit OS is rejected with message 1519 and the connection
                // is closed.
                if (!Environment.Is64BitProcess)
                {
                    Ldcommon.gcErrormessage = modErrorHandling.GetErrorMessage(1519);
                    if (Ldcommon.gcConn.State == ConnectionState.Open)
                    {
                        Ldcommon.gcConn.Close();
                    }
                    return null;
                }
            }
            string lcQuery = string.Empty;
            var loSql = new System.Text.StringBuilder();
            var loReturndataset = new DataSet();
            var loDt = new DataTable();
            try
            {
                loSql.Append(" SELECT '0' as rowindex, 'Y' as CHKODIN, ");
                loSql.Append("  MAST.ICGROUPCODE as ICGROUPCODE,CNFM.LONGNAME, CNFM.SHORTNAME ");
                loSql.Append("  ,NVL(ODIN.INVARMARGIN,0) AS INVARMARGIN ");
                loSql.Append("  ,MAST.Masteruniquenum as LNMASTERUNIQUENUM, ");
                loSql.Append(" CNFM.curdbfalias as curdbfalias ");
                // Left joins keep every master row of the firm even without a margin or client
                // record, and NVL shows a missing margin as 0. The client table name is the firm
                // number prefixed to client_CNFM, so firm "01" reads "01client_CNFM".
                loSql.Append(" FROM ODIN_VARMARGIN_MAST MAST LEFT JOIN ODIN_VARMARGIN ODIN ON ODIN.ICGROUPCODE = MAST.ICGROUPCODE AND ODIN.FIRMNUMBER = MAST.FIRMNUMBER LEFT JOIN " + Ldcommon.gcFirmnumber + "client_CNFM CNFM ON CNFM.Clientcode = MAST.Icgroupcode WHERE MAST.FIRMNUMBER = '" + Ldcommon.gcFirmnumber + "' ");
                // Equals(null) is true when the nullable has no value. OFFSET without FETCH
                // returns every row after the skipped ones.
                if (CurrentRecord.Equals(null)) loSql.Append("  ORDER BY CNFM.Shortname ");
                else if (CurrentRecord.Equals(0)) { loSql.Append("  "); }
                else
                    loSql.Append("  ORDER BY CNFM.Shortname  OFFSET " + CurrentRecord + " ROWS");
                Ldcommon.moDataadapter = new OracleDataAdapter(loSql.ToString(), Ldcommon.gcConn);
                var lnCount = Ldcommon.moDataadapter.Fill(loDt);
                loReturndataset.Tables.Add(loDt);
                if (AllRecords.Equals(true))
                {
                    // Second table lists codes of clients whose CLINOTRADE is not '0', in short
                    // name order.
                    lcQuery = " SELECT CNFM.Clientcode from " + Ldcommon.gcFirmnumber + "client_CNFM  CNFM  WHERE CLINOTRADE <> '0' ORDER BY CNFM.shortname";
                    Ldcommon.moDataadapter = new OracleDataAdapter(lcQuery, Ldcommon.gcConn);
                    loDt = new DataTable();
                    var lnCount1 = Ldcommon.moDataadapter.Fill(loDt);
                    loReturndataset.Tables.Add(loDt);
                }
                // When AllRecords is true, loDt now refers to the client code table, so this empty
                // check and the count in message 10371 apply to that table, not to the margin
                // rows.
                if (loDt.Rows.Count == 0)
                {
                    if (Ldcommon.gcConn.State == ConnectionState.Open)
                    {
                        Ldcommon.gcConn.Close();
                    }
                    Ldcommon.gcErrormessage = modErrorHandling.GetErrorMessage(37352);
                    return null;
                }
                Ldcommon.gcErrormessage = modErrorHandling.GetErrorMessage(10371) + loDt.Rows.Count.ToString();
                return loReturndataset;
            }
            catch (Exception loerr)
            {
                // The exception is swallowed: a line number is cut from the stack trace six
                // characters after the text of message 10389, and null is returned without setting
                // a new message.
                int lcline = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(loerr.StackTrace, modErrorHandling.GetErrorMessage(10378)))
                {
                    if (System.Text.RegularExpressions.Regex.Match(loerr.StackTrace, modErrorHandling.GetErrorMessage(10378)).Index > 0)
                    {
                        lcline = Convert.ToInt32(loerr.StackTrace.Substring(loerr.StackTrace.IndexOf(modErrorHandling.GetErrorMessage(10389), 0) + 6));
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// cCalledFor "D" deletes, "A" inserts and "E" updates one margin row for the group code.
        /// Returns the status text, or null when a delete is blocked; exceptions reach the caller,
        /// and the connection is closed on every path.
        /// </summary>
        public string odinMarginSave(modOdionVarMarginParam modOdionVarMarginparam, string cCalledFor)
        {
            string gcQuery = string.Empty;
            var loSql = new System.Text.StringBuilder();
            var loDt = new DataTable();
            var lcErrormsg = string.Empty;
            try
            {
                string lcfieldUserMas = "User_name";
                string Conditionuser = "deleted='0'";
                loSql.Append(" SELECT User_name FROM usermast ");
                loSql.Append(string.Format(" WHERE upper(user_name) = upper('{0}') ", SqlText(CurrUserObj.UserName)));
                // Only a user whose name matches case-insensitively, is not null and has
                // deleted='0' may save; otherwise an exception is thrown.
                loSql.Append(string.Format(" AND {0} IS NOT NULL AND {1} ", lcfieldUserMas, Conditionuser));
                DataTable output = new dalLDClassLibrary(CurrUserObj).LD_DataTable(loSql.ToString(), true);
                string vcErrMessage = Ldcommon.gcErrormessage;
                if (ErrorHelper.HasError(vcErrMessage)) throw new System.Exception(vcErrMessage);
                if (output == null || output.Rows.Count == 0)
                {
                    string lcerrMsg = modErrorHandling.GetErrorMessage(1346339) + lcfieldUserMas + modErrorHandling.GetErrorMessage(1346418);
                    throw new System.Exception(lcerrMsg);
                }
                // "A" gives ADDED, "E" gives EDITED, any other value REMOVED; group "AB" added
                // logs "INVARMARGIN GROUPCODE -AB,VALUEADDED.". The history entry is written
                // before the change runs, so it is logged even if the change then fails.
                string Activity = "INVARMARGIN GROUPCODE -" + modOdionVarMarginparam.icgroupcode + ",VALUE" + ((cCalledFor == "A") ? "ADDED" : ((cCalledFor == "E") ? "EDITED" : "REMOVED")) + ".";
                new dalLDClassLibrary(CurrUserObj).OptionHistory("ADD_OPTION", Activity, 2118, "treconnosequence", "", "", 0, true, 1);

                // A delete is refused while the group still has a row in ODIN_VARMARGIN_MAST:
                // message 3781048 is set and thrown if it counts as an error, otherwise null is
                // returned.
                if (cCalledFor.Equals("D"))
                {
                    loSql.Clear();
                    loSql.Append(" SELECT '0' as rowindex, 'Y' as CHKODIN, ");
                    loSql.Append("  MAST.ICGROUPCODE as ICGROUPCODE ");
                    loSql.Append("  ,MAST.Masteruniquenum as LNMASTERUNIQUENUM ");
                    loSql.Append(" FROM ODIN_VARMARGIN_MAST MAST WHERE MAST.FIRMNUMBER = '" + Ldcommon.gcFirmnumber + "' ");
                    // PadRight(2) turns a one-character code such as "A" into "A "; longer codes
                    // are unchanged. The same padding is used in every statement here.
                    loSql.Append(" AND MAST.icgroupcode = '" + SqlText(modOdionVarMarginparam.icgroupcode.PadRight(2, ' ')) + "' ");
                    loSql.Append("  ");
                    Ldcommon.moDataadapter = new OracleDataAdapter(loSql.ToString(), Ldcommon.gcConn);
                    var lnCount = Ldcommon.moDataadapter.Fill(loDt);
                    if (loDt.Rows.Count > 0)
                    {
                        Ldcommon.gcErrormessage = gcErrormessage = modErrorHandling.GetErrorMessage(3781048);
                        lcErrormsg = gcErrormessage;
                        if (ErrorHelper.HasError(gcErrormessage)) throw new System.Exception(gcErrormessage);
                        return null;
                    }
                    gcQuery = " DELETE FROM ODIN_VARMARGIN ";
                    gcQuery += "  WHERE FIRMNUMBER = '" + Ldcommon.gcFirmnumber + "' ";
                    gcQuery += " AND ICGROUPCODE = '" + SqlText(modOdionVarMarginparam.icgroupcode.PadRight(2, ' ')) + "' ";
                    Ldcommon.moDataadapter = new OracleDataAdapter(gcQuery, Ldcommon.gcConn);
                    loDt = new DataTable();
                    if (Ldcommon.gcConn.State != ConnectionState.Open) Ldcommon.gcConn.Open();
                    // The DELETE runs through the adapter's SelectCommand with ExecuteNonQuery,
                    // whose result is the number of rows removed; the connection is opened first
                    // if needed.
                    var lnCount1 = Ldcommon.moDataadapter.SelectCommand.ExecuteNonQuery();
                    // No row removed means the group had no margin value; message 3781312 is set
                    // after closing the connection.
                    if (lnCount1 == 0)
                    {
                        if (Ldcommon.gcConn.State == ConnectionState.Open)
                        {
                            Ldcommon.gcConn.Close();
                        }
                        Ldcommon.gcErrormessage = gcErrormessage = modErrorHandling.GetErrorMessage(3781312);
                        lcErrormsg = gcErrormessage;
                        if (ErrorHelper.HasError(gcErrormessage)) throw new System.Exception(gcErrormessage);
                    }
                    else
                    {
                        Ldcommon.gcErrormessage = "INVARMARGIN is successfully deleted for the GROUPCODE -" + modOdionVarMarginparam.icgroupcode + ".";
                        lcErrormsg = "INVARMARGIN is successfully deleted for the GROUPCODE -" + modOdionVarMarginparam.icgroupcode + ".";
                    }
                }
                else
                {
                    if (cCalledFor.Equals("A"))
                    {
                        gcQuery = " INSERT INTO ODIN_VARMARGIN (FIRMNUMBER, ICGROUPCODE, INVARMARGIN) ";
                        // The margin is written unquoted as its ToString text, so it is stored as
                        // a numeric literal.
                        gcQuery += " VALUES ('" + Ldcommon.gcFirmnumber + "','" + SqlText(modOdionVarMarginparam.icgroupcode.PadRight(2, ' ')) + "'," + modOdionVarMarginparam.invarmargin.ToString() + ")  ";
                    }
                    else if (cCalledFor.Equals("E"))
                    {
                        gcQuery = " update ODIN_VARMARGIN ";
                        gcQuery += " set  INVARMARGIN= " + modOdionVarMarginparam.invarmargin.ToString();
                        gcQuery += "  WHERE FIRMNUMBER = '" + Ldcommon.gcFirmnumber + "' ";
                        gcQuery += " AND ICGROUPCODE = '" + SqlText(modOdionVarMarginparam.icgroupcode.PadRight(2, ' ')) + "' ";
                    }

                    // Insert or update runs through Ld_Datatable; failure is detected only through
                    // the message it leaves, which is then thrown.
                    loDt = Ldcommon.Ld_Datatable(gcQuery);
                    gcErrormessage = Ldcommon.gcErrormessage;
                    if (ErrorHelper.HasError(Ldcommon.gcErrormessage, out gcErrormessage)) throw new System.Exception(gcErrormessage);
                    Ldcommon.gcErrormessage = modErrorHandling.GetErrorMessage(3781715) + modOdionVarMarginparam.icgroupcode + modErrorHandling.GetErrorMessage(10546) + cCalledFor + modErrorHandling.GetErrorMessage(3781740);
                    // Returned text is message 3781767 followed by the action letter, while
                    // Ldcommon keeps a longer message naming the group code.
                    lcErrormsg = modErrorHandling.GetErrorMessage(3781767) + cCalledFor + ".";
                }
                return lcErrormsg;
            }
            finally
            {
                // Runs after every return and every exception, so the caller always gets a closed
                // connection.
                Ldcommon.gcConn.Close();
            }
        }
        /// <summary>
        /// Doubles single quotes so a value stays inside its SQL literal, e.g. O'Neil becomes
        /// O''Neil; null stays null.
        /// </summary>
        private static string SqlText(string tcValue)
        {
            return tcValue == null ? null : tcValue.Replace("'", "''");
        }
    }
}
