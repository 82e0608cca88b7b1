/*
 * Writes lists, tables and data sets to files in the download folder, reads files back as bytes,
 * and converts an XML file's encoding. ListToXml runs a list through ListToDataTable, whose
 * columns come from the element type's public properties, and then through DataTableToXml. The XML
 * writers add ".xml" to the name and include the schema, and each writer that takes a table
 * renames it to "Default" first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;


namespace BLL
{


    //Decaration of the Class
    public class XmlFileWriter : BLL.BllDisposable
    {
        #region Constructor

        public XmlFileWriter()
        {

        }
        #endregion

        #region Functions / Methods

        //Write a List To XmlFormat
        public static void ListToXml<T>(List<T> data, string FileName)
        {
            DataTable lDataTable = new DataTable();
            lDataTable = ListToDataTable<T>(data);
            // NullChk is false, so a list with no items still gives an XML file holding only the
            // schema.
            DataTableToXml(lDataTable, FileName, false);
        }
        //Write a Text Format File
        public static void FileWrite(string _File, string Message)
        {
            // Opened in append mode, so each call adds a line to the end of the file and makes the
            // file if it is missing.
            StreamWriter sw = new StreamWriter(string.Format(@"{0}{1}", bllBase.getDownloadPath(), _File), true);
            try
            {
                sw.WriteLine(Message);
            }
            finally
            {
                //Closing of File
                if (sw != null)
                    ((IDisposable)sw).Dispose();
            }
        }

        //Convert a List to DataTable
        public static DataTable ListToDataTable<T>(List<T> list)
        {
            // Columns come from T's public properties: a nullable property gets a column of its
            // underlying type, a non-nullable one named nKey gets none, and every other property
            // keeps its own type.
            DataTable lDataTable = new DataTable();
            foreach (var prop in typeof(T).GetProperties())
            {
                if (prop.PropertyType.IsGenericType && prop.PropertyType.GetGenericTypeDefinition() == typeof(Nullable<>))
                    lDataTable.Columns.Add(new DataColumn(prop.Name, prop.PropertyType.GetGenericArguments()[0]));
                else if (prop.Name != "nKey")
                    lDataTable.Columns.Add(new DataColumn(prop.Name, prop.PropertyType));
            }
            // A null list gives a table with columns and no rows.
            if (list != null)
            {
                foreach (T item in list)
                {
                    var row = lDataTable.NewRow();

                    foreach (var prop in typeof(T).GetProperties())
                    {
                        if (prop.Name != "nKey")
                            row[prop.Name] = prop.GetValue(item, null) ?? DBNull.Value;
                    }
                    lDataTable.Rows.Add(row);
                }
            }
            return lDataTable;
        }

        //Function to write a DataSet to XmlFormat
        public static void DataSetToXml(DataSet ds, string FileName)
        {
            ds.WriteXml(string.Format(@"{0}{1}.xml", bllBase.getDownloadPath(), FileName), XmlWriteMode.WriteSchema);
        }

        //Function to write a DataTable to XmlFormat
        public static void DataTableToXml(DataTable dataTable, string FileName, bool NullChk = true)
        {
            // With NullChk true only a table with rows is written; with false an empty table is
            // written too; a null table writes nothing in either case.
            if (NullChk &&  dataTable != null && dataTable.Rows.Count > 0)
            {
                dataTable.TableName = "Default";
                dataTable.WriteXml(string.Format(@"{0}{1}.xml", bllBase.getDownloadPath(), FileName), XmlWriteMode.WriteSchema);
            }
            else if (!NullChk && dataTable != null)
            {
                dataTable.TableName = "Default";
                dataTable.WriteXml(string.Format(@"{0}{1}.xml", bllBase.getDownloadPath(), FileName), XmlWriteMode.WriteSchema);
            }

        }

        //Converts a file to a byte array
        public static byte[] ConvertFileToByteArr(string path)
        {
            try
            {
                Stream myStr = new FileStream(path, FileMode.Open,
                                              FileAccess.Read);
                // The buffer is sized to the whole file, so one Read usually fills it; a
                // zero-length file gives an empty array.
                byte[] buffer = new byte[myStr.Length];

                using (MemoryStream memoryStream = new MemoryStream())
                {
                    int read;
                    while ((read = myStr.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        memoryStream.Write(buffer, 0, read);
                    }
                    // The buffer is replaced by the stream's contents, so the array returned is
                    // exactly as long as the bytes read.
                    buffer = memoryStream.ToArray();
                }

                myStr.Dispose();
                return buffer;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// The file is read as UTF-8 and rewritten in code page 1252, under an ISO-8859-1
        /// declaration.
        /// </summary>
        public static void ChangeEncodingToAnsi(string tcfilepath)
        {
           
            Encoding utf8NoBom = new UTF8Encoding(false);
            Encoding convert = Encoding.GetEncoding(1252);
            // Parsing needs well-formed XML, otherwise XDocument.Parse throws and the file is left
            // unchanged.
            string profileFileContent = File.ReadAllText(tcfilepath, utf8NoBom);
            var xDoc = XDocument.Parse(profileFileContent);
            // XDocument.ToString leaves out the XML declaration, so one matching the new encoding
            // is written ahead of the content.
            File.WriteAllText(tcfilepath, "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>" + Environment.NewLine + xDoc.ToString(), convert);
        }
        #endregion
    }
}
