/*
 * Saves a new letter layout row in the Oracle table LD_LETTER_LAYOUT and refuses a name that is
 * already taken. SaveFooterDetail first looks for a layout with the same name and report code. If
 * none exists, it clears the default flag when asked to, then inserts the name, binary stream,
 * default flag and report code, stamped with SYSDATE. It returns a message describing the outcome
 * and releases the connection object afterwards.
 */
using System;
using System.Data;
using System.Globalization;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;
using Microsoft.SqlServer.Server;
using Chilkat;
using System.Web;

namespace DAL
{
    public partial class dalLDClassLibrary
    {
        public string SaveFooterDetail(Model.LetterLayout mList)
        {
            try
            {
                dynamic layname = mList.LayoutName;
                string result = string.Empty;
                string str = String.Empty;
                str = "SELECT LAYOUT_ID FROM LD_LETTER_LAYOUT ";
                // Single quotes in the name are doubled so the name stays inside the SQL literal.
                // The report code is formatted with the invariant culture, so 12.5 is written with
                // a dot, never a comma.
                str += "WHERE LAYOUT_NAME='" + Convert.ToString((object)layname).Replace("'", "''") + "' AND NREPORTCODE=" + Convert.ToDouble((object)mList.NReportCode, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                DataTable dtst = (new dalLDClassLibrary(objmoduser)).LD_DataTable(str, true);
                // A null table goes to the "already exist" branch, just as one or more matching
                // rows do.
                if (dtst != null && dtst.Rows.Count == 0)
                {
                    OracleCommand cmd = null;

                    str = "";
                    Byte[] layoutstrm = mList.LayoutStream;
                    dynamic lcdefult = mList.LCDefault;
                    dynamic rcode = mList.NReportCode;
                    // When the new layout is to be the default, every existing layout for the same
                    // report code is first reset to LC_DEFAULT=0. The inserted row then carries
                    // the default for that code.
                    if (lcdefult == "1")
                    {
                        str = "Update LD_LETTER_LAYOUT set LC_DEFAULT=0 where NREPORTCODE=:rcode";
                        cmd = new OracleCommand(str, objldClassLibrary.gcConn);
                        OracleParameter codeParam = new OracleParameter();
                        codeParam.OracleDbType = OracleDbType.Double;
                        codeParam.ParameterName = "rcode";
                        codeParam.Value = rcode;
                        cmd.Parameters.Add(codeParam);
                        int ex = cmd.ExecuteNonQuery();
                    }

                    str = "Insert into LD_LETTER_LAYOUT(Layout_Name,Layout_Stream,Lc_Default,NReportCode,Systemdate) ";
                    str += "values(:P1,:pl,:lcdefult,:rcode,SYSDATE)";

                    OracleParameter objParam = null;
                    cmd = new OracleCommand(str, objldClassLibrary.gcConn);

                    objParam = new OracleParameter();
                    objParam.OracleDbType = OracleDbType.Varchar2;
                    objParam.ParameterName = "P1";
                    objParam.Value = layname;
                    cmd.Parameters.Add(objParam);

                    objParam = new OracleParameter();
                    objParam.OracleDbType = OracleDbType.Blob;
                    objParam.ParameterName = "pl";
                    objParam.Value = layoutstrm;
                    var oracleParameter = cmd.Parameters.Add(objParam);

                    objParam = new OracleParameter();
                    objParam.OracleDbType = OracleDbType.Char;
                    objParam.ParameterName = "lcdefult";
                    objParam.Value = lcdefult;
                    var oracleParameter1 = cmd.Parameters.Add(objParam);

                    objParam = new OracleParameter();
                    objParam.OracleDbType = OracleDbType.Double;
                    objParam.ParameterName = "rcode";
                    objParam.Value = rcode;
                    var oracleParameter2 = cmd.Parameters.Add(objParam);

                    // The insert affects one row when it succeeds, so zero affected rows is
                    // reported as a system error.
                    int i = cmd.ExecuteNonQuery();

                    if (i > 0)
                    {
                        result = "Layout created successfully!";
                    }
                    else
                    {
                        result = "System error, contact administrator!";
                    }
                }
                else
                {
                    result = "Layout name Already exist!";
                }
                return result;
            }
            finally
            {
                // There is no catch, so this cleanup runs after any returned message and also
                // before an exception propagates to the caller.
                DBConnection.Kill(objldClassLibrary);
            }
        }
    }
}
