using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Data;
using System.IO;
using System.Data.Common;
using Model;
using System.Reflection;

namespace DAL
{
    public static partial class DALHelper
    {
        /// <summary>
        /// The reader is only valid while the delegate runs; it must not be kept afterwards.
        /// </summary>
        public delegate void BorrowReader(DbDataReader reader);

        /// <summary>
        /// Method that executes the underlying DataReader associated with the command and invokes 
        /// a delegate argument that can read this wrapped DataReader.
        /// </summary>
        /// <remarks>
        /// This method ensures that the wrapper is properly disposed even if the delegate doesn't
        /// encapsulate the reading in a using statement.
        /// </remarks>
        /// <param name="command">Command that contains all the information to execute query.</param>
        /// <param name="reader">Delegate that encapsulates the process of reading the DataReader.</param>
        internal static void BorrowDataReader(this Database db, DbCommand command, BorrowReader reader)
        {
            // Relies on ExecuteReader returning a DataReaderWrapper. Disposing the wrapper after
            // the delegate returns closes the reader.
            using (DataReaderWrapper dataReader = db.ExecuteReader(command) as DataReaderWrapper)
            {
                DbDataReader innerDataReader = dataReader.InnerReader as DbDataReader;
                reader(innerDataReader);
            }
        }

        /// <summary>
        /// The reader is left open. Closing it, and managing the command's connection, is up to the
        /// caller or the delegate.
        /// </summary>
        internal static void BorrowDataReader(DbCommand command, BorrowReader reader)
        {
            DbDataReader innerDataReader = command.ExecuteReader();
            reader(innerDataReader);
        }

        /// <summary>
        /// Skips nextResultCount result sets first. For example, 2 makes the delegate start on the
        /// third result set, and 0 behaves like the first overload.
        /// </summary>
        internal static void BorrowDataReader(this Database db, DbCommand command, BorrowReader reader, int nextResultCount)
        {
            using (DataReaderWrapper dataReader = db.ExecuteReader(command) as DataReaderWrapper)
            {
                DbDataReader innerDataReader = dataReader.InnerReader as DbDataReader;
                for (int i = 0; i < nextResultCount; i++)
                {
                    innerDataReader.NextResult();
                }
                reader(innerDataReader);
            }
        }

        /// <summary>
        /// Appends to tmp\&lt;_File&gt;.txt and creates the file if it is missing. ".txt" is added
        /// here, so pass the name without an extension.
        /// </summary>
        public static void FileWrite(string _File, string Message)
        {
            using (StreamWriter writer = new StreamWriter(string.Format(@"{0}tmp\{1}.txt", bllBase.getDownloadPath(), _File), true))
            {
                writer.WriteLine(Message);
            }
        }

