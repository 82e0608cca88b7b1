using System;
using System.Data.Common;
using System.Text;
using System.Data;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.Hosting;
using Model;

using Microsoft.Practices.EnterpriseLibrary.Data;
namespace DAL
{
    /// <summary>
    /// A helper class for DataAccessLayer that serves as a wrapper around the EnterpriseLibrary Core Data Access Modules
    /// </summary>
    /// <cite>DALHelper</cite>
    public static partial class DALHelper
    {
        /// <summary>
        /// A Delegate that gets a Database Reader as the argument, and does some operations
        /// </summary>
        /// <param name="reader">The Reader reference that will be entrusted with the operation</param>
        public delegate void BorrowReader(DbDataReader reader);

        /// <summary>
        /// Borrow a reader from the Connection Pool (not sure if this is apt term) and serve the reader, a.k.a. do operation on it, and then make sure you close the reader
        /// </summary>
        /// <param name="database">The database object to execute the operation through</param>
        /// <param name="dbCommand">The Database Command containing the name of the command and the parameter values etc</param>
        /// <param name="borrowReader">The Delegate to customize the operations performed on the DatabaseReader</param>
        internal static void BorrowDatabaseReader(this Database database, DbCommand dbCommand, BorrowReader borrowReader)
        {
            // Enterprise Library wraps the provider reader in DataReaderWrapper. The delegate
            // receives the inner DbDataReader, and disposing the wrapper closes the reader once
            // the delegate returns, even if the delegate throws.
            using (DataReaderWrapper wrapper = database.ExecuteReader(dbCommand) as DataReaderWrapper)
            {
                DbDataReader reader = wrapper.InnerReader as DbDataReader;
                borrowReader.Invoke(reader);
            }
        }
        /// <summary>
        /// This runs on the command's own connection, which must already be open. The reader is not
        /// disposed here, so closing it falls to the caller.
        /// </summary>
        internal static void BorrowDatabaseReader(DbCommand dbCommand, BorrowReader borrowReader)
        {
            DbDataReader reader = dbCommand.ExecuteReader();
            borrowReader.Invoke(reader);
        }

        /// <summary>
        /// Borrow a reader from the Connection Pool and serve the reader after skipping the given number of result sets, and then make sure you close the reader
        /// </summary>
        /// <param name="database">The database object to execute the operation through</param>
        /// <param name="dbCommand">The Database Command containing the name of the command and the parameter values etc</param>
        /// <param name="borrowReader">The Delegate to customize the operations performed on the DatabaseReader</param>
        /// <param name="repeatCount">The number of result sets to skip before the BorrowReader function is called</param>
        internal static void BorrowDatabaseReader(this Database database, DbCommand dbCommand, BorrowReader borrowReader, int repeatCount)
        {
            using (DataReaderWrapper wrapper = database.ExecuteReader(dbCommand) as DataReaderWrapper)
            {
                DbDataReader reader = wrapper.InnerReader as DbDataReader;
                // A repeatCount of 0 or less hands over the first result set. Example: repeatCount
                // 2 gives the delegate the third result set.
                for (int reads = 0; reads < repeatCount; reads++)
                {
                    reader.NextResult();
                }
                borrowReader.Invoke(reader);
            }
        }

        /// <summary>
        /// Creates or opens a text file by the name specified in the _File and writes the Message to it.
        /// </summary>
        /// <param name="_File"> The File Name to which the Message will be written</param>
        /// <param name="Message"> The Message that needs to be written into the File</param>
        public static void FileWrite(string _File, string Message)
        {
            // The true argument means append. The file is created if it does not exist, and each
            // call adds one line.
            using (StreamWriter SW = new StreamWriter(String.Format("{0}{1}", bllBase.getDownloadPath(), _File), true))
            {
                SW.WriteLine(Message);
            }
        }

