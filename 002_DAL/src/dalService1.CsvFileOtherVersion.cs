/*
 * Writes the rows of a DataTable to a comma-separated file, then optionally copies that file into
 * a second folder. The caller passes pipe-separated strings: column captions, source column
 * positions or names, and per-column format codes, all assumed to line up index by index. The
 * header comes from the captions, and each data row is written by reading the positioned column
 * and formatting it by its code. Errors are caught, logged through WriteToErrorLog and returned as
 * text instead of thrown.
 */
using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Diagnostics;
    using System.IO;
    using System.Text;
    using System.Data.Common;
   
    using System.Web;

    using Microsoft.Practices.EnterpriseLibrary.Data;
    using AldeRia.Model;
    using Oracle.ManagedDataAccess.Client;
    using System.Xml.Serialization;
    using AldeRia.Logging;

namespace DAL
    {
    public partial class dalService1
        {
        /// <summary>
        /// Returns a status string rather than throwing. On success it is the initial text,
        /// unchanged; on failure it is the error message plus that text.
        /// </summary>
        public string CreateCSVFile(DataTable p_dt, string tcFilePath, string strFilePath, string strColCaption, string strPos, string tcColFormat, string tcRowCount = "", string ColFormat = "int")
            {
            var returnValue = "CreateCSVFile Doesn't Execute";
            DataTable dt = new DataTable();
            dt = p_dt;
            // Create the CSV file to which grid data will be exported.
            StreamWriter sw = null;
            try
                {
                // The false argument makes each call overwrite any existing file at strFilePath.
                sw = new StreamWriter(strFilePath, false);
                int iColCount = dt.Rows.Count;
                // to get the count in first line
                if (tcRowCount == "")
                    {
                    // When tcRowCount is empty, the first line holds the number of rows in the
                    // table, including rows marked Deleted.
                    sw.Write(iColCount);
                    sw.Write(sw.NewLine);
                    }
                //seperate coln caption
                string[] colCaption = strColCaption.Split('|');
                // Each caption string is expected to end with a trailing '|', so the last split
                // element is dropped. For "A|B|C|", Length is 4, three captions are written, and
                // commas follow only the first two.
                int lColCnt = colCaption.Length - 1;
                for (int i = 0; i < colCaption.Length - 1; i++)
                    {
                    sw.Write(colCaption[i]);
                    if (i < lColCnt - 1)
                        {
                        sw.Write(",");
                        }

                    }
                sw.Write(sw.NewLine);
                //seperate col pos value 
                string[] colPos = strPos.Split('|');
                // Format codes are indexed in step with captions, so both strings need at least as
                // many entries as there are captions.
                string[] colformat = tcColFormat.Split('|');
                StringBuilder sb = new StringBuilder();

                foreach (DataRow dr in dt.Rows)
                    {
                    if (dr.RowState != DataRowState.Deleted)
                        {
                        for (int i = 0; i < colCaption.Length - 1; i++)
                            {

                            dynamic data;
                            // With ColFormat "int", each position is parsed as a column index, and
                            // a non-numeric entry throws. Any other value looks the column up by
                            // name.
                            if (ColFormat == "int")
                                data = Convert.ToInt32(colPos[i]);
                            else
                                data = Convert.ToString(colPos[i]);

                            // A DBNull value writes nothing, but its separating comma is still
                            // written below, so the column stays aligned.
                            if (!Convert.IsDBNull(dr[data]))
                                {
                                // Codes 0 (trimmed), 2 (raw), 4 (commas replaced by spaces), 3 and
                                // 5 (dd/MM/yyyy) and 6 (hh:mm, 12-hour) are handled. Any other
                                // code writes an empty field. A non-blank value that cannot be
                                // converted to a date throws and ends the export.
                                var ncol_format = Convert.ToInt16(colformat[i]);
                                if (ncol_format == 2)
                                    {
                                    sw.Write(dr[data].ToString());
                                    }
                                else if (ncol_format == 3)
                                    {
                                    if (dr[data].ToString().Trim() != "" && Convert.ToDateTime(dr[data]) != null)
                                        sw.Write(Convert.ToDateTime(dr[data]).ToString("dd/MM/yyyy"));
                                    else
                                        sw.Write(dr[data].ToString());
                                    }
                                else if (ncol_format == 4)
                                    {
                                    sw.Write(dr[data].ToString().Replace(",", " "));
                                    }
                                else if (ncol_format == 0)
                                    {
                                    sw.Write(dr[data].ToString().Trim());
                                    }
                                else if (ncol_format == 5)
                                    {
                                    if (dr[data].ToString().Trim() != "" && Convert.ToDateTime(dr[data]) != null)
                                        {
                                        DateTime d = Convert.ToDateTime(dr[data]);
                                        sw.Write(d.ToString("dd/MM/yyyy"));
                                        }
                                    else
                                        sw.Write(dr[data].ToString());
                                    }
                                else if (ncol_format == 6)
                                    {
                                    if (dr[data].ToString().Trim() != "" && Convert.ToDateTime(dr[data]) != null)
                                        sw.Write(Convert.ToDateTime(dr[data]).ToString("hh:mm"));
                                    else
                                        sw.Write(dr[data].ToString());
                                    }
                                }


                            // A comma is written after every field except the last. For three
                            // captions, that is after indexes 0 and 1 only.
                            if (i < (colCaption.Length - 2))
                                {
                                sw.Write(",");
                                }
                            }
                        }
                    // The line break sits outside the RowState check, so a Deleted row still
                    // produces an empty line.
                    sw.Write(sw.NewLine);
                    }

                sw.Flush();
                sw.Close();

                if (tcFilePath.Trim() != "")
                    {
                    string sFilename = Path.GetFileName(strFilePath);
                    string destPath = Path.GetFullPath(tcFilePath);
                    // The copy keeps the source file name and overwrites any file of that name in
                    // the destination folder.
                    string destFile = destPath + @"\" + sFilename;
                    File.Copy(strFilePath, destFile, true);

                    }
                return returnValue;
                }
            catch (Exception ex)
                {
                // The writer is closed here because the exception may come before the normal
                // Close. Any failure while closing is ignored, so the original error is still
                // logged and returned.
                if (sw != null)
                    {
                    try { sw.Close(); }
                    catch (Exception) { }
                    }
                returnValue = "Error During ceating CSV file" + ex.Message + returnValue;
                WriteToErrorLog(System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.StackTrace, returnValue, "", "");
                return returnValue;
                }
            }

        }
    }