        /// <summary>
        /// A null or empty table writes no file. The table is renamed "TableException", replacing
        /// the caller's name. FileName must include its extension.
        /// </summary>
        public static void DataTableToXml(string FileName, DataTable _dataTable)
        {
            if (_dataTable != null && _dataTable.Rows.Count > 0)
            {
                _dataTable.TableName = "TableException";
                string tmpFileName = string.Format(@"{0}tmp\" + FileName, bllBase.getDownloadPath());
                _dataTable.WriteXml(tmpFileName, XmlWriteMode.WriteSchema);
            }
        }

        /// <summary>
        /// Unlike DataTableToXml, a DataSet is written even when its tables are empty.
        /// </summary>
        public static void DataSetToXml(string FileName, DataSet _dataSet)
        {
            if (_dataSet != null)
            {
                string tmpFileName = string.Format(@"{0}tmp\" + FileName, bllBase.getDownloadPath());
                _dataSet.WriteXml(tmpFileName, XmlWriteMode.WriteSchema);
            }
        }

        /// <summary>
        /// Creates vClassName from LDRakshakDll in the bin folder and invokes vMethodName by
        /// reflection. Every failure is rethrown with an "Error : " prefix, and vError is set to
        /// the same text.
        /// </summary>
        public static DataSet GetRakshakMethodDataSet(string vClassName, string vMethodName, object[] vParameters, out string vError)
        {
            DataSet dataTable = new DataSet();
            try
            {
                object vInstance = getAssemblyInstance(@"LDRakshakDll", vClassName, out vError);
                if (ErrorHelper.HasError(vError))
                    throw new Exception(vError);
                Type vInstanceType = vInstance.GetType();
                MethodInfo vMethodInfo = vInstanceType.GetMethod(vMethodName);
                object vReturnObject = vMethodInfo.Invoke(vInstance, vParameters);
                // The library reports failures through instance fields, so they can only be read
                // after Invoke returns.
                vError = GetRakshakErrorString(vInstanceType, vInstance, vMethodInfo);
                if (ErrorHelper.HasError(vError))
                    throw new Exception(vError);
                dataTable = (DataSet)vReturnObject;
            }
            catch (Exception ex)
            {
                vError = "Error : " + ex.Message;
                throw new Exception(vError);
            }
            return RemoveSpaceFromColumnName(dataTable);
        }

        /// <summary>
        /// Remove space from colum name.
        /// </summary>
        public static DataSet RemoveSpaceFromColumnName(this DataSet vDataSet)
        {
            if (vDataSet == null)
                return vDataSet;
            if (vDataSet.Tables.Count > 0)
            {
                foreach (DataTable table in vDataSet.Tables)
                {
                    if(table != null && table.Rows.Count > 0)
                    {
                        string[] orginalColNames = GetColumnNames(table);
                        for (int ctr = 0; ctr < table.Columns.Count; ctr++)
                        {
                            DataColumn column = table.Columns[ctr];
                            if (column.ColumnName.Contains(" "))
                            {
                                string newColName = column.ColumnName.Replace(" ", "");
                                table.Columns[ctr].ColumnName = newColName;
                            }
                        }
                    }
                }
            }
            return vDataSet;
        }

        /// <summary>
        /// Method to invoke error , 
        /// if error return error. to check error -- we put data in error variable
        /// if data found return empty
        /// </summary>
        public static string GetRakshakErrorString(Type vType, object vInstance, MethodInfo vMethodInfo)
                {
                    string error = string.Empty;
                    FieldInfo[] fieldInfoList = vType.GetFields();
                    for (int fieldIndex = 0; fieldIndex < fieldInfoList.Length - 1; fieldIndex++)
                    {
                        if (vMethodInfo.Name == "getMasterContractsEasipass360" && fieldInfoList[fieldIndex].Name == "gcErrormessage")
                        {
                            error = Convert.ToString(fieldInfoList[fieldIndex].GetValue(vInstance));
                            break;
                        }
                        else if (vMethodInfo.Name == "getMasterContractsALLPAY" && fieldInfoList[fieldIndex].Name == "gcErrormessage")
                        {
                            error = Convert.ToString(fieldInfoList[fieldIndex].GetValue(vInstance));
                            break;
                        }
                        else if (vMethodInfo.Name == "ExportTaxInvoiceStatement" && fieldInfoList[fieldIndex].Name == "goLDConnBank")
                        {
                            error = Convert.ToString(fieldInfoList[fieldIndex].GetValue(vInstance));
                            break;
                        }
                        else if (vMethodInfo.Name == "getInspection" && fieldInfoList[fieldIndex].Name == "gcErrormessage")
                        {
                            error = Convert.ToString(fieldInfoList[fieldIndex].GetValue(vInstance));
                            break;
                        }
                    }
                    return error;
                }

        /// <summary>
        /// A blank library name returns null with vError left empty. CreateInstance ignores case
        /// but needs the namespace-qualified type name, and returns null when the type is not
        /// found.
        /// </summary>
        public static object getAssemblyInstance(string vLibraryName, string vCreateInstance, out string vError)
        {
            vError = string.Empty;
            if (string.IsNullOrWhiteSpace(vLibraryName))
                return null;
            string dllPath = System.Web.Hosting.HostingEnvironment.ApplicationPhysicalPath + @"bin\" + vLibraryName.Trim() + ".dll";
            // Throws before the try block, so this exception reaches the caller.
            if(!File.Exists(dllPath)) throw new Exception(vLibraryName+ " was found in the below physical path- "+dllPath+"\n Contact your IT Support Team");
            object runTimeInstances = null;
            try
            {
                if (!File.Exists(dllPath))
                {
                    vError = "Unable to load " + vLibraryName.Trim() + @" library.\n Contact your IT Support Team";
                    throw new Exception(vError);
                }
                if (File.Exists(dllPath))
                {
                    Assembly dllLibrary = Assembly.LoadFile(dllPath);
                    runTimeInstances = dllLibrary.CreateInstance(vCreateInstance, true);
                    vError = string.Empty;
                }
            }
            catch (Exception) { }
            return runTimeInstances;
        }

        public static string[] GetColumnNames(this DataTable vDataTable)
        {
            string[] columnNames = new string[vDataTable.Columns.Count];
            for (int i = 0; i < vDataTable.Columns.Count; i++)
            {
                columnNames[i] = vDataTable.Columns[i].ColumnName;
            }
            return columnNames;
        }

        /// <summary>
        /// Remove space from colum name.
        /// </summary>
        public static DataTable RemoveSpaceFromColumnName(this DataTable vDataTable)
        {
            string[] orginalColNames = GetColumnNames(vDataTable);

            for (int ctr = 0; ctr < vDataTable.Columns.Count; ctr++)
            {
                DataColumn column = vDataTable.Columns[ctr];
                if (column.ColumnName.Contains(" "))
                {
                    string newColName = column.ColumnName.Replace(" ", "");
                    vDataTable.Columns[ctr].ColumnName = newColName;
                }
            }
            return vDataTable;
        }

        /// <summary>
        /// Returns true when any active row matches the file type, the date and the lowercased file
        /// name. Quotes are doubled before embedding. A null vFileType counts as empty, but a null
        /// vFileName throws.
        /// </summary>
        public static bool CheckIsFileImported(modUser vCurrentUser, string vFileType, DateTime vTransactionDate, string vFileName)
        {
            bool returnValue = false;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("Select NoOfRecords from mitrade..LDRelExpenseData(nolock) ");
            sb.Append(" Where Active = 'Y' ");
            sb.AppendFormat(" And LDRelExpenseData_RelFileType = '{0}' ", (vFileType ?? string.Empty).Replace("'", "''"));
            // The date is embedded using DateTime.ToString() under the thread culture, so the
            // server culture decides the format the database has to parse.
            sb.AppendFormat(" And LDRelExpenseData_TransDate = '{0}' ", vTransactionDate);
            sb.AppendFormat(" And LDRelExpenseData_FileName = '{0}' ", vFileName.ToLower().Replace("'", "''"));
            System.Data.DataTable dt = new dalLDClassLibrary(vCurrentUser).LD_DataTable(sb.ToString(), true);
            if (dt != null && dt.Rows.Count > 0)
                returnValue = true;
            return returnValue;
        }
    }
}
namespace DAL.Utility
{
    internal class StringDecoder
    {
        public StringDecoder() { }
        /// <summary>
        /// An empty tcText throws at Substring(0, 1).
        /// </summary>
        public string Decode(string tcText, int tnCapitalize)
        {
            string functionReturnValue = null;
            string sInput = null;
            string vUpperChr = null;
            int lngPosition = 0;
            int lngLength = 0;
            int lngX = 0;
            string strWord = null;
            int vCharCode = 0;
            string vChar = null;
            sInput = "aàbcçdeèéêfghiìíîjklmnoòóôpqrstuùúvwxyz";
            vUpperChr = "AÀBCÇDEÈÉÊFGHIÌÍÎJKLMNOÔÒÓPQRSTUÙÛVWXYZ";
            // The first character only sets the starting offset and is not copied to the output.
            // It is matched case-sensitively. If it is not found, the doubled alphabet is used
            // from its start.
            lngPosition = Microsoft.VisualBasic.Strings.InStr(sInput, (tcText.Substring(0, 1)), Microsoft.VisualBasic.CompareMethod.Binary);
            sInput = sInput + sInput;
            if (lngPosition > 0)
            {
                sInput = sInput.Substring((lngPosition - 1), 59);
            }
            functionReturnValue = "";
            lngLength = Microsoft.VisualBasic.Strings.Len(tcText) - 1;
            for (lngX = 1; lngX <= lngLength; lngX++)
            {
                strWord = Microsoft.VisualBasic.Strings.UCase(tcText.Substring(lngX, 1));
                vCharCode = Microsoft.VisualBasic.Strings.InStr(vUpperChr, strWord, Microsoft.VisualBasic.CompareMethod.Binary);
                if (vCharCode != 0)
                {
                    vChar = (sInput.Substring((vCharCode - 1), 1));
                }
                else
                {
                    // Characters not found in vUpperChr pass through unchanged, in upper case.
                    vChar = strWord;
                }
                functionReturnValue = functionReturnValue + (vChar);
            }
            // The result is converted to proper case.
            functionReturnValue = Microsoft.VisualBasic.Strings.StrConv(functionReturnValue, Microsoft.VisualBasic.VbStrConv.ProperCase, 0);
            return functionReturnValue;
        }
    }
}