        /// <summary>
        /// Writes the DataTable with its schema into an Xml file when it has rows.
        /// </summary>
        /// <param name="FileName"> The File Name to which the Xml will be written</param>
        /// <param name="_dataTable"> The DataTable that needs to be written into Xml</param>
        public static void DataTableToXml(string FileName, DataTable _dataTable)
        {
            // A null or empty table writes no file, so an earlier file with the same name stays as
            // it was.
            if (_dataTable != null && _dataTable.Rows.Count > 0)
            {
                _dataTable.TableName = "tblData";
                string tcFilename = String.Format(@"{0}ApplicationFile\" + FileName, bllBase.getDownloadPath());
                _dataTable.WriteXml(tcFilename, XmlWriteMode.WriteSchema);
            }
        }
        /// <summary>
        /// Writes the DataSet with its schema into an Xml file.
        /// </summary>
        /// <param name="FileName"> The File Name to which the Xml will be written</param>
        /// <param name="_dataSet"> The DataSet that needs to be written into Xml</param>
        public static void DataSetToXml(string FileName, DataSet _dataSet)
        {
            // Unlike DataTableToXml, a DataSet is written even when none of its tables has rows.
            if (_dataSet != null)
            {
                string tcFilename = String.Format(@"{0}ApplicationFile\" + FileName, bllBase.getDownloadPath());
                _dataSet.WriteXml(tcFilename, XmlWriteMode.WriteSchema);
            }
        }

        /// <summary>
        /// Loads the protection library by reflection, calls a public method by name, then reads
        /// its error text from a public field. Any failure reaches the caller as an exception whose
        /// message starts with "&lt; System Error &gt; ".
        /// </summary>
        public static DataSet GetRakshakMethodDataSet(string vClassName, string vMethodName, object[] vParameters, out string vError)
        {
            DataSet returnDataSet = new DataSet();

            try
            {
                object instance = getAssemblyInstance("LDRakshakDll.dll", vClassName, out vError);

                if (ErrorHelper.HasError(vError)) throw new Exception(vError);

                Type type = instance.GetType();

                // GetMethod matches by name only. Overloads with the same name raise
                // AmbiguousMatchException, and a missing method gives null, so Invoke fails. Both
                // failures end up in the catch below.
                MethodInfo mInfo = type.GetMethod(vMethodName);
                object result = mInfo.Invoke(instance, vParameters);

                // The library reports errors through fields instead of throwing, so the field tied
                // to the called method is read after Invoke.
                vError = GetRakshakErrorString(type, instance, mInfo); //Call the Fetch errormessage there

                if (ErrorHelper.HasError(vError)) throw new Exception(vError);

                // A result that is not a DataSet fails this cast. A null result stays null, and
                // RemoveSpaceFromColumnName passes null through.
                returnDataSet = (DataSet)result;
            }
            catch (Exception ex)
            {
                // Errors thrown inside the try also pass through here, so their text gets this
                // prefix once.
                vError = "< System Error > " + ex.Message;
                throw new Exception(vError);
            }

            return returnDataSet.RemoveSpaceFromColumnName();
        }

        /// <summary>
        /// Remove spaces from the column names of every table holding rows
        /// </summary>
        /// <param name="vDataSet"></param>
        /// <returns></returns>
        public static DataSet RemoveSpaceFromColumnName(this DataSet vDataSet)
        {
            // Null is returned as is. Tables without rows keep their column names.
            if ((vDataSet == null)) return vDataSet;

            if (vDataSet.Tables.Count > 0)
            {
                foreach (DataTable dr in vDataSet.Tables)
                {
                    if ( (dr != null) && (dr.Rows.Count > 0))
                    {
                        string[] tcColumnNames = dr.GetColumnNames();
                        for (int cs = 0; cs < dr.Columns.Count; cs++)
                        {
                            DataColumn column = dr.Columns[cs];


                            // Only the space character is removed, so "Client Code" becomes
                            // "ClientCode". If the new name matches an existing column,
                            // DataColumnCollection throws DuplicateNameException.
                            if (column.ColumnName.Contains(" "))
                            {
                                string trimedColumn = column.ColumnName.Replace(" ", "");
                                dr.Columns[cs].ColumnName = trimedColumn;
                            }
                        }
                    }
                }
            }

            return vDataSet;
        }

        /// <summary>
        /// Four method names each map to one error field. If no method and field pair matches, the
        /// default contact text is returned.
        /// </summary>
        public static string GetRakshakErrorString(Type vType, object vInstance, MethodInfo vMethodInfo)
        {
            string tcContactInfo = "SOFTWARE : SAMPLE SOFTWARE SERVICES LTD, 1 EXAMPLE ROAD, EXAMPLE CITY-000000. TEL: 000-00000000. CELL : +00 0000000000 ";

            // GetFields with no binding flags returns public fields only, so an error held in a
            // non-public field is never read.
            FieldInfo[] myfields = vType.GetFields();                    //get all field using reflection 

            for (int i = 0; i < myfields.Length - 1; i++)
            {
                if (vMethodInfo.Name == "fetchlicense" && myfields[i].Name == "errormessage1")
                {
                    // Convert.ToString turns a null field value into an empty string.
                    tcContactInfo = Convert.ToString(myfields[i].GetValue(vInstance));
                    break;
                }
                else if (vMethodInfo.Name == "getMLFusion_ERROR" && myfields[i].Name == "goLdlibrary_PulibFusion_errormessage")
                {
                    tcContactInfo = Convert.ToString(myfields[i].GetValue(vInstance));
                    break;
                }
                else if (vMethodInfo.Name == "LoggProcess" && myfields[i].Name == "oLdCommonLoss_ErrorMessage")
                {
                    tcContactInfo = Convert.ToString(myfields[i].GetValue(vInstance));
                    break;
                }
                else if (vMethodInfo.Name == "dropTablePV" && myfields[i].Name == "rcprocerrmsg")
                {
                    tcContactInfo = Convert.ToString(myfields[i].GetValue(vInstance));
                    break;
                }
            }
            return tcContactInfo;

        }

        /// <summary>
        /// Returns null for a blank library name. A file missing at the built path throws before
        /// the try block.
        /// </summary>
        public static object getAssemblyInstance(string vLibraryName, string vCreateInstance, out string vError)
        {
            vError = String.Empty;
            if (String.IsNullOrWhiteSpace(vLibraryName)) return null;

            // The path is the application root, then App_Code/DLL/, then the trimmed name, then
            // ".dll". Example: "Lib" becomes App_Code/DLL/Lib.dll under the root.
            string vLibraryPath = HostingEnvironment.ApplicationPhysicalPath + @"App_Code/DLL/" + vLibraryName.Trim() + ".dll";
            if (!File.Exists(vLibraryPath)) throw new Exception(vLibraryName + " does not exist in " + vLibraryPath + "Please place the Rakshak file or contact support.");

            object instance = null;

            try
            {
                if (!File.Exists(vLibraryPath))
                {
                    vError = "Dll file " + vLibraryName.Trim() + " not found at : ";
                    throw new Exception(vError);
                }
                else if (File.Exists(vLibraryPath))
                {
                    Assembly assembly = Assembly.LoadFile(vLibraryPath);
                    // With ignoreCase true the class name matches regardless of case.
                    // CreateInstance returns null when no such type exists.
                    instance = assembly.CreateInstance(vCreateInstance, true);
                    vError = String.Empty;
                }
            }
            catch (Exception)
            {

            }

            return instance;
        }

        /// <summary>
        /// Fetch Column Names from a DataTable.
        /// </summary>
        /// <param name="vDataTable">DataTable.</param>
        /// <returns>Array of String with Column Names.</returns>
        public static string[] GetColumnNames(this DataTable vDataTable)
        {
            // Column names are returned in column order. A table with no columns gives an empty
            // array.
            string[] columns = new string[vDataTable.Columns.Count];
            for (int colCount = 0; colCount < vDataTable.Columns.Count; colCount++)
            {
                columns[colCount] = vDataTable.Columns[colCount].ColumnName;
            }
            return columns;
        }

        /// <summary>
        /// Remove spaces from the column names of the table
        /// </summary>
        /// <param name="vDataTable"></param>
        /// <returns></returns>
        public static DataTable RemoveSpaceFromColumnName(this DataTable vDataTable)
        {
            string[] tcColumnNames = vDataTable.GetColumnNames();
            for (int cs = 0; cs < vDataTable.Columns.Count; cs++)
            {
                DataColumn column = vDataTable.Columns[cs];


                if (column.ColumnName.Contains(" "))
                {
                    string trimedColumn = column.ColumnName.Replace(" ", "");
                    vDataTable.Columns[cs].ColumnName = trimedColumn;
                }
            }
            return vDataTable;
        }

        /// <summary>
        /// Returns true when LDFILEIMPORTDETAILS has a row with this document type, transaction
        /// date and file name. A null or empty query result counts as not imported.
        /// </summary>
        public static bool CheckIsFileImported(modUser vCurrentUser, string vFileType, DateTime vTransactionDate, string vFileName)
        {
            bool lbreturnValue = false;

            StringBuilder mcCmd = new StringBuilder();

            // TOP 1 is enough because only the existence of a row matters.
            mcCmd.Append("SELECT TOP 1 RECORD_NO " );
            mcCmd.Append("FROM LDFILEIMPORTDETAILS ");
            // Single quotes are doubled so a value with an apostrophe stays inside the SQL
            // literal. A null type becomes ''.
            mcCmd.AppendFormat("WHERE DOCUMENT_TYPE = '{0}' ", (vFileType ?? String.Empty).Replace("'", "''"));
            mcCmd.AppendFormat("AND CONVERT(DATE, TRANSACTION_DATE, 103) = '{0}' ", vTransactionDate.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
            // The file name is lowercased and quote-escaped before the comparison. A null file
            // name throws NullReferenceException.
            mcCmd.AppendFormat("AND FILE_NAME = '{0}'  ", vFileName.ToLower().Replace("'", "''"));

            DataTable vCanFileImport = new dalLDClassLibrary(vCurrentUser).LD_DataTable(mcCmd.ToString(), true);

            if (vCanFileImport != null && vCanFileImport.Rows.Count > 0) lbreturnValue = true;

            return lbreturnValue;
        }
    }
}
