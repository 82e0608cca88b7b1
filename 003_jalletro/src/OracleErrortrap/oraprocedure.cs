using System;
using System.Data;
using System.IO;
using System.Linq;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;

namespace OracleErrortrap
{
    /// <summary>
    /// Runs a library's stored procedure on the session's connection: the values are passed by
    /// name (name, value, name, value, ...; an output is passed as its OracleParameter), and a
    /// report's rows come back through its out cursor p_cursor. The status is left in the session's gcErrormessage, as everywhere in the
    /// libraries: "000:..." on success, else the database's message, with a line in the error log.
    /// </summary>
    internal static class oraprocedure
    {
        /// <summary>The rows the procedure returns in p_cursor; null when it fails.</summary>
        internal static DataTable Fill(ldclasslibrary loLdcommon, string tcProcedure, params object[] taValues)
        {
            DataSet loDataset = FillSet(loLdcommon, tcProcedure, 1, taValues);
            return loDataset == null ? null : loDataset.Tables[0];
        }

        /// <summary>
        /// The rows of the procedure's tnCursors out cursors (p_cursor, p_cursor2, ...), one table
        /// each; null when it fails.
        /// </summary>
        internal static DataSet FillSet(ldclasslibrary loLdcommon, string tcProcedure, int tnCursors, params object[] taValues)
        {
            if (!Connected(loLdcommon))
                return null;
            try
            {
                OracleCommand loCommand = Command(loLdcommon, tcProcedure, taValues);
                for (int i = 1; i <= tnCursors; i++)
                    loCommand.Parameters.Add(new OracleParameter(i == 1 ? "p_cursor" : "p_cursor" + i, OracleDbType.RefCursor, ParameterDirection.Output));
                DataSet loDataset = new DataSet();
                loLdcommon.moDataadapter = new OracleDataAdapter(loCommand);
                loLdcommon.moDataadapter.Fill(loDataset);
                while (loDataset.Tables.Count < tnCursors)
                    loDataset.Tables.Add(new DataTable());
                loLdcommon.gcErrormessage = "000:Total records found : " + loDataset.Tables[0].Rows.Count;
                return loDataset;
            }
            catch (Exception ex)
            {
                Failed(loLdcommon, tcProcedure, ex);
                return null;
            }
        }

        /// <summary>
        /// Runs the procedure in a transaction of its own, committed when it succeeds and rolled
        /// back when it fails. True when it succeeded.
        /// </summary>
        internal static bool Execute(ldclasslibrary loLdcommon, string tcProcedure, params object[] taValues)
        {
            if (!Connected(loLdcommon))
                return false;
            OracleTransaction loTransaction = null;
            try
            {
                OracleCommand loCommand = Command(loLdcommon, tcProcedure, taValues);
                loTransaction = loLdcommon.gcConn.BeginTransaction();
                loCommand.Transaction = loTransaction;
                loCommand.ExecuteNonQuery();
                loTransaction.Commit();
                loLdcommon.gcErrormessage = "000:Saved successfully";
                return true;
            }
            catch (Exception ex)
            {
                if (loTransaction != null)
                    loTransaction.Rollback();
                Failed(loLdcommon, tcProcedure, ex);
                return false;
            }
        }

        /// <summary>
        /// The text of the file given (the XML file of rows the user chose, or an exchange's or
        /// bank's file), which a procedure takes as one of its values; null, with the reason in
        /// gcErrormessage, when there is no such file.
        /// </summary>
        internal static string Xmldata(ldclasslibrary loLdcommon, string tcXmlfilename)
        {
            if (!string.IsNullOrWhiteSpace(tcXmlfilename) && File.Exists(tcXmlfilename))
                return File.ReadAllText(tcXmlfilename);
            loLdcommon.gcErrormessage = "File: '" + tcXmlfilename + "' not found";
            return null;
        }

