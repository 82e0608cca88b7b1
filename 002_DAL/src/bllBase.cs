using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Configuration;
using Model;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;

namespace DAL
{
    public partial class bllBase
    {

        #region [Methods]
        public bllBase()
        { }
        #region Changed ADD

        private static Random random = new Random();

        public static string String(object ColumnValue)
        {
            // Null and DBNull both convert to an empty string, so the first test already covers
            // them.
            if (Convert.ToString(ColumnValue).Trim() == string.Empty || ColumnValue == DBNull.Value)
                return string.Empty;
            else
                return Convert.ToString(ColumnValue).Trim();
        }
        #endregion
        /// <summary>
        /// Gets the config value from WAP/CACHEDB_DB
        /// </summary>
        /// <param name="currUser">Current User</param>
        /// <param name="_jparam">Desired Key in Database</param>
        /// <returns>Return Value from Database</returns>
        public static string WebConfigVal(Model.modUser currUser, string _jparam)
        {
            string _WebConfigVal = string.Empty;

            // The database is read whenever currUser is set, even when the app setting below wins.
            if (currUser != null)
                _WebConfigVal = new DAL.dalLDClassLibrary(currUser).getWebConfigColl(_jparam);

            // A non-blank app setting takes precedence over the database value. If neither exists,
            // the result is empty.
            if ((System.Configuration.ConfigurationManager.AppSettings[_jparam] != null) && (!string.IsNullOrWhiteSpace(System.Configuration.ConfigurationManager.AppSettings[_jparam])))

                return System.Configuration.ConfigurationManager.AppSettings[_jparam];
            else
                return _WebConfigVal;
        }
        /// <summary>
        /// Returns Data table for a JSON String 
        /// </summary>
        /// <param name="jsonString">Pass the Exact JSON String</param>
        /// <returns></returns>
        public static DataTable JsonStringToDataTable(string jsonString)
        {
            DataTable dt = new DataTable();

            // Every '[' and ']' is removed, even inside values, and objects are split on "},{", so
            // values must not contain that sequence. Null input throws; empty input fails as a
            // column-name error.
            string[] jsonStringArray = Regex.Split(jsonString.Replace("[", "").Replace("]", ""), "},{");

            List<string> ColumnsName = new List<string>();
            // Column names come only from the first object, because of the break below. Keys that
            // appear only in later objects are dropped.
            foreach (string jSA in jsonStringArray)
            {
                string[] jsonStringData = Regex.Split(jSA.Replace("{", "").Replace("}", ""), ",\"");
                foreach (string ColumnsNameData in jsonStringData)
                {
                    try
                    {
                        int idx = ColumnsNameData.IndexOf(":");
                        // idx - 1 drops the closing quote before the colon. For "a":"1" idx is 3,
                        // Substring(0, 2) is "a with its quote, and removing quotes leaves a.
                        string ColumnsNameString = ColumnsNameData.Substring(0, idx - 1).Replace("\"", "");
                        if (!ColumnsName.Contains(ColumnsNameString))
                        {
                            ColumnsName.Add(ColumnsNameString);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A fragment with no colon gives idx -1, which makes Substring throw; it
                        // is reported with the offending text.
                        throw new Exception(string.Format("Error Parsing Column Name : {0}", ColumnsNameData));
                    }
                }
                break;
            }

            foreach (string AddColumnName in ColumnsName)
            {
                dt.Columns.Add(AddColumnName.Trim());
            }

            foreach (string jSA in jsonStringArray)
            {
                // Fields are split on a comma followed by a quote, so a value containing that pair
                // is cut in two.
                string[] RowData = Regex.Split(jSA.Replace("{", "").Replace("}", ""), ",\"");
                DataRow nr = dt.NewRow();
                foreach (string rowData in RowData)
                {
                    try
                    {
                        int idx = rowData.IndexOf(":");
                        string RowColumns = rowData.Substring(0, idx - 1).Replace("\"", "");
                        // All quotes are stripped and every value is stored as a string, whatever
                        // its JSON type.
                        string RowDataString = rowData.Substring(idx + 1).Replace("\"", "");
                        nr[RowColumns.Trim()] = RowDataString;
                    }
                    catch (Exception ex)
                    {
                        // Unknown keys and fragments that cannot be parsed are skipped, leaving
                        // that cell empty.
                        continue;
                    }
                }
                dt.Rows.Add(nr);
            }

            return dt;
        }

        public static void WriteLog(string FileName, string Message, string FileExt = ".log")
        {
            // Appends a line, creating the file if it is missing.
            File.AppendAllText(getDownloadPath() + FileName + FileExt, Message + Environment.NewLine);
        }

        public static void WriteSinglelineLog(string FileName, string Message, string FileExt = ".log")
        {
            // Replaces the whole file with Message, adding no newline.
            File.WriteAllText(getDownloadPath() + FileName + FileExt, Message);
        }

        /// <summary>
        /// Gets the config value from WEB.CONFIG File
        /// </summary>
        /// <param name="_jparam">Desired Key in Web.Config</param>
        /// <returns>Return Value from Web.Config</returns>
        public static string WebConfigDirectVal(string _jparam)
        {
            string _WebConfigVal = string.Empty;

            if ((System.Configuration.ConfigurationManager.AppSettings[_jparam] != null) && (!string.IsNullOrWhiteSpace(System.Configuration.ConfigurationManager.AppSettings[_jparam])))

                return System.Configuration.ConfigurationManager.AppSettings[_jparam];
            else
                return _WebConfigVal;
        }

        /// <summary>
        /// Changes the Settlement No expression in the passed SQL
        /// </summary>
        /// <param name="SettleSt"></param>
        /// <param name="TableAlias"></param>
        /// <returns></returns>
        public static string ClearExchConvert(string SettleSt, String TableAlias)
        {
            string sOutput = SettleSt;

            // The alias is matched case-insensitively, and a null alias throws. Any other alias
            // rewrites bare SETTNO wherever it appears.
            if (TableAlias.ToUpper() == "C")
            {
                // Rewrites the settlement number as two characters starting 8 from the end, a
                // dash, then three starting 5 from the end. '12345678' becomes '12-456'.
                sOutput = sOutput.Replace("C.SETTNO", "SUBSTR(C.SETTNO,-8,2) COLLATE \"BINARY\" || '-' || SUBSTR(C.SETTNO,-5,3) COLLATE \"BINARY\"");
                sOutput = sOutput.Replace("=C.SETTNO", "= SUBSTR(C.SETTNO,-8,2) COLLATE \"BINARY\" || '-' || SUBSTR(C.SETTNO,-5,3) COLLATE \"BINARY\"");
                sOutput = Regex.Replace(sOutput, @"(?<!SUBSTR)\(C\.SETTNO", "(SUBSTR(C.SETTNO,-8,2) COLLATE \"BINARY\" || '-' || SUBSTR(C.SETTNO,-5,3) COLLATE \"BINARY\")");
            }
            else
            {
                sOutput = sOutput.Replace("SETTNO", "SUBSTR(SETTNO,-8,2) COLLATE \"BINARY\" || '-' || SUBSTR(SETTNO,-5,3) COLLATE \"BINARY\"");
                sOutput = sOutput.Replace("= SETTNO", "= SUBSTR(SETTNO,-8,2) COLLATE \"BINARY\" || '-' || SUBSTR(SETTNO,-5,3) COLLATE \"BINARY\"");
                sOutput = Regex.Replace(sOutput, @"(?<!SUBSTR)\(SETTNO", "(SUBSTR(SETTNO,-8,2) COLLATE \"BINARY\" || '-' || SUBSTR(SETTNO,-5,3) COLLATE \"BINARY\")");
            }

            return sOutput;
        }

        /// <summary>
        /// Convert a string containing slash into one containing - as seperator. This is done due to a non uniform enterprise library specification
		/// on the passed date format.
        /// </summary>
        /// <param name="dt">date to be parsed</param>
        /// <returns>parsed date</returns>
        public static DateTime ConvetDateSeperator(DateTime dt)
        {
            // dt.ToString() follows the current culture. When it shows a time, hours and minutes
            // are kept and seconds are dropped; otherwise only the date is kept.
            if (dt.ToString().Contains(" "))
                return System.DateTime.ParseExact(dt.ToString("MM-dd-yyyy HH:mm"), "MM-dd-yyyy HH:mm", new System.Globalization.CultureInfo("en-US"));
            else
                return System.DateTime.ParseExact(dt.ToString("MM-dd-yyyy"), "MM-dd-yyyy", new System.Globalization.CultureInfo("en-US"));
        }
        /// <summary>
        /// writes the string passed into the file passed
        /// </summary>
        /// <param name="_File">File Name</param>
        /// <param name="Message">Message to be logged</param>
        public static void FileWrite(string _File, string Message)
        {
            // Prefixes bllBaseLog_, adds no extension, and appends.
            using (StreamWriter r = new StreamWriter(string.Format(@"{0}bllBaseLog_{1}", getDownloadPath(), _File), true))
            {
                r.WriteLine(Message);
            }
        }

        #endregion
        #region [Extensions]

        /// <summary>
        /// Get the Integer Value corresponding to a database column
        /// </summary>
        /// <param name="ColumnValue">A Database Column Value</param>
        /// <returns>Returns an Integer Value if column Value is valid, else Zero</returns>
        public static int Int32(object ColumnValue)
        {
            // A non-numeric string throws instead of returning 0.
            if (Convert.ToString(ColumnValue).Trim() == string.Empty || ColumnValue == DBNull.Value)
                return 0;
            else
                return Convert.ToInt32(ColumnValue);
        }

        /// <summary>
        /// Get the Long Value corresponding to a database column
        /// </summary>
        /// <param name="ColumnValue">A Database Column Value</param>
        /// <returns>Returns a Long Value if column Value is valid, else Zero</returns>
        public static long Int64(object ColumnValue)
        {
            if (Convert.ToString(ColumnValue).Trim() == string.Empty || ColumnValue == DBNull.Value)
                return 0;
            else
                return Convert.ToInt64(ColumnValue);
        }

        /// <summary>
        /// Get the Byte array Value corresponding to a database column
        /// </summary>
        /// <param name="ColumnValue">A Database Column Value</param>
        /// <returns>Returns an byte array Value if column Value is valid, else NULL</returns>
        public static byte[] Byte(object ColumnValue)
        {
            if (Convert.ToString(ColumnValue).Trim() == string.Empty || ColumnValue == DBNull.Value)
                return null;
            else
                return (byte[])ColumnValue;
        }

        /// <summary>
        /// Get the Double Value corresponding to a database column
        /// </summary>
        /// <param name="ColumnValue">A Database Column Value</param>
        /// <returns>Returns a Double Value if column Value is valid, else Zero</returns>
        public static double Double(object ColumnValue)
        {
            if (Convert.ToString(ColumnValue).Trim() == string.Empty || ColumnValue == DBNull.Value)
                return 0;
            else
            {
                return Convert.ToDouble(ColumnValue);
            }
        }

        /// <summary>
        /// Get the DateTime Value corresponding to a database column
        /// </summary>
        /// <param name="vColumnname">A Database Column Value</param>
        /// <returns>Returns the DateTime Value, or an Empty DateTime if column Value is DBNull</returns>
        public static DateTime DateTime(object vColumnname)
        {
            if (!DBNull.Value.Equals(vColumnname))
            {
                try
                {
                    return Convert.ToDateTime(vColumnname);
                }
                catch (Exception ex)
                {
                    // Only reached when the value cannot be converted directly. A string not in
                    // MM-dd-yyyy form throws again here.
                    return System.DateTime.ParseExact(Convert.ToString(vColumnname), "MM-dd-yyyy", System.Globalization.CultureInfo.CurrentUICulture.DateTimeFormat);
                }
            }
            else
                return new DateTime();
        }

        /// <summary>
        /// Get the Boolean Value corresponding to a database column
        /// </summary>
        /// <param name="ColumnValue">A Database Column Value</param>
        /// <returns>Returns true if ColumnValue is valid else false</returns>
        public static bool Boolean(object ColumnValue)
        {
            // This reports presence, not truth: false, 0 or "N" all give true. Only null, DBNull
            // and the empty string give false, and unlike the others the value is not trimmed.
            return (Convert.ToString(ColumnValue) == string.Empty || ColumnValue == DBNull.Value) ? false : true;
        }
        #endregion
        #region Randon File Name Generator

        /// <summary>
        /// Sets the Random Filename, which comprises of a Random number and futher appends time
        /// </summary>
        public static string getFileName()
        {
            // A number from 1 to 999999, then the UTC time of day without separators, e.g.
            // 13:45:07.1234567 gives 48213_1345071234567.
            return string.Format("{0}_{1}", random.Next(1, 1000000), Convert.ToString(System.DateTime.UtcNow.TimeOfDay).Replace(".", "").Replace(":", ""));
        }

        /// <summary>
        /// Finds the download path
        /// </summary>
        /// <returns>Download Path</returns>
        public static string getDownloadPath()
        {
            // Callers append file names directly, so this relies on BaseDirectory ending with a
            // separator.
            return string.Format("{0}", AppDomain.CurrentDomain.BaseDirectory);
        }

        /// <summary>
        /// Folder the report files are written to: the same base directory as the downloads.
        /// </summary>
        public static string getOutputPath()
        {
            return getDownloadPath();
        }

        /// <summary>
        /// Folder for working and log files such as TransferFileLog.txt; ends with a separator.
        /// </summary>
        public static string getTempPath()
        {
            return Path.GetTempPath();
        }

        public static string getDownloadPathPath(string lcFileName)
        {
            // A blank name gives an empty string rather than the bare directory.
            if (!string.IsNullOrWhiteSpace(lcFileName))
                return string.Format("{0}{1}", AppDomain.CurrentDomain.BaseDirectory, lcFileName);
            else
                return "";
        }


        #endregion
    }
}
