/*
 * Writes tabular data to comma-separated text files and converts the first sheet of an Excel
 * workbook to CSV. ListToCSV turns a list into a DataTable through XmlFileWriter.ListToDataTable
 * and then goes through DataTableToCSV, which names the file with bllBase.getFileName and writes
 * it under bllBase.getDownloadPath. XlsToCsv reads the workbook through the ACE OLE DB provider
 * and writes the CSV beside it. Both writers share CsvField for quoting values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Data;
using System.Data.OleDb;

namespace BLL
{
    public class CsvFileWriter
    {
        public CsvFileWriter()
        {

        }

        public static string ListToCSV<T>(List<T> data)
        {
            DataTable dtList = new DataTable();
            // The empty table from the line above is replaced by the one ListToDataTable builds
            // from the list.
            dtList = XmlFileWriter.ListToDataTable(data);
            return DataTableToCSV(dtList, true, ",");
        }
        /// <summary>
        /// Returns only the generated file name, not the full path, so callers must rebuild the
        /// location from the download path. Column names in the header row are written unquoted.
        /// </summary>
        public static string DataTableToCSV(DataTable dataTable, bool HeaderReq = true, string Seperator = ",")
        {
            var fileName = $"{bllBase.getFileName()}.csv";
            IEnumerable<string> columnNames = dataTable.Columns.Cast<DataColumn>().Select(column => column.ColumnName);
            var filePath = $"{bllBase.getDownloadPath("", false)}/{fileName}";
            using (var fs = new StreamWriter(filePath))
            {
                if (HeaderReq)
                    fs.WriteLine(string.Join(Seperator, columnNames));
                foreach (DataRow dr in dataTable.Rows)
                {
                    // Values containing the separator, a quote or a line break are quoted so the
                    // columns of that row stay aligned.
                    IEnumerable<string> fields = dr.ItemArray.Select(field => CsvField(field.ToString(), Seperator)).ToList();
                    fs.WriteLine(string.Join(Seperator, fields));
                }
            }

            return fileName;
        }

        /// <summary>
        /// Wraps a value in double quotes and doubles any quote inside it, so a"b,c becomes
        /// "a""b,c". With a null or empty separator the value is returned unchanged.
        /// </summary>
        private static string CsvField(string value, string separator)
        {
            if (!string.IsNullOrEmpty(separator) && (value.Contains(separator) || value.IndexOfAny(new[] { '"', '\r', '\n' }) >= 0))
                return "\"" + value.Replace("\"", "\"\"") + "\"";
            return value;
        }

        public static string XlsToCsv(string fileName)
        {
            string connectionString = string.Empty;
            // Multiplying the pointer size in bytes by 8 gives the process bitness, 32 or 64.
            if (System.Runtime.InteropServices.Marshal.SizeOf(typeof(System.IntPtr)) * 8 == 32)
                connectionString = string.Format("Provider=Microsoft.ACE.OLEDB.12.0;Data Source={0};Extended Properties=\"Excel 12.0 Xml;HDR=YES\"", fileName);
            else
                connectionString = string.Format("Provider=Microsoft.ACE.OLEDB.12.0;Data Source={0};Extended Properties=\"Excel 12.0 Xml;HDR=YES\"", fileName);

            OleDbConnection con = new OleDbConnection(connectionString);
            con.Open();
            //Create Schema Table
            System.Data.DataTable dtSchema = con.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
            //Get first sheet name
            string firstSheetName = "";
            if (dtSchema.Rows.Count > 0)
            {
                // Column 2 of the Tables schema holds the table name. Stripping "$" before
                // appending it makes both "Sheet1" and "Sheet1$" become "Sheet1$".
                firstSheetName = dtSchema.Rows[0][2].ToString(); //Get the First Sheet Name
                firstSheetName = firstSheetName.Replace("$", "") + "$";
            }

            string strSql = string.Format("SELECT * from [{0}]", firstSheetName);

            // The adapter opens its own connection from the same string, so con is used only to
            // read the schema.
            OleDbDataAdapter da = new OleDbDataAdapter(strSql, connectionString);
            dtSchema = new System.Data.DataTable();

            da.Fill(dtSchema);
            // The output keeps the workbook's name with its extension changed to ".csv".
            StreamWriter streamWriter = new StreamWriter(string.Format("{0}", Path.ChangeExtension(fileName, ".csv")));
            string str = "";
            for (int col = 0; col <= dtSchema.Columns.Count - 1; col++)
            {
                str = str + dtSchema.Columns[col].ColumnName + ",";
            }
            // Removes the trailing comma left by the loop above.
            streamWriter.WriteLine(str.Substring(0, str.Length - 1));
            foreach (DataRow r in dtSchema.Rows)
            {
                // The flag puts a comma only between values, never before the first one.
                bool first = true;
                str = "";
                foreach (object o in r.ItemArray)
                {
                    if (!first)
                    {
                        str += ",";
                    }
                    str += CsvField(o.ToString(), ",");
                    first = false;
                }
               
                streamWriter.WriteLine(str);
            }
            con.Close();
            streamWriter.Close();
           // Returns the path of the CSV written, not just its file name.
           return Path.ChangeExtension(fileName, ".csv");
        }
    }
}