        /// <summary>
        /// Writes the rows to a file in the folder (the temporary folder when none is given): a
        /// header of the column names, then a line a row, the values separated by tcSeparator.
        /// Returns the file's full name; null, with the reason in gcErrormessage, when it can't.
        /// </summary>
        internal static string Writefile(ldclasslibrary loLdcommon, DataTable loDatatable, string tcFilepath, string tcFilename, string tcSeparator)
        {
            try
            {
                string lcFile = Path.Combine(string.IsNullOrWhiteSpace(tcFilepath) ? Path.GetTempPath() : tcFilepath.Trim(), tcFilename);
                using (StreamWriter loWriter = new StreamWriter(lcFile, false))
                {
                    loWriter.WriteLine(string.Join(tcSeparator, loDatatable.Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
                    foreach (DataRow loRow in loDatatable.Rows)
                        loWriter.WriteLine(string.Join(tcSeparator, loRow.ItemArray.Select(v => Convert.ToString(v))));
                }
                return lcFile;
            }
            catch (Exception ex)
            {
                loLdcommon.gcErrormessage = "Unable to write the file " + tcFilename + " : " + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// The F&amp;O scrips banned and no longer banned, from the exchange's market and banned
        /// files (procedure tcProcedure, two cursors): each list written to a file in tcFilepath,
        /// whose full names are given back. Returns the banned scrips.
        /// </summary>
        internal static DataTable Bannedscrips(ldclasslibrary loLdcommon, string tcProcedure, string tcFilepath, string tcMarketfile, string tcBannedfile, string tcOperation,
            DateTime tdTransactiondate, out string tcBannedscrips, out string tcUnbannedscrips, params object[] taValues)
        {
            tcBannedscrips = string.Empty;
            tcUnbannedscrips = string.Empty;
            string lcMarket = Xmldata(loLdcommon, tcMarketfile);
            string lcBanned = lcMarket == null ? null : Xmldata(loLdcommon, tcBannedfile);
            if (lcBanned == null)
                return null;
            DataSet loDataset = FillSet(loLdcommon, tcProcedure, 2, new object[] { "p_marketdata", lcMarket, "p_banneddata", lcBanned, "p_operation", tcOperation,
                "p_transactiondate", tdTransactiondate }.Concat(taValues).ToArray());
            if (loDataset == null)
                return null;
            string lcBannedfile = Writefile(loLdcommon, loDataset.Tables[0], tcFilepath, "Banned_" + tdTransactiondate.ToString("ddMMyyyy") + ".txt", ",");
            string lcUnbannedfile = lcBannedfile == null ? null : Writefile(loLdcommon, loDataset.Tables[1], tcFilepath, "Unbanned_" + tdTransactiondate.ToString("ddMMyyyy") + ".txt", ",");
            if (lcUnbannedfile == null)
                return null;
            tcBannedscrips = lcBannedfile;
            tcUnbannedscrips = lcUnbannedfile;
            return loDataset.Tables[0];
        }

        private static bool Connected(ldclasslibrary loLdcommon)
        {
            if (loLdcommon.gcConn != null && loLdcommon.gcConn.State == ConnectionState.Open)
                return true;
            loLdcommon.gcErrormessage = "Tradeplus database connection has been closed. Please reconnect and try again";
            return false;
        }

        private static OracleCommand Command(ldclasslibrary loLdcommon, string tcProcedure, object[] taValues)
        {
            OracleCommand loCommand = new OracleCommand(tcProcedure, loLdcommon.gcConn);
            loCommand.CommandType = CommandType.StoredProcedure;
            loCommand.Parameters.Add(new OracleParameter("p_firmnumber", loLdcommon.gcFirmnumber));
            for (int i = 0; i < taValues.Length; i += 2)
            {
                if (taValues[i] is OracleParameter)
                {
                    loCommand.Parameters.Add((OracleParameter)taValues[i--]);
                    continue;
                }
                loCommand.Parameters.Add(new OracleParameter((string)taValues[i], taValues[i + 1] ?? DBNull.Value));
            }
            return loCommand;
        }

        private static void Failed(ldclasslibrary loLdcommon, string tcProcedure, Exception ex)
        {
            if (ex is OracleException)
                oraerror.Oraclegenericerror(ex.Message, loLdcommon);
            else
                loLdcommon.gcErrormessage = "Error : " + ex.Message;
            loLdcommon.WriteToErrorLog(tcProcedure, ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, tcProcedure);
        }
    }
}
