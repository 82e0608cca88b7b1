/*
 * Saves surveillance client template rows and client interest master data through the shared
 * objDBConn. Each public wrapper calls a save routine, reads the error text that routine leaves in
 * objDBConn.gcErrormessage, raises it as an exception, and passes the connection to
 * DBConnection.Kill in a finally block. SaveClientSpecTempMast turns parallel input arrays into
 * per-column lists and binds them as Oracle array parameters, so each statement runs once per row
 * inside one transaction. UserAction picks the work: Modify inserts, Export deletes matching keys
 * when any exist and then inserts, and Delete removes matching keys.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using Ldcommon;
using Model;
using Oracle.ManagedDataAccess.Client;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Data.Common;

namespace DAL
{
    public partial class dalNormalBrokerage : DalDispose
    {

        #region User Preferences for Surveillance

        /// <summary>
        /// Public entry point for saving template rows. It hands the class's objDBConn to
        /// SaveClientSpecTempMast and turns any recorded error into an exception, so callers see
        /// failure as a throw rather than as an empty string.
        /// </summary>
        public string GetClientSpecTempMast(string[] lcTemplatecode, string[] lcScripcode, string[] lcGroupcode, double[] lnAddvalfact, double[] lnValfact, int[] lnMaxpos, double[] lnAbsvalue, int[] lnADVtimes, double[] lnCompanyvalfact, int[] lnCompanymaxlimit, int[] lnMTFmaxposlimit, string UserAction)
        {
            var rstring = string.Empty;
            var lcErrormessage = string.Empty;
            try
            {
                // SaveClientSpecTempMast catches its own exceptions and returns an empty string.
                // The error text is left in objDBConn.gcErrormessage, so it has to be read right
                // after this call.
                rstring = SaveClientSpecTempMast(objDBConn, lcTemplatecode, lcScripcode, lcGroupcode, lnAddvalfact, lnValfact, lnMaxpos, lnAbsvalue, lnADVtimes, lnCompanyvalfact, lnCompanymaxlimit, lnMTFmaxposlimit, UserAction);
                lcErrormessage = objDBConn.gcErrormessage;
                // When HasError reports an error, the message it outputs replaces lcErrormessage
                // and is raised.
                if (ErrorHelper.HasError(lcErrormessage, out lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }
            }
            finally
            {
                // Runs on both the success path and the throw path.
                DBConnection.Kill(objDBConn);
            }
            return rstring;
        }

        /// <summary>
        /// Saves a batch of template rows. Every array is read by the same index, and the row count
        /// comes from lcTemplatecode. A shorter array throws IndexOutOfRange, which lands in the
        /// catch block. No exception leaves this method: errors are logged, the transaction is
        /// rolled back, the connection is closed and the message is left in gcErrormessage. On
        /// success it returns fixed text that includes UserAction, e.g. "No. of Scrips Delete
        /// Successfully for the selected Templatecode."
        /// </summary>
        public string SaveClientSpecTempMast(Ldcommon.ldclasslibrary objDBConn, string[] lcTemplatecode, string[] lcScripcode, string[] lcGroupcode, double[] lnAddvalfact, double[] lnValfact, int[] lnMaxpos, double[] lnAbsvalue, int[] lnADVtimes, double[] lnCompanyvalfact, int[] lnCompanymaxlimit, int[] lnMTFmaxposlimit, string UserAction)
        {
            var rstring = string.Empty;
            var lcSql = string.Empty;
            var loCommand = objDBConn.gcConn.CreateCommand();
            OracleTransaction loOraTran = null;
            try
            {
                // A closed connection only records a message here, and execution carries on into
                // the rest of the try block.
                if (objDBConn.gcConn.State != ConnectionState.Open)
                {
                    objDBConn.gcErrormessage = "Connection not Open"; ;
                }
                // A 32-bit process on a 64-bit OS sets the message and closes an open connection.
                // The method still proceeds past this block.
                if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
                {
                    objDBConn.gcErrormessage = "SimulateScreen_ProcessDATA ClientMarkin(ProcessBlockMargin99,export)(X64): ProcessID not 64b";

                    if (objDBConn.gcConn.State == ConnectionState.Open)
                    {
                        objDBConn.gcConn.Close();
                    }
                }

                // One list per column, each getting one entry per input row so the arrays line up
                // by index when array-bound. The firm number is the same for every row and comes
                // from CurrUserObj.
                List<string> row_Firmnumber = new List<string>();
                List<string> row_template = new List<string>();
                List<string> row_Scripcode = new List<string>();
                List<string> row_groupcode = new List<string>();
                List<double> row_addvalfact = new List<double>();
                List<double> row_valfact = new List<double>();
                List<int> row_maxpos = new List<int>();
                List<double> row_Abssvalue = new List<double>();
                List<int> row_advtimes = new List<int>();
                List<double> row_companyvalfact = new List<double>();
                List<int> row_companymaxlimit = new List<int>();
                List<int> row_mtfpos = new List<int>();

                loCommand.CommandType = CommandType.Text;
                // The transaction starts before any statement runs. loCommand.Transaction is
                // assigned just before each delete or insert.
                loOraTran = objDBConn.gcConn.BeginTransaction();

                // Three template codes give three entries in every list and ArrayBindCount 3. An
                // empty lcTemplatecode gives ArrayBindCount 0.
                for (int i = 0; i <= Enumerable.Count(lcTemplatecode) - 1; i++)
                {
                    row_Firmnumber.Add((CurrUserObj.FirmNumber));
                    row_template.Add((lcTemplatecode[i]).ToString());
                    row_Scripcode.Add((lcScripcode[i]).ToString());
                    row_groupcode.Add((lcGroupcode[i]).ToString());

                    row_addvalfact.Add(lnAddvalfact[i]);
                    row_valfact.Add(lnValfact[i]);
                    row_maxpos.Add(lnMaxpos[i]);
                    row_Abssvalue.Add(lnAbsvalue[i]);
                    row_advtimes.Add(lnADVtimes[i]);
                    row_companymaxlimit.Add(lnCompanymaxlimit[i]);
                    row_companyvalfact.Add(lnCompanyvalfact[i]);
                    row_mtfpos.Add(lnMTFmaxposlimit[i]);
                }

                // The three key parameters are built once and re-added after each
                // Parameters.Clear, so the same arrays serve the count, delete and insert
                // statements.
                OracleParameter parmRowFirmnumber = new OracleParameter("rowFirmnumber", OracleDbType.Char, 10, ParameterDirection.Input);
                parmRowFirmnumber.Value = row_Firmnumber.ToArray();

                OracleParameter parmRowTemplate = new OracleParameter("rowTemplate", OracleDbType.Char, 10, ParameterDirection.Input);
                parmRowTemplate.Value = row_template.ToArray();

                OracleParameter parmRowScripcode = new OracleParameter("rowScripcode", OracleDbType.Char, 10, ParameterDirection.Input);
                parmRowScripcode.Value = row_Scripcode.ToArray();

                if (UserAction == "Modify" || UserAction == "Export")
                {
                    if (UserAction == "Export")
                    {
                        lcSql = string.Empty;
                        // The GROUPCODE column is matched against the scrip code values. The
                        // statement runs with ArrayBindCount set to the row count.
                        lcSql = "SELECT COUNT(*) FROM CLIENTSPECTEMPMAST WHERE FIRM = rowFirmnumber AND TEMPLATECODE = rowTemplate AND GROUPCODE = rowScripcode";

                        loCommand.CommandText = lcSql;
                        loCommand.ArrayBindCount = System.Convert.ToInt32(row_template.Count);
                        loCommand.Parameters.Clear();

                        OracleParameter parmRowFirmnumber1 = loCommand.Parameters.Add(parmRowFirmnumber);
                        OracleParameter parmRowTemplate1 = loCommand.Parameters.Add(parmRowTemplate);
                        OracleParameter parmRowScripcode1 = loCommand.Parameters.Add(parmRowScripcode);

                        int lnRows1 = (System.Convert.ToInt32(loCommand.ExecuteScalar()));

                        // A positive count leads to deleting the matching keys first, so Export
                        // replaces existing rows instead of adding duplicates.
                        if (lnRows1 > 0)
                        {
                            loCommand.CommandType = CommandType.Text;
                            loCommand.Transaction = loOraTran;
                            lcSql = string.Empty;
                            lcSql = "DELETE FROM CLIENTSPECTEMPMAST WHERE FIRM = rowFirmnumber AND TEMPLATECODE = rowTemplate AND GROUPCODE = rowScripcode";

                            loCommand.CommandText = lcSql;
                            loCommand.ArrayBindCount = System.Convert.ToInt32(row_template.Count);
                            loCommand.Parameters.Clear();

                            OracleParameter parmRowFirmnumber2 = loCommand.Parameters.Add(parmRowFirmnumber);
                            OracleParameter parmRowTemplate2 = loCommand.Parameters.Add(parmRowTemplate);
                            OracleParameter parmRowScripcode2 = loCommand.Parameters.Add(parmRowScripcode);

                            int lnRows2 = (loCommand.ExecuteNonQuery());
                        }
                    }

                    // Modify reaches this point directly with no delete, so it only adds rows.
                    loCommand.CommandType = CommandType.Text;

                    OracleParameter parmRowAddvalfact = new OracleParameter("rowAddvalfact", OracleDbType.Double, 10, ParameterDirection.Input);
                    parmRowAddvalfact.Value = row_addvalfact.ToArray();

                    OracleParameter parmRowValfact = new OracleParameter("rowValfact", OracleDbType.Double, 10, ParameterDirection.Input);
                    parmRowValfact.Value = row_valfact.ToArray();

                    OracleParameter parmRowMaxpos = new OracleParameter("rowMaxpos", OracleDbType.Int32, 10, ParameterDirection.Input);
                    parmRowMaxpos.Value = row_maxpos.ToArray();

                    OracleParameter parmRowAbsvalue = new OracleParameter("rowAbsvalue", OracleDbType.Double, 10, ParameterDirection.Input);
                    parmRowAbsvalue.Value = row_Abssvalue.ToArray();

                    OracleParameter parmrowADVtimes = new OracleParameter("rowADVtimes", OracleDbType.Int32, 10, ParameterDirection.Input);
                    parmrowADVtimes.Value = row_advtimes.ToArray();

                    OracleParameter parmRowMTFPos = new OracleParameter("rowMTFPos", OracleDbType.Int32, 10, ParameterDirection.Input);
                    parmRowMTFPos.Value = row_mtfpos.ToArray();

                    lcSql = string.Empty;
                    loCommand.CommandType = CommandType.Text;
                    loCommand.Transaction = loOraTran;
                    lcSql = "";
                    lcSql += "INSERT INTO CLIENTSPECTEMPMAST(Firm,TEMPLATECODE,GROUPCODE,ADDVALUNECOVPER,HAIRCUTPER,MAXTOTALPOSLMT,MAXSCRIPTOTALPOSLMT,SCRIPABSORPTIONLMT,ADV42TIMES,COMPANYHAIRCUTPER,COMPANYMAXTOTALPOSLMT,MTFMAXTOTALPOSLMT) ";
                    // rowMaxpos appears twice, so MAXTOTALPOSLMT and MAXSCRIPTOTALPOSLMT receive
                    // the same value for each row.
                    lcSql += "VALUES (rowFirmnumber,rowTemplate,rowScripcode,rowAddvalfact,rowValfact,rowMaxpos,rowMaxpos,rowAbsvalue,rowADVtimes,rowCompanyvalfact,rowCompanymaxlimit,rowMTFPos)";

                    loCommand.CommandText = lcSql;
                    loCommand.ArrayBindCount = System.Convert.ToInt32(row_template.Count);
                    loCommand.Parameters.Clear();

                    OracleParameter parmRowFirmnumber3 = loCommand.Parameters.Add(parmRowFirmnumber);
                    OracleParameter parmRowTemplate3 = loCommand.Parameters.Add(parmRowTemplate);
                    OracleParameter parmRowScripcode3 = loCommand.Parameters.Add(parmRowScripcode);
                    OracleParameter parmRowAddvalfact1 = loCommand.Parameters.Add(parmRowAddvalfact);
                    OracleParameter parmRowValfact1 = loCommand.Parameters.Add(parmRowValfact);
                    OracleParameter parmRowMaxpos1 = loCommand.Parameters.Add(parmRowMaxpos);
                    OracleParameter parmRowAbsvalue1 = loCommand.Parameters.Add(parmRowAbsvalue);
                    OracleParameter parmrowADVtimes1 = loCommand.Parameters.Add(parmrowADVtimes);
                    OracleParameter parmRowMTFMAXTOTALPOSLMT1 = loCommand.Parameters.Add(parmRowMTFPos);
                }
                else if (UserAction == "Delete")
                {
                    loCommand.CommandType = CommandType.Text;
                    loCommand.Transaction = loOraTran;
                    lcSql = string.Empty;
                    lcSql = "DELETE FROM CLIENTSPECTEMPMAST WHERE FIRM = rowFirmnumber AND TEMPLATECODE = rowTemplate AND GROUPCODE = rowScripcode";

                    loCommand.CommandText = lcSql;
                    loCommand.ArrayBindCount = System.Convert.ToInt32(row_template.Count);
                    loCommand.Parameters.Clear();

                    OracleParameter parmRowFirmnumber3 = loCommand.Parameters.Add(parmRowFirmnumber);
                    OracleParameter parmRowTemplate3 = loCommand.Parameters.Add(parmRowTemplate);
                    OracleParameter parmRowScripcode3 = loCommand.Parameters.Add(parmRowScripcode);
                }
                // Runs whichever statement the chosen branch prepared. The affected-row count is
                // not used afterwards.
                int lnRows = (loCommand.ExecuteNonQuery());
                rstring = "No. of Scrips " + UserAction + " Successfully for the selected Templatecode.";

                // Commit runs only after the last statement succeeds. A failure before this point
                // jumps to the catch block and rolls back, so a batch is written in full or not at
                // all.
                if (loOraTran != null)
                {
                    loOraTran.Commit();
                }
                // The connection is closed on success too, not only on error.
                if (objDBConn.gcConn.State == ConnectionState.Open)
                {
                    objDBConn.gcConn.Close();
                }
                return rstring;
            }
            catch (Exception ex)
            {
                int lnlinenumber = 0;
                if (Regex.IsMatch(ex.StackTrace, @":line (\d+)$"))
                {
                    if (Regex.Match(ex.StackTrace, @":line (\d+)$").Index > 0)
                    {
                        lnlinenumber = System.Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.LastIndexOf(":line") + 6));
                    }
                }
                // Formats the message as "Error Message: <text>", a new line, then "Error
                // Procedure: SaveClientSpecTempMast at <line>".
                objDBConn.gcErrormessage = "Error Message: " + ex.Message + Environment.NewLine + "Error Procedure: " + MethodBase.GetCurrentMethod().Name + " at " + lnlinenumber;
                // lcSql holds the last statement built before the failure, so the log shows which
                // step failed.
                objDBConn.WriteToErrorLog("SURVEILLANCE", ex.StackTrace, objDBConn.gcErrormessage, objDBConn.gcFirmnumber, "SaveClientSpecTempMast", lcSql);

                // Rollback is skipped when the transaction has no connection left.
                if (loOraTran != null && loOraTran.Connection != null)
                {
                    loOraTran.Rollback();
                }
                if (objDBConn.gcConn.State == ConnectionState.Open)
                {
                    objDBConn.gcConn.Close();
                }
                // Usually empty here. If Commit or Close threw, the success text set earlier is
                // returned, while the error message still makes the wrapper throw.
                return rstring;
            }
        }
        #endregion

        #region Client Interest Master

        /// <summary>
        /// Same wrapper pattern for the client interest master. It passes the file, action and
        /// option type to SaveClientInterestMast, throws any error that call recorded in
        /// gcErrormessage, and kills the connection in finally.
        /// </summary>
        public string Updateclientinterestmster(string tcFile, string UserAction, string tcOptionType)
        {
            var rstring = string.Empty;
            var lcErrormessage = string.Empty;
            try
            {
                rstring = SaveClientInterestMast(objDBConn, tcFile, UserAction, tcOptionType);
                lcErrormessage = objDBConn.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage, out lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }
            }
            finally
            {
                DBConnection.Kill(objDBConn);
            }
            return rstring;
        }
        #endregion

        #region Surveillance
        #endregion
    }
}
