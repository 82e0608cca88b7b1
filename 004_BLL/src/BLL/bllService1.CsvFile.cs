/*
 * Writes the rows of a DataTable to a comma-separated text file and can copy that file into a
 * second folder. An optional first line holds the row count, then a header line, then one line per
 * row. Each column is picked by position or by name and written in the format its code asks for.
 * On success it returns an empty string; on any exception it returns "FAIL" plus the message and
 * logs the error.
 */
using System;
using System.IO;
using System.Text;

namespace BLL
{
    /// <summary>
    /// bllService
    /// </summary>
    public partial class bllService1 : BllDisposable
    {
        #region CSV FILE
        /// <summary>
        /// The caption, position and format lists are read in step, index by index. Column count
        /// comes from the captions, so the other two lists need at least as many entries.
        /// </summary>
        public string CreateCSVFile(System.Data.DataTable p_dt, string tcFilePath, string strFilePath, string strColCaption, string strPos, string tcColFormat, string tcRowCount = "", string ColFormat = "int")
        {
            string strStatus = "";
            System.Data.DataTable dt = new System.Data.DataTable();
            dt = p_dt;
            StreamWriter sw = null;
            try
            {
                // Passing false overwrites any existing file at strFilePath.
                sw = new StreamWriter(strFilePath, false);
                int i = dt.Rows.Count;
                // The count line is written only when tcRowCount is left empty. Rows.Count also
                // counts rows marked Deleted.
                if (tcRowCount == "")
                {
                    sw.Write(i);
                    sw.Write(sw.NewLine);
                }
                //headers    
                string[] tcColCaption = strColCaption.Split(new string[] { "," }, StringSplitOptions.None);
                // The last caption entry is never written, so the list is expected to end with a
                // comma. For example, "Id,Name," splits into three parts, giving i = 2 and the
                // header Id,Name.
                i = tcColCaption.Length - 1;
                for (int j = 0; j < tcColCaption.Length - 1; j++)
                {
                    sw.Write(tcColCaption[j]);
                    if (j < i - 1)
                    {
                        sw.Write(",");
                    }
                }
                sw.Write(sw.NewLine);
                //end
                //record  
                string[] tcPos = strPos.Split(new string[] { "," }, StringSplitOptions.None);
                string[] ProcFormat = tcColFormat.Split(new string[] { "," }, StringSplitOptions.None);
                StringBuilder str = new StringBuilder();
                foreach (System.Data.DataRow dr in dt.Rows)
                {
                    // Reading a field of a Deleted row throws, so such rows are skipped. The
                    // newline below still runs for them, leaving an empty line.
                    if (dr.RowState != System.Data.DataRowState.Deleted)
                    {
                        for (int j = 0; j < i; j++)
                        {
                            dynamic tcField;
                            // When ColFormat matches the constant, position entries are parsed as
                            // column indexes; otherwise they are used as column names.
                            if (ColFormat == FrontLayerCommon.EnumColFormat.conint)
                                tcField = Convert.ToInt32(tcPos[j]);
                            else
                                tcField = Convert.ToString(tcPos[j]);
                            // A DBNull value writes nothing, which leaves an empty field between
                            // the commas.
                            if (!Convert.IsDBNull(dr[tcField]))
                            {
                                short ProcFormat1 = Convert.ToInt16(ProcFormat[j]);
                                if (ProcFormat1 == 2)
                                {
                                    sw.Write("\"" + dr[tcField].ToString() + "\"");
                                }
                                else if (ProcFormat1 == 3)
                                {
                                    // Text that is not blank and does not parse as a date makes
                                    // Convert.ToDateTime throw, which ends the export in the catch
                                    // block.
                                    if (dr[tcField].ToString().Trim() != "" && Convert.ToDateTime(dr[tcField]) != null)
                                    {
                                        sw.Write(Convert.ToDateTime(dr[tcField]).ToString("yyyyMMdd"));
                                    }
                                    else
                                    {
                                        sw.Write(dr[tcField].ToString());
                                    }
                                }
                                else if (ProcFormat1 == 4)
                                {
                                    sw.Write(dr[tcField].ToString().Replace(',', ' '));
                                }
                                else if (ProcFormat1 == 0)
                                {
                                    sw.Write(dr[tcField].ToString().Trim());
                                }
                                else if (ProcFormat1 == 5)
                                {
                                    if (dr[tcField].ToString().Trim() != "" && Convert.ToDateTime(dr[tcField]) != null)
                                    {
                                        DateTime tcDate = Convert.ToDateTime(dr[tcField]);
                                        sw.Write(tcDate.ToString("dd-MM-yyyy"));
                                    }
                                    else
                                    {
                                        sw.Write(dr[tcField].ToString());
                                    }
                                }
                                else if (ProcFormat1 == 6)
                                {
                                    if (dr[tcField].ToString().Trim() != "" && Convert.ToDateTime(dr[tcField]) != null)
                                    {
                                        sw.Write(Convert.ToDateTime(dr[tcField]).ToString("dd/MM/yyyy"));
                                    }
                                    else
                                    {
                                        sw.Write(dr[tcField].ToString());
                                    }
                                }
                            }
                            // Commas separate fields, and none is written after the last one.
                            if (j < i - 1)
                            {
                                sw.Write(",");
                            }
                        }
                    }
                    sw.Write(sw.NewLine);
                }
                //end  
                sw.Flush();
                sw.Close();
                // The copy keeps the file name, is placed in tcFilePath's full path and overwrites
                // any file of that name there.
                if (tcFilePath.Trim() != "")
                {
                    string tcGetFileName = Path.GetFileName(strFilePath);
                    string tcGetFullPath = Path.GetFullPath(tcFilePath);
                    var tcNewPath = tcGetFullPath + @"\" + tcGetFileName;
                    File.Copy(strFilePath, tcNewPath, true);
                }
                return strStatus;
            }
            catch (Exception ex)
            {
                if (sw != null) sw.Dispose();
                // Any failure is reported through the return value instead of being thrown.
                strStatus = "FAIL" + ex.Message + strStatus;
                WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, ex.StackTrace, strStatus, "", "");
                return strStatus;
            }
        }
        #endregion
    }
}
