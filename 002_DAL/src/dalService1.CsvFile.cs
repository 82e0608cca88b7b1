/*
 * Exports a DataTable to a comma-separated text file and can also copy that file into a second
 * folder. CreateCSVFile writes an optional row-count line, then a caption line, then one line per
 * row. Each row's cells are picked by position or by column name and shaped by a per-column format
 * code. Failures are returned as an "Error - " string and logged through WriteToErrorLog rather
 * than thrown.
 */
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Text;
using Oracle.ManagedDataAccess.Client;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.OleDb;
using System.Runtime.CompilerServices;
using System.Reflection;

namespace DAL
{
    public partial class dalService1 : DalDispose
    {
        #region CSS

        /// <summary>
        /// Captions, positions and format codes are pipe-separated lists read in step, so strPos
        /// and tcColFormat need at least as many entries as the captions used. Returns an empty
        /// string on success.
        /// </summary>
        public string CreateCSVFile(DataTable p_dt, string tcFilePath, string strFilePath, string strColCaption, string strPos, string tcColFormat, string tcRowCount = "", string ColFormat = "int")
        {
            string lcRetVal = "";
            DataTable lcDt = new DataTable();
            lcDt = p_dt;
            StreamWriter sw = null;
            try
            {

                sw = new StreamWriter(strFilePath, false);
                // Rows.Count includes rows marked Deleted, so the count line can be larger than
                // the number of rows that have content.
                int rowcount = lcDt.Rows.Count;
                // An empty tcRowCount asks for the count line; any other value leaves it out.
                if (tcRowCount == "")
                {
                    sw.Write(rowcount.ToString());
                    sw.Write(sw.NewLine);
                }
                string[] lcCol = strColCaption.Split(new string[] { "|" }, StringSplitOptions.None);
                // The last split piece is dropped, so captions are expected to end with a pipe:
                // "A|B|C|" gives counter 3 and writes A,B,C.
                int counter = lcCol.Length - 1;
                for (int i = 0; i < lcCol.Length - 1; i++)
                {
                    sw.Write(lcCol[i]);
                    // The separator goes only between captions, so the line has no trailing comma.
                    if (i < counter - 1)
                        sw.Write(",");
                }
                sw.Write(sw.NewLine);
                string[] lcPos = strPos.Split(new string[] { "|" }, StringSplitOptions.None);
                string[] lcFormat = tcColFormat.Split(new string[] { "|" }, StringSplitOptions.None);
                StringBuilder lcStr = new StringBuilder();

                foreach (DataRow dr in lcDt.Rows)
                {
                    if (dr.RowState != DataRowState.Deleted)
                    {
                        for (int i = 0; i < counter; i++)
                        {
                            // dynamic lets dr[lcVal] pick the int (ordinal) or string (column
                            // name) indexer at run time; with ColFormat "num", strPos like
                            // "0|3|1|" is read as ordinals.
                            dynamic lcVal;
                            if (ColFormat == "num")
                                lcVal = Convert.ToInt32(lcPos[i]);
                            else
                                lcVal = Convert.ToString(lcPos[i]);

                            // DBNull cells, and codes other than 0, 2, 3, 4, 5 and 6, write
                            // nothing, which leaves an empty field between the separators.
                            if (!Convert.IsDBNull(dr[lcVal]))
                            {
                                //Text
                                if (Convert.ToInt16(lcFormat[i]) == 2)
                                {
                                    // Code 2 wraps the value in double quotes so embedded commas
                                    // stay inside one field.
                                    sw.Write(string.Format("\"{0}\"", dr[lcVal].ToString()));
                                }
                                //Date
                                else if (Convert.ToInt16(lcFormat[i]) == 3)
                                {
                                    // Blank date text is written as it is; non-blank text that
                                    // cannot convert throws, and the catch block ends the export.
                                    if (dr[lcVal].ToString().Trim() != "" && Convert.ToDateTime(dr[lcVal]) != null)
                                    {
                                        sw.Write(Convert.ToDateTime(dr[lcVal]).ToString("dd-MM-yyyy"));
                                    }
                                    else
                                    {
                                        sw.Write(dr[lcVal].ToString());
                                    }
                                }
                                //Text without commas
                                else if (Convert.ToInt16(lcFormat[i]) == 4)
                                {
                                    // Code 4 turns commas into spaces so the value cannot split
                                    // into extra columns.
                                    sw.Write(dr[lcVal].ToString().Replace(',', ' '));
                                }
                                //Trimmed text
                                else if (Convert.ToInt16(lcFormat[i]) == 0)
                                {
                                    sw.Write(dr[lcVal].ToString().Trim());
                                }
                                //Date
                                else if (Convert.ToInt16(lcFormat[i]) == 5)
                                {
                                    if (dr[lcVal].ToString().Trim() != "" && Convert.ToDateTime(dr[lcVal]) != null)
                                    {
                                        DateTime strDTTemp = Convert.ToDateTime(dr[lcVal]);
                                        // In a custom format, "/" is replaced by the current
                                        // culture's date separator.
                                        sw.Write(strDTTemp.ToString("dd/MM/yyyy"));
                                    }
                                    else
                                    {
                                        sw.Write(dr[lcVal].ToString());
                                    }
                                }
                                //Date
                                else if (Convert.ToInt16(lcFormat[i]) == 6)
                                {
                                    if (dr[lcVal].ToString().Trim() != "" && Convert.ToDateTime(dr[lcVal]) != null)
                                    {
                                        sw.Write(Convert.ToDateTime(dr[lcVal]).ToString("dd-MMM-yyyy"));
                                    }
                                    else
                                    {
                                        sw.Write(dr[lcVal].ToString());
                                    }
                                }
                            }
                            if (i < counter - 1)
                            {
                                sw.Write(",");
                            }
                        }
                    }
                    // This line break is written for every row, so a Deleted row yields an empty
                    // line.
                    sw.Write(sw.NewLine);
                }
                sw.Flush();
                // The writer is closed before the copy so the file is complete and not held open.
                sw.Close();
                // The copy overwrites any file of the same name in that folder; a relative
                // tcFilePath is resolved against the current directory, so a.csv with tcFilePath
                // "backup" lands at backup\a.csv.
                if (tcFilePath.Trim() != "")
                {
                    string fileName = Path.GetFileName(strFilePath);
                    string lcfilepath = Path.GetFullPath(tcFilePath);
                    string destFile = lcfilepath + @"\" + fileName;
                    File.Copy(strFilePath, destFile, true);
                }
                return lcRetVal;
            }
            catch (Exception ex)
            {
                // The "Error - " prefix lets callers tell a failure apart from the empty success
                // value.
                lcRetVal = "Error - " + ex.Message + lcRetVal;

                WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, lcRetVal, "", "");
                return lcRetVal;
            }
            finally
            {
                // Releases the file handle when an exception skips the Close above.
                if (sw != null)
                    sw.Dispose();
            }
        }
    }
    #endregion
}
