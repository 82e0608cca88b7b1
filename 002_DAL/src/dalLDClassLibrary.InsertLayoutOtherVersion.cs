/*
 * Saves a user's report layout in tblLayoutData, either by updating an existing row or by
 * inserting a new one, and returns a status message. InsertLayout can turn an "Up" status into
 * "Edit" or "Ins" by looking for a row with the same user, software type, report code and layout
 * name. When the layout is marked as default, it first clears the default flag on that user's
 * other layouts for the same report and software type, and then writes the layout bytes. EscapeSql
 * doubles single quotes in values that are pasted into SQL text. Errors are caught and returned as
 * message text instead of being thrown.
 */
using System;
using System.Linq;
using Oracle.ManagedDataAccess.Client;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using System.IO;
using customized;
using AldeRia;
using FTApiCall;
using System.ServiceModel;
using Microsoft.VisualBasic;
using LDRakshakDll.BSE;
using LdCDSLSLDll;
using System.Security.Cryptography;

namespace DAL
{
    public partial class dalLDClassLibrary
    {
        #region "Layout"
        /// <summary>
        /// The caller must set Status to "Up", "Edit" or "Ins". Any other value runs no write,
        /// leaves rowsAffected at 0 and returns "Failed to Insert Layout". The resolved status is
        /// written back onto the passed layout object.
        /// </summary>
        public string InsertLayout(Model.LayoutSC layout)
        {
            string msg = string.Empty;
            int rowsAffected = 0;
            DbCommand dbCmd = null;

            try
            {
                MemoryStream ms = new MemoryStream();
                string sqlStr = null;
                OracleCommand oCmd = null;
                string strtemp = string.Empty;

                // These are dynamic, so the "Y" comparisons and the parameter values are bound at
                // run time from whatever types the model fields hold.
                dynamic oUsrName = layout.gcUserName;
                dynamic oNreportCode = layout.NReportCode;
                dynamic oLayoutName = layout.LayoutName;
                dynamic oDefaultLayout = layout.LCDefault;
                byte[] bStreamLayout = layout.LayoutStream;

                string tSoftType = "";
                // A null, empty or whitespace software type falls back to "STOCK", so each of
                // those cases is stored and matched as "STOCK".
                if (!string.IsNullOrWhiteSpace(layout.cSoftwaretype))
                {
                    tSoftType = layout.cSoftwaretype;
                }
                else tSoftType = "STOCK";
                string oSoftType = tSoftType;
                OracleParameter dlParam = null;

                // A lookup decides between update and insert. Any matching row makes this an edit,
                // and no row makes it an insert.
                if (layout.Status == "Up")
                {
                    string cQry = "select * from tblLayoutData where cUsername='" + EscapeSql(layout.gcUserName) + "' and cSoftwaretype='" + EscapeSql(oSoftType) + "' and NReportCode ='" + EscapeSql(layout.NReportCode) + "' and LayoutName ='" + EscapeSql(layout.LayoutName) + "'";
                    dbCmd = currentDatabase.GetSqlStringCommand(cQry);
                    DBHelper.AddCursor(ref dbCmd);
                    DataSet d = currentDatabase.ExecuteDataSet(dbCmd);
                    DataTable dt = d.Tables[0];
                    if (dt != null && dt.Rows.Count > 0)
                        layout.Status = "Edit";
                    else
                        layout.Status = "Ins";
                }

                if (layout.Status == "Edit")
                {
                    // The flag is cleared across every layout of this user, report and software
                    // type before the write. Example: with A='Y' and B='N', saving B as 'Y' first
                    // sets both to 'N', then sets B to 'Y', so only one default remains.
                    if (oDefaultLayout == "Y")
                    {
                        strtemp = "";
                        strtemp += "Update tblLayoutData Set LCDefault = 'N'" + " Where cUsername = '" + EscapeSql(oUsrName) + "' and NReportCode = '" + EscapeSql(oNreportCode) + "' and cSoftwaretype = '" + EscapeSql(oSoftType) + "'";
                        oCmd = new OracleCommand(strtemp, Program.gcConn);
                        oCmd.ExecuteNonQuery();
                    }

                    strtemp = "";
                    // BindByName is not set on this command, so the parameters below are added in
                    // the same order as these placeholders: the stream first, then the default
                    // flag.
                    strtemp += "Update TblLayoutData Set LayoutStream = :oLayoutStream, LCDefault = :oDefaultLayout";
                    strtemp += " Where cUsername = '" + EscapeSql(oUsrName) + "' and NReportCode = '" + EscapeSql(oNreportCode) + "' and LayoutName = '" + EscapeSql(oLayoutName) + "' and cSoftwaretype = '" + EscapeSql(oSoftType) + "'";
                    oCmd = new OracleCommand(strtemp, Program.gcConn);

                    dlParam = new OracleParameter();
                    dlParam.OracleDbType = OracleDbType.Blob;
                    dlParam.ParameterName = "oLayoutStream";
                    dlParam.Value = bStreamLayout;
                    oCmd.Parameters.Add(dlParam);

                    dlParam = new OracleParameter();
                    dlParam.OracleDbType = OracleDbType.Char;
                    dlParam.ParameterName = "oDefaultLayout";
                    dlParam.Value = oDefaultLayout;
                    oCmd.Parameters.Add(dlParam);

                    // If the matched row no longer exists, this returns 0, and the method reports
                    // the generic failure message.
                    rowsAffected = oCmd.ExecuteNonQuery();
                }
                else if (layout.Status == "Ins")
                {
                    if (oDefaultLayout == "Y")
                    {
                        strtemp = "";
                        strtemp += "Update tblLayoutData Set LCDefault = 'N'" + " Where cUsername = '" + EscapeSql(oUsrName) + "' and NReportCode = '" + EscapeSql(oNreportCode) + "' and cSoftwaretype = '" + EscapeSql(oSoftType) + "'";
                        oCmd = new OracleCommand(strtemp, Program.gcConn);
                        int iaffectedrows = oCmd.ExecuteNonQuery();
                    }

                    strtemp = "";
                    strtemp += "INSERT INTO TblLayoutData (cUsername,cSoftwaretype,NReportCode,LayoutName,LayoutStream,LCDefault,SERIES) ";
                    strtemp += "values (:oUsrName,:oSoftType,:oNreportCode,:oLayoutName,:oLayoutStream,:oDefaultLayout,:oSeriesType)";
                    oCmd = new OracleCommand(strtemp, Program.gcConn);
                    // Binding by name lets the parameters below be added in a different order from
                    // the placeholders in the VALUES list.
                    oCmd.BindByName = true;

                    dlParam = new OracleParameter();
                    dlParam.OracleDbType = OracleDbType.Char;
                    dlParam.ParameterName = "oUsrName";
                    dlParam.Value = oUsrName;
                    oCmd.Parameters.Add(dlParam);

                    dlParam = new OracleParameter();
                    // The report code is bound as a number here, while the lookup and update
                    // statements compare it as quoted text.
                    dlParam.OracleDbType = OracleDbType.Double;
                    dlParam.ParameterName = "oNreportCode";
                    dlParam.Value = oNreportCode;
                    oCmd.Parameters.Add(dlParam);

                    dlParam = new OracleParameter();
                    dlParam.OracleDbType = OracleDbType.Varchar2;
                    dlParam.ParameterName = "oLayoutName";
                    dlParam.Value = oLayoutName;
                    oCmd.Parameters.Add(dlParam);

                    dlParam = new OracleParameter();
                    dlParam.OracleDbType = OracleDbType.Blob;
                    dlParam.ParameterName = "oLayoutStream";
                    dlParam.Value = bStreamLayout;
                    oCmd.Parameters.Add(dlParam);

                    dlParam = new OracleParameter();
                    dlParam.OracleDbType = OracleDbType.Char;
                    dlParam.ParameterName = "oDefaultLayout";
                    dlParam.Value = oDefaultLayout;
                    oCmd.Parameters.Add(dlParam);

                    dlParam = new OracleParameter();
                    dlParam.OracleDbType = OracleDbType.Char;
                    dlParam.ParameterName = "oSoftType";
                    dlParam.Value = oSoftType;
                    oCmd.Parameters.Add(dlParam);

                    dlParam = new OracleParameter();
                    dlParam.OracleDbType = OracleDbType.Varchar2;
                    dlParam.ParameterName = "oSeriesType";
                    // SERIES is always stored as null on insert.
                    dlParam.Value = DBNull.Value;
                    oCmd.Parameters.Add(dlParam);

                    rowsAffected = oCmd.ExecuteNonQuery();
                }

                // Both paths share one failure message, so a failed update also reads "Failed to
                // Insert Layout".
                if (rowsAffected > 0)
                {
                    if (layout.Status == "Ins")
                    {
                        msg = "Layout Inserted Successfully";
                    }
                    else if (layout.Status == "Edit")
                    {
                        msg = "Layout Updated Successfully";
                    }
                }
                else
                {
                    msg = "Failed to Insert Layout";
                }
            }
            catch (Exception ex)
            {
                // Callers get the exception text as the return value, so they must inspect the
                // message to tell a failure from success.
                msg = "Inside Catch.." + Environment.NewLine + ex.Message;
            }

            return msg;

        }

        /// <summary>
        /// Turns a value into text that can sit inside single-quoted SQL literals. Convert.ToString
        /// makes a null value an empty string, and each quote is doubled, so O'Neil becomes
        /// O''Neil.
        /// </summary>
        private static string EscapeSql(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }
        #endregion
    }
}
