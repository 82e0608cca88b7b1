/*
 * Fetches stock limit details and cash/bank register entries for a user through external library
 * objects, and exports the register to a text file. The shared goLdcommon context is connected in
 * the constructor and passed into each library call. The libraries report failures by leaving text
 * in gcErrormessage, and each public wrapper turns that text into an exception. Stock limit
 * details are saved as an XML file with its schema in the download folder. The export overload in
 * this class reads a table back from such an XML file and writes it as pipe-delimited lines.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.SqlClient;
using Model;

using Microsoft.VisualBasic;
using Microsoft.Win32;



using System.Text.RegularExpressions;


using System.IO;

using System.Reflection;


using Oracle.ManagedDataAccess.Client;
using Microsoft.Practices.EnterpriseLibrary.Data.Oracle;


namespace DAL
{
    /// <summary>
    /// One connection context belongs to each instance. The string-path ExportInspBookofAccounts
    /// passes it to DBConnection.Kill in its finally block, so any call made after that on the same
    /// instance uses a context that has already been killed.
    /// </summary>
    public class dalStockLimit
    {
        #region Properties
        /// <summary>
        /// getInspBookofAccounts temporarily overwrites FinancialYear on this object, so the
        /// caller's user object is changed while that call runs.
        /// </summary>
        public Model.modUser CurrUserObj { get; set; }
        
        public static Database currentDatabase { get; set; }
        public static Microsoft.Practices.EnterpriseLibrary.Data.Oracle.OracleDatabase currentOracleDatabase { get; set; }
        #endregion Properties


        /// <summary>
        /// Library calls report errors through gcErrormessage on this context instead of throwing.
        /// </summary>
        Ldcommon.ldclasslibrary goLdcommon = null;

        public dalStockLimit(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            goLdcommon = new Ldcommon.ldclasslibrary();               

            // The string that Initconnection returns is not checked here. A failed connection only
            // becomes visible later, through gcErrormessage or the connection state.
            DBConnection.Initconnection(CurrUserObj, goLdcommon,"");
           
        }
        #region StockLimitApproval Validations

        /// <summary>
        /// lcXmlFileName is assigned only on success and holds the bare file name, without the
        /// folder or the ".xml" extension.
        /// </summary>
        public DataTable getStockLimitDetails(DateTime tdTransactionDate,out string lcXmlFileName)
        {
            DataTable dt = new DataTable();
            string tcDownloadpath = "";
            try
            {      
                string lcCriteria = "Stock Limit Details " + tdTransactionDate.ToString("dd-MMM-yyyy") + " Completed";
                dalLDClassLibrary loDalLDClassLibrary = new dalLDClassLibrary(CurrUserObj);
                // The history entry is written before the fetch, so it is recorded even when the
                // fetch fails.
                loDalLDClassLibrary.OptionHistory("Stock Limit Details", lcCriteria, 2418, "Completed", "", "", 0, true);

                Stockacrosscategories.stkacross obj = new Stockacrosscategories.stkacross();
                // These two library instances are created fresh and are not passed to
                // Initconnection before use.
                Ldcommon.ldclasslibrary loAlderia = new Ldcommon.ldclasslibrary();
                Ldcommon.ldclasslibrary loLdmaster = new Ldcommon.ldclasslibrary();
                dt = obj.getStockLimitDetails(tdTransactionDate, goLdcommon, loAlderia, loLdmaster);

                string lcErrMsg = goLdcommon.gcErrormessage;

                // Without this check, the table would be written to XML and returned even though
                // the library reported an error.
                if (ErrorHelper.HasError(lcErrMsg))
                    throw new Exception(lcErrMsg);

                // The GUID suffix gives every call a distinct file, so concurrent requests do not
                // overwrite each other's output.
                string lcXmlFileName1 = "StockLimitDetails_" + System.Guid.NewGuid().ToString();                
                tcDownloadpath = bllBase.getDownloadPath();

                // DataTable.WriteXml needs a table name. WriteSchema stores the column
                // definitions, so ReadXml can rebuild the table later without a predefined schema.
                dt.TableName = "StockLimitDetails";
                // The folder and the name are joined without a separator, so getDownloadPath must
                // return a path that ends with one.
                dt.WriteXml(tcDownloadpath + lcXmlFileName1 + ".xml", XmlWriteMode.WriteSchema);
                lcXmlFileName = lcXmlFileName1;
                



                return dt;
            }
            finally
            {
               
            }

        }

        #endregion StockLimitApproval Validations

        #region Inspection of books of accounts
        /// <summary>
        /// To get entries from Cash/bank register corresponding to the Date range.
        /// </summary>
        /// <param name="tdStartDate">From Date </param>
        /// <param name="tdEndDate">To Date </param>
        /// <param name="PreFinancialYear">Pass financial year with yyyy-yyyy format apart from current year </param>
        /// <returns></returns>
        public DataTable getInspBookofAccounts(DateTime tdStartDate, DateTime tdEndDate,string PreFinancialYear)
        {
            DataTable dt = new DataTable();
           
            try
            {
                string lcCriteria = "Inspection of Books Of Accounts - From " + tdStartDate.ToString("dd-MMM-yyyy") + " To " + tdEndDate.ToString("dd-MMM-yyyy") + " Completed";
                dalLDClassLibrary loDalLDClassLibrary = new dalLDClassLibrary(CurrUserObj);
                loDalLDClassLibrary.OptionHistory("I/B/A", lcCriteria, 4, "Completed", "", "", 0, true);


                // The current year is saved here so that both the user and the context can be
                // switched back after the query.
                string lcFinancialyear = CurrUserObj.FinancialYear;

                // The connection is switched only when a non-blank year different from the current
                // one is passed. An empty value or the same year keeps the existing connection.
                if (!string.IsNullOrWhiteSpace(PreFinancialYear) && PreFinancialYear!=CurrUserObj.FinancialYear)               
                {
                    string lcDataString = CurrUserObj.DataString;
                    CurrUserObj.FinancialYear = PreFinancialYear;
                    // Initconnection reconnects goLdcommon using the year that was just placed on
                    // CurrUserObj.
                    string lcErrMsg = DBConnection.Initconnection(CurrUserObj, goLdcommon,"");
                    if (ErrorHelper.HasError(lcErrMsg))
                    {
                        // If the switch fails, the year is restored on both the user and the
                        // context, and the original year is reconnected before throwing. This
                        // leaves the instance on its starting year.
                        CurrUserObj.FinancialYear = lcFinancialyear;
                        goLdcommon.gcFinancialyear = lcFinancialyear;
                        DBConnection.Initconnection(CurrUserObj, goLdcommon, "");
                        throw new Exception(lcErrMsg);
                    }

                }
                                
                Inspection.Inspectionofbooksofaccounts obj = new Inspection.Inspectionofbooksofaccounts();                                
                // The register is read from whichever year goLdcommon is currently connected to.
                dt = obj.getCashBankRegister(tdStartDate, tdEndDate, goLdcommon);

                goLdcommon.gcFinancialyear=lcFinancialyear;
                CurrUserObj.FinancialYear = lcFinancialyear;
                
                string lcErrmsg = goLdcommon.gcErrormessage;
                // The comparison uses the saved year because CurrUserObj.FinancialYear has already
                // been restored. A reconnect happens only if the earlier switch took place.
                if (!string.IsNullOrWhiteSpace(PreFinancialYear) && PreFinancialYear != lcFinancialyear)
                    DBConnection.Initconnection(CurrUserObj, goLdcommon, "");
                // The error is raised only after the reconnect, so the context is back on the
                // original year when the exception leaves this method.
                if (ErrorHelper.HasError(lcErrmsg))
                    throw new Exception(lcErrmsg);



                return dt;
            }
            finally
            {
              
            }
        }

        /// <summary>
        /// This wrapper logs the export, then calls the export in the Inspection library rather
        /// than the overload below. Its finally block always kills the context, on success and on
        /// failure alike.
        /// </summary>
        public string ExportInspBookofAccounts(string tcFilepath, string tcxmlfilename, out string tcBookAcFile)
        {

            string lcResult = string.Empty;
         
            try
            {
                string lcCriteria = "Inspection of Books Of Accounts - Export Completed";
                dalLDClassLibrary loDalLDClassLibrary = new dalLDClassLibrary(CurrUserObj);
                loDalLDClassLibrary.OptionHistory("I/B/A", lcCriteria, 4, "Completed", "", "", 0, true);

                Inspection.Inspectionofbooksofaccounts obj = new Inspection.Inspectionofbooksofaccounts();
                lcResult = obj.ExportInspBookofAccounts(goLdcommon, tcFilepath, tcxmlfilename, out tcBookAcFile);


                string lcErrmsg = goLdcommon.gcErrormessage;
                if (ErrorHelper.HasError(lcErrmsg))
                    throw new Exception(lcErrmsg);

                return lcResult;
            }
            finally
            {
                DBConnection.Kill(goLdcommon);
            }
        }

        /// <summary>
        /// This will export data to .txt file.
        /// </summary>
        /// <param name="loLdcommon">Object of ldcommon</param>
        /// <param name="tcFilepath">path to store text file</param>
        /// <param name="tcXmlfilename">calling methods data tables in xml format</param>
        /// <param name="tcExportfile">Returns the exported txt file path</param>
        /// <returns></returns>
        public string ExportInspBookofAccounts(Ldcommon.ldclasslibrary loLdcommon, string tcFilepath, string tcXmlfilename, out string tcExportfile)
        {
            // Every failure path returns null with tcExportfile left null. The reason is left in
            // gcErrormessage instead of being thrown.
            tcExportfile = null;
            DataTable dtTable = new DataTable();
            StreamWriter loStreamw = null;
            string lcFilepath, lcExportFile;
            int lnLoop;
            try
            {                
                lcFilepath = string.Empty;

                // An open connection is required even though the export only reads a local XML
                // file.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Connection String not found";
                    return null;
                }

                // A 32-bit process running on a 64-bit OS is rejected, and the connection is
                // closed before returning.
                if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
                {

                    loLdcommon.gcErrormessage = "Error in WindowsForm. Instead of x32 target need to select x64 target to debug in Visual Studio IDE";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // tcXmlfilename must be a full path that includes the extension, because it is
                // passed directly to File.Exists and ReadXml.
                if (!File.Exists(tcXmlfilename))
                {
                    loLdcommon.gcErrormessage = "File " + tcXmlfilename.Trim() + " Not Found";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // The columns come from the schema embedded in the file. If any column named in
                // the loop below is missing, the row access throws and the catch block handles it.
                dtTable.ReadXml(tcXmlfilename);

                // A blank path falls back to the temp folder, which ends with a separator. A
                // supplied path is concatenated directly, so it must end with one too.
                if (tcFilepath.Trim() == "")
                {
                    lcFilepath = System.IO.Path.GetTempPath();
                }
                else
                {
                    lcFilepath = tcFilepath.Trim();
                }

                //File path and Name                             
                lcExportFile = lcFilepath + "IBA_" + loLdcommon.gcUserid.Trim() + "bookofaccounts" + DateTime.Now.ToString("ddmmyyyy_hhmmss") + ".txt";
                // The file name is "IBA_", then the trimmed user id, then "bookofaccounts", then a
                // timestamp, then ".txt". The file is created or overwritten.
                loStreamw = new StreamWriter(lcExportFile);

                for (lnLoop = 0; lnLoop <= dtTable.Rows.Count - 1; lnLoop++)
                {
                    loStreamw.WriteLine(
                            Convert.ToDateTime(dtTable.Rows[lnLoop]["Voucherdate"]).ToString("dd-MM-yyyy").Trim() + "|" +
                            (string.IsNullOrEmpty(Convert.ToString(dtTable.Rows[lnLoop]["Instdate"])) == true ? string.Empty : Convert.ToDateTime(dtTable.Rows[lnLoop]["Instdate"]).ToString("dd-MM-yyyy").Trim()) + "|" +
                            Convert.ToString(dtTable.Rows[lnLoop]["Instnumber"]).Trim() + "|" +
                            Convert.ToString(dtTable.Rows[lnLoop]["Voucher"]).Trim() + "|" +
                            Convert.ToString(dtTable.Rows[lnLoop]["Bank"]).Trim() + "|" +
                            Convert.ToString(dtTable.Rows[lnLoop]["otherbank"]).Trim() + "|" +
                            Convert.ToString(dtTable.Rows[lnLoop]["vouchertype"]).Trim() + "|" +
                            Convert.ToString(dtTable.Rows[lnLoop]["Naration"]).Trim() + "|" +
                            Convert.ToString(dtTable.Rows[lnLoop]["Refnumber"]).Trim() + "|" +
                            Convert.ToString(dtTable.Rows[lnLoop]["Currency"]).Trim() + "|" +
                            Convert.ToString(dtTable.Rows[lnLoop]["Particulars"]).Trim() + "|" +
                            Convert.ToDouble(dtTable.Rows[lnLoop]["Fcamount"]).ToString().Trim() + "|" +
                            Convert.ToDouble(dtTable.Rows[lnLoop]["Dramt"]).ToString().Trim() + "|" +
                            Convert.ToDouble(dtTable.Rows[lnLoop]["Cramt"]).ToString().Trim() + "|" +
                            Convert.ToDouble(dtTable.Rows[lnLoop]["Balance"]).ToString().Trim());
                }


                // Closing the writer flushes buffered lines, so the file is complete before its
                // path is returned.
                if (loStreamw != null)
                {
                    loStreamw.Close();
                }
              
                tcExportfile = lcExportFile;
                // "Completed" and the export path are returned together, and only when every row
                // has been written.
                return "Completed";

            }
            catch (Exception loEx)
            {
                // The line number stays 0 unless the stack trace ends with ":line N" at a position
                // after its start. Without debug symbols there is no ":line" text at all.
                int lnLineNumber = 0;

                if (Regex.IsMatch(loEx.StackTrace, @":line \d+$"))
                {
                    if (Regex.Match(loEx.StackTrace, @":line \d+$").Index > 0)
                    {
                        lnLineNumber = Convert.ToInt32(loEx.StackTrace.Substring(loEx.StackTrace.IndexOf(":line ", 0) + ":line ".Length));
                    }
                }
                // The message combines the exception text, this class name and the method name
                // reported by MethodBase.
                loLdcommon.gcErrormessage = "Error : " + loEx.Message + Environment.NewLine + "dalStockLimit." + MethodBase.GetCurrentMethod().Name + " , Line No - " + lnLineNumber;

                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, loEx.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, "");

                // The catch block logs the error, closes the connection if it is still open, and
                // returns null, so the caller sees failure only through the null result and
                // gcErrormessage.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return null;
            }
        }

        #endregion
       
    }
}
