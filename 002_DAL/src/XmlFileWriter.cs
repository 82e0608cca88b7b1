/*
 * Writes data to files in the folder returned by bllBase.getDownloadPath(). Lists are turned into
 * a DataTable by reflection, and tables or data sets are then saved as XML that includes their
 * schema. Other helpers append text lines to a named file, read a whole file into a byte array,
 * and re-save a UTF-8 XML file as Windows-1252. The helper methods are static and share no state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Text;
using System.Web.UI.WebControls;
using System.IO;
using System.Xml.Linq;

namespace DAL
{
    public class XmlFileWriter : DalDispose
    {
        public XmlFileWriter()
        {
        }

        public static void ListToXml<T>(List<T> data, string FileName)
        {
            DataTable dataTable = new DataTable();
            dataTable = ListToDataTable<T>(data);
            // NullChk is false here, so an empty list still produces a file holding only the
            // schema.
            DataTableToXml(dataTable, FileName, false);
        }

        public static void FileWrite(string _File, string Message)
        {
            // Opens in append mode: the file is created if missing, otherwise the message is added
            // to its end.
            using (StreamWriter writer = new StreamWriter(string.Format(@"{0}\{1}", bllBase.getDownloadPath(), _File), true))
            {
                writer.WriteLine(Message);
            }
        }

        public static DataTable ListToDataTable<T>(List<T> list)
        {
            DataTable table = new DataTable();
            foreach (PropertyInfo prop in typeof(T).GetProperties())
            {
                // DataColumn cannot take Nullable<T>, so such properties get a column of the
                // underlying type; their null values become DBNull at the row step.
                if (prop.PropertyType.IsGenericType && prop.PropertyType.GetGenericTypeDefinition() == typeof(Nullable<>))
                    table.Columns.Add(new DataColumn(prop.Name, prop.PropertyType.GetGenericArguments()[0]));
                else
                    if (prop.Name != "DbMappingCollations")
                        table.Columns.Add(new DataColumn(prop.Name, prop.PropertyType));
            }
            foreach (T data in list)
            {
                DataRow row = table.NewRow();
                foreach (PropertyInfo prop in typeof(T).GetProperties())
                {
                    // The DbMappingCollations property is skipped here as in the column loop, so
                    // every row fills only the columns that were built.
                    if (prop.Name != "DbMappingCollations")
                        row[prop.Name] = prop.GetValue(data, null) ?? DBNull.Value;
                }
                table.Rows.Add(row);
            }
            return table;
        }

        public static void DataSetToXml(DataSet ds, string FileName)
        {
            ds.WriteXml(string.Format(@"{0}\{1}", bllBase.getDownloadPath(), FileName), XmlWriteMode.WriteSchema);
        }

        public static void DataTableToXml(DataTable dataTable, string FileName, bool NullChk = true)
        {
            // With NullChk true, a null or row-less table writes nothing; with false, the table is
            // written even with zero rows.
            if (NullChk && dataTable != null && dataTable.Rows.Count > 0)
            {
                // The table name becomes the element name of each row in the XML, so every file
                // written here uses RefCode.
                dataTable.TableName = "RefCode";
                dataTable.WriteXml(string.Format(@"{0}\{1}", bllBase.getDownloadPath(), FileName), XmlWriteMode.WriteSchema);
            }
            else if (!NullChk)
            {
                dataTable.TableName = "RefCode";
                dataTable.WriteXml(string.Format(@"{0}\{1}", bllBase.getDownloadPath(), FileName), XmlWriteMode.WriteSchema);
            }
        }
        public static byte[] ConvertFileToByteArr(string path)
        {
            try
            {
                Stream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
                // The buffer is sized to the file length, and the loop copies whatever each Read
                // returns until it returns 0.
                byte[] bytes = new byte[fs.Length];

                using (MemoryStream ms = new MemoryStream())
                {
                    int numBytesRead;
                    while ((numBytesRead = fs.Read(bytes, 0, bytes.Length)) > 0)
                    {
                        ms.Write(bytes, 0, numBytesRead);
                    }

                    bytes = ms.ToArray();
                }
                fs.Dispose();
                return bytes;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static void ChangeEncodingToAnsi(string tcfilepath)
        {

            Encoding utf8WithoutBom = new UTF8Encoding(false);
            Encoding ansi = Encoding.GetEncoding(1252);

            string t = System.IO.File.ReadAllText(tcfilepath, utf8WithoutBom);
            // Parsing and ToString drop the original declaration, so a new one naming windows-1252
            // is prepended to match the written bytes.
            XDocument xDoc = XDocument.Parse(t);
            System.IO.File.WriteAllText(tcfilepath, @"<?xml version='1.0' encoding='windows-1252'?>" + Environment.NewLine + xDoc.ToString(), ansi);
        }
    }
}
