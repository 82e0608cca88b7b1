using System;
using System.Data;
using System.IO;
using System.Linq;
using Ldcommon;

namespace OracleErrortrap
{
    /// <summary>
    /// The files the libraries' procedures work with: the text of a file the user chose (or an
    /// exchange's or bank's file), which a procedure run through ldclasslibrary.Ld_Procedure takes
    /// as one of its values, and the rows a procedure gives written back to a file. A failure
    /// leaves its reason in the session's gcErrormessage, as everywhere in the libraries.
    /// </summary>
    internal static class oraprocedure
    {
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
        /// files (procedure tcProcedure, two result sets): each list written to a file in tcFilepath,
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
            DataSet loDataset = loLdcommon.Ld_Procedure(tcProcedure, new string[0], new object[] { "tcMarketfile", lcMarket, "tcBannedfile", lcBanned, "tcOperation", tcOperation,
                "tdTransactiondate", tdTransactiondate }.Concat(taValues).ToArray());
            if (loLdcommon.gcErrormessage != ldclasslibrary.gcProcedureDone)
                return null;
            string lcBannedfile = Writefile(loLdcommon, loDataset.Tables[0], tcFilepath, "Banned_" + tdTransactiondate.ToString("ddMMyyyy") + ".txt", ",");
            string lcUnbannedfile = lcBannedfile == null ? null : Writefile(loLdcommon, ldclasslibrary.Ld_Table(loDataset, 1), tcFilepath, "Unbanned_" + tdTransactiondate.ToString("ddMMyyyy") + ".txt", ",");
            if (lcUnbannedfile == null)
                return null;
            tcBannedscrips = lcBannedfile;
            tcUnbannedscrips = lcUnbannedfile;
            return loDataset.Tables[0].Copy();
        }
    }
}
