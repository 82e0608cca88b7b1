/*
 * Client data access is handled here, in four areas. A file from the download folder is read and
 * its bytes stored in XRSIGNATURES, as an insert or an update chosen by a one-letter action. A
 * bank IFSC code is looked up for the current firm. Thirty user-defined flags and a note are saved
 * through a stored procedure after an option-history entry is recorded. Small helpers convert
 * between bool, "Y"/"N" text and integer codes. Shared state comes from _oLD (connection, adapter,
 * firm number, error text), CurrUserObj and _objDb. Image failures are logged and swallowed, while
 * the flag save returns the exception message instead of throwing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Oracle.ManagedDataAccess.Client;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Linq.Expressions;
using C = Model;
using System.IO;
using System.Xml.Schema;

namespace DAL
{
    public partial class dalClientInformation : DalDispose
    {
        /// <summary>
        /// Returns the first character only when the input is non-blank and longer than one
        /// character; otherwise the input comes back unchanged, so "AB" gives "A", while "A", null
        /// and "   " are returned as they are.
        /// </summary>
        private string FirstLetter(string nHEADER_NAME)
        {
            if (!string.IsNullOrWhiteSpace(nHEADER_NAME) && nHEADER_NAME.Length > 1)
                return nHEADER_NAME.Substring(0, 1);
            return nHEADER_NAME;

        }
        /// <summary>
        /// The file is read first and then either inserted ("C") or used to replace SIGNDOCUMENT on
        /// an existing row ("E"); any other action reads the file and does nothing more. The firm
        /// number is bound to EXCH_INTERNALCD and lcInternalCode to SIGNATURE.
        /// </summary>
        public void InsertImage(string lcFileName, string lcInternalCode, string lcFirmNumber, string lcFinancialYear, string UserAction, OracleConnection Connection)
        {
            try
            {
                string sqlInsert = string.Empty;
                OracleCommand objOracleCommand = new OracleCommand();
                OracleParameter objOracleParameter = null;
                byte[] bytData = null;
                // Download path and file name are joined by plain concatenation with no separator
                // added, so the path returned must already end with one.
                string systemlocation = bllBase.getDownloadPath() + lcFileName;
                // The file is read before the action is checked, so a missing or unreadable file
                // fails every action and ends in the catch block below.
                bytData = System.IO.File.ReadAllBytes(systemlocation);
                if (UserAction == "C")
                {
                    sqlInsert = "";
                    sqlInsert += "INSERT INTO XRSIGNATURES(EXCH_INTERNALCD,SIGNATURE,SIGNDOCUMENT,FINANCIAL_YEAR)VALUES";
                    sqlInsert += "(:EXCH_INTERNALCD,:SIGNATURE,:SIGNDOCUMENT,:FINANCIAL_YEAR)";

                    // OracleCommand binds by position unless BindByName is set, so the parameters
                    // below are added in the same order as the placeholders in the INSERT;
                    // reordering them would put values in the wrong columns.
                    objOracleCommand = new OracleCommand(sqlInsert, Connection);
                    objOracleParameter = new OracleParameter();
                    objOracleParameter.OracleDbType = OracleDbType.Char;
                    objOracleParameter.ParameterName = "EXCH_INTERNALCD";
                    objOracleParameter.Value = lcFirmNumber;
                    objOracleCommand.Parameters.Add(objOracleParameter);


                    objOracleParameter = new OracleParameter();
                    objOracleParameter.OracleDbType = OracleDbType.Varchar2;
                    objOracleParameter.ParameterName = "SIGNATURE";
                    objOracleParameter.Value = lcInternalCode;
                    objOracleCommand.Parameters.Add(objOracleParameter);

                    objOracleParameter = new OracleParameter();
                    // LongRaw carries the whole file content as raw bytes.
                    objOracleParameter.OracleDbType = OracleDbType.LongRaw;
                    objOracleParameter.ParameterName = "SIGNDOCUMENT";
                    objOracleParameter.Value = bytData;
                    objOracleCommand.Parameters.Add(objOracleParameter);



                    objOracleParameter = new OracleParameter();
                    // The financial year arrives as a string but is typed Int16, so it has to hold
                    // a number that fits in a 16-bit integer when the command runs.
                    objOracleParameter.OracleDbType = OracleDbType.Int16;
                    objOracleParameter.ParameterName = "FINANCIAL_YEAR";
                    objOracleParameter.Value = lcFinancialYear;
                    objOracleCommand.Parameters.Add(objOracleParameter);

                    int i = objOracleCommand.ExecuteNonQuery();
                }
                else if (UserAction == "E")
                {
                    sqlInsert = "";
                    sqlInsert += "Update XRSIGNATURES Set SIGNDOCUMENT = :SIGNDOCUMENT";
                    // The update matches on firm and internal code only; if no row matches, zero
                    // rows change and nothing signals it, because the affected-row count is
                    // discarded.
                    sqlInsert = sqlInsert + " Where EXCH_INTERNALCD=:EXCH_INTERNALCD and SIGNATURE=:SIGNATURE ";

                    objOracleCommand = new OracleCommand(sqlInsert, Connection);

                    // Added in placeholder order (SIGNDOCUMENT, EXCH_INTERNALCD, SIGNATURE) for
                    // the same positional-binding reason as the insert.
                    objOracleParameter = new OracleParameter();
                    objOracleParameter.OracleDbType = OracleDbType.LongRaw;
                    objOracleParameter.ParameterName = "SIGNDOCUMENT";
                    objOracleParameter.Value = bytData;
                    objOracleCommand.Parameters.Add(objOracleParameter);

                    objOracleParameter = new OracleParameter();
                    objOracleParameter.OracleDbType = OracleDbType.Varchar2;
                    objOracleParameter.ParameterName = "EXCH_INTERNALCD";
                    objOracleParameter.Value = lcFirmNumber;
                    objOracleCommand.Parameters.Add(objOracleParameter);

                    objOracleParameter = new OracleParameter();
                    objOracleParameter.OracleDbType = OracleDbType.Varchar2;
                    objOracleParameter.ParameterName = "SIGNATURE";
                    objOracleParameter.Value = lcInternalCode;
                    objOracleCommand.Parameters.Add(objOracleParameter);
                    objOracleCommand.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                // lineNumber stays 0 unless the stack trace matches the pattern at a position
                // after its start; only then is the text following the marker, offset by six
                // characters, converted to an integer.
                int lineNumber = 0;
                if (Regex.IsMatch(ex.StackTrace, "LINE_PATTERN"))
                {
                    if (Regex.Match(ex.StackTrace, "LINE_PATTERN").Index > 0)
                    {
                        lineNumber = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf("LINE_MARKER", 0) + 6));
                    }
                }
                // The error is only recorded on _oLD and never rethrown, so callers see a failure
                // only through gcErrormessage.
                _oLD.gcErrormessage = "ERROR_TEXT" + ex.Message + Environment.NewLine + "METHOD_TEXT" + MethodBase.GetCurrentMethod().Name + "LINE_TEXT" + lineNumber.ToString();
                // The caller's connection is closed here, so after a failure it must be reopened
                // before any further use.
                Connection.Close();
                _oLD.WriteToErrorLog(_oLD.gcErrormessage, "", "InsertImage", _oLD.gcFirmnumber, _oLD.gcUserid, "");
            }
        }

        /// <summary>
        /// Returns the stored IFSC code when bankac has a row with that code for the current firm
        /// number, otherwise an empty string. The lookup filters only on code and firm.
        /// </summary>
        public string CheckIFSCCode(string IfscCode, string cBankName)
        {
            string stroracle;
            string lcIfsccode = string.Empty;
            DataTable dest = new DataTable();
            stroracle = "Select ifsc_code From bankac Where ";
            stroracle = stroracle + " ifsc_code = :IFSC_CODE and exch_internalcd = :EXCH_INTERNALCD";
            // A new adapter replaces _oLD.moDataadapter, so any adapter previously kept in that
            // shared field is overwritten. Fill opens and closes _oLD.gcConn itself when it is
            // closed.
            _oLD.moDataadapter = new OracleDataAdapter(stroracle, _oLD.gcConn);
            _oLD.moDataadapter.SelectCommand.Parameters.Add(new OracleParameter("IFSC_CODE", IfscCode));
            _oLD.moDataadapter.SelectCommand.Parameters.Add(new OracleParameter("EXCH_INTERNALCD", _oLD.gcFirmnumber));
            _oLD.moDataadapter.Fill(dest);

            // Only the first row's first column is read; further matching rows are ignored.
            if ((dest != null) && (dest.Rows.Count > 0))
                lcIfsccode = dest.Rows[0][0].ToString();
            return lcIfsccode;
        }

        /// <summary>
        /// Because | binds tighter than &amp;&amp;, this reads as "column exists AND (value is "Y"
        /// OR "y")", so the column check guards both comparisons. The column is looked up in
        /// xmldata, but the value is read from dr.
        /// </summary>
        private bool IsValidfield(string FieldName, DataTable xmldata, DataRow dr)
        {
            if (xmldata.Columns.Contains(FieldName) && bllBase.String(dr[FieldName]) == "Y" | bllBase.String(dr[FieldName]) == "y")
                return true;
            return false;
        }

        /// <summary>
        /// Maps a flag to its text form: true gives "Y", false gives "N".
        /// </summary>
        private string ReturnValue(bool lValidvaluse)
        {
            if (lValidvaluse == true)
                return "Y";
            return "N";
        }

        /// <summary>
        /// Case-sensitive: only "Y" gives 1, so "y", null and any other text give 0, unlike
        /// IsValidfield, which accepts both cases.
        /// </summary>
        private int ReturnValueInt(string lValidvaluse)
        {
            if (lValidvaluse == "Y")
                return 1;
            return 0;
        }

        /// <summary>
        /// Maps "Y" to 1, "N" to 2 and "R" to 3; any other value, lowercase letters or null
        /// included, gives 0.
        /// </summary>
        private int ReturnValueIntString(string lValidvaluse)
        {
            if (lValidvaluse == "Y")
                return 1;
            else if (lValidvaluse == "N")
                return 2;
            else if (lValidvaluse == "R")
                return 3;
            return 0;
        }

        /// <summary>
        /// Bool overload of the same 1/0 mapping as the string version above.
        /// </summary>
        private int ReturnValueInt(bool lValidvaluse)
        {
            if (lValidvaluse == true)
                return 1;
            return 0;
        }
        /// <summary>
        /// Returns "done" on success or the exception's message on any failure; nothing is thrown
        /// to the caller.
        /// </summary>
        public string updateCluserdefined(string tcClientcode, C.UserdefinedDetailsSC mUserdefined)
        {
            string returnValue = null;
            DbCommand dbcmd = null;
            try
            {
                string lsDetails = "Client Code : " + tcClientcode;
                string psScrCode = "SCREEN_CODE";
                // Passed to OptionHistory as is, together with the screen code and the client-code
                // detail text.
                int auddet = 2696;
                dalLDClassLibrary dalld = new dalLDClassLibrary(CurrUserObj);
                // The history entry is written before the procedure runs, so it exists even when
                // the save below fails. If this call throws, the procedure is never executed.
                dalld.OptionHistory(psScrCode, lsDetails, auddet, "", "", "", 0, true, 1);
                dbcmd = _objDb.GetStoredProcCommand("INSUPR_CLUSERDEFINED");
                _objDb.AddInParameter(dbcmd, "EXCH_INTERNALCD", DbType.String, CurrUserObj.FirmNumber);
                // Only the first four characters of the financial year are sent. A value shorter
                // than four characters makes Substring throw, and that message is what gets
                // returned.
                _objDb.AddInParameter(dbcmd, "FINANCIALYEAR", DbType.String, CurrUserObj.FinancialYear.Substring(0, 4));
                _objDb.AddInParameter(dbcmd, "CLTCODE", DbType.String, tcClientcode);
                // Each flag that is null or empty is sent as "N"; whitespace-only or other values
                // pass through unchanged.
                _objDb.AddInParameter(dbcmd, "USERDEFINE1", DbType.String, !string.IsNullOrEmpty(mUserdefined.Userdefine1) ? mUserdefined.Userdefine1 : "N");
                _objDb.AddInParameter(dbcmd, "USERDEFINE2", DbType.String, !string.IsNullOrEmpty(mUserdefined.Userdefine2) ? mUserdefined.Userdefine2 : "N");
                _objDb.AddInParameter(dbcmd, "USERDEFINE3", DbType.String, !string.IsNullOrEmpty(mUserdefined.Userdefine3) ? mUserdefined.Userdefine3 : "N");
                _objDb.AddInParameter(dbcmd, "USERDEFINE4", DbType.String, !string.IsNullOrEmpty(mUserdefined.Userdefine4) ? mUserdefined.Userdefine4 : "N");
                _objDb.AddInParameter(dbcmd, "USERDEFINE5", DbType.String, !string.IsNullOrEmpty(mUserdefined.Userdefine5) ? mUserdefined.Userdefine5 : "N");
                _objDb.AddInParameter(dbcmd, "USERDEFINE6", DbType.String, !string.IsNullOrEmpty(mUserdefined.Userdefine6) ? mUserdefined.Userdefine6 : "N");
                _objDb.AddInParameter(dbcmd, "USERDEFINE7", DbType.String, !string.IsNullOrEmpty(mUserdefined.Userdefine7) ? mUserdefined.Userdefine7 : "N");
                _objDb.AddInParameter(dbcmd, "USERDEFINE8", DbType.String, !string.IsNullOrEmpty(mUserdefined.Userdefine8) ? mUserdefined.Userdefine8 : "N");
                _objDb.AddInParameter(dbcmd, "USERDEFINE9", DbType.String, !string.IsNullOrEmpty(mUserdefined.Userdefine9) ? mUserdefined.Userdefine9 : "N");
                _objDb.AddInParameter(dbcmd, "USERDEFINE10", DbType.String, !string.IsNullOrEmpty(mUserdefined.Userdefine10) ? mUserdefined.Userdefine10 : "N");
                _objDb.AddInParameter(dbcmd, "USERDEFINE11", DbType.String, !string.IsNullOrEmpty(mUserdefined.Userdefine11) ? mUserdefined.Userdefine11 : "N");
                _objDb.AddInParameter(dbcmd, "USERDEFINE12", DbType.String, !string.IsNullOrEmpty(mUserdefined.Userdefine12) ? mUserdefined.Userdefine12 : "N");
                _objDb.AddInParameter(dbcmd, "USERDEFINE13", DbType.String, !string.IsNullOrEmpty(mUserdefined.Userdefine13) ? mUserdefined.Userdefine13 : "N");
                _objDb.AddInParameter(dbcmd, "USERDEFINE14", DbType.String, !string.IsNullOrEmpty(mUserdefined.Userdefine14) ? mUserdefined.Userdefine14 : "N");
                _objDb.AddInParameter(dbcmd, "USERDEFINE15", DbType.String, !string.IsNullOrEmpty(mUserdefined.Userdefine15) ? mUserdefined.Userdefine15 : "N");
                _objDb.AddInParameter(dbcmd, "USERDEFINE16", DbType.String, !string.IsNullOrEmpty(mUserdefined.Userdefine16) ? mUserdefined.Userdefine16 : "N");
                _objDb.AddInParameter(dbcmd, "USERDEFINE17", DbType.String, !string.IsNullOrEmpty(mUserdefined.Userdefine17) ? mUserdefined.Userdefine17 : "N");
                _objDb.AddInParameter(dbcmd, "USERDEFINE18", DbType.String, !string.IsNullOrEmpty(mUserdefined.Userdefine18) ? mUserdefined.Userdefine18 : "N");
                _objDb.AddInParameter(dbcmd, "USERDEFINE19", DbType.String, !string.IsNullOrEmpty(mUserdefined.Userdefine19) ? mUserdefined.Userdefine19 : "N");
                _objDb.AddInParameter(dbcmd, "USERDEFINE20", DbType.String, !string.IsNullOrEmpty(mUserdefined.Userdefine20) ? mUserdefined.Userdefine20 : "N");
                _objDb.AddInParameter(dbcmd, "USERDEFINE21", DbType.String, !string.IsNullOrEmpty(mUserdefined.Userdefine21) ? mUserdefined.Userdefine21 : "N");
                _objDb.AddInParameter(dbcmd, "USERDEFINE22", DbType.String, !string.IsNullOrEmpty(mUserdefined.Userdefine22) ? mUserdefined.Userdefine22 : "N");
                _objDb.AddInParameter(dbcmd, "USERDEFINE23", DbType.String, !string.IsNullOrEmpty(mUserdefined.Userdefine23) ? mUserdefined.Userdefine23 : "N");
                _objDb.AddInParameter(dbcmd, "USERDEFINE24", DbType.String, !string.IsNullOrEmpty(mUserdefined.Userdefine24) ? mUserdefined.Userdefine24 : "N");
                _objDb.AddInParameter(dbcmd, "USERDEFINE25", DbType.String, !string.IsNullOrEmpty(mUserdefined.Userdefine25) ? mUserdefined.Userdefine25 : "N");
                _objDb.AddInParameter(dbcmd, "USERDEFINE26", DbType.String, !string.IsNullOrEmpty(mUserdefined.Userdefine26) ? mUserdefined.Userdefine26 : "N");
                _objDb.AddInParameter(dbcmd, "USERDEFINE27", DbType.String, !string.IsNullOrEmpty(mUserdefined.Userdefine27) ? mUserdefined.Userdefine27 : "N");
                _objDb.AddInParameter(dbcmd, "USERDEFINE28", DbType.String, !string.IsNullOrEmpty(mUserdefined.Userdefine28) ? mUserdefined.Userdefine28 : "N");
                _objDb.AddInParameter(dbcmd, "USERDEFINE29", DbType.String, !string.IsNullOrEmpty(mUserdefined.Userdefine29) ? mUserdefined.Userdefine29 : "N");
                _objDb.AddInParameter(dbcmd, "USERDEFINE30", DbType.String, !string.IsNullOrEmpty(mUserdefined.Userdefine30) ? mUserdefined.Userdefine30 : "N");
                // The note has no default and is passed exactly as given, null included.
                _objDb.AddInParameter(dbcmd, "CLNOTE", DbType.String, mUserdefined.clnote);

                _objDb.ExecuteNonQuery(dbcmd);
                returnValue = "done";
            }
            catch (Exception ex)
            {
                returnValue = ex.Message;
            }
            finally
            {
                // The command is disposed whether the call succeeded or failed; it stays null only
                // if the failure came before the command was created.
                if (dbcmd != null)
                    dbcmd.Dispose();
            }
            return returnValue;
        }
    }
}
