/*
 * Builds a digital confirmation .dat file. Financedigitalclifilter logs the request, then has an
 * external finance statement produce the rows using the shared ldclasslibrary. It raises any error
 * that object reports and chooses the output path. It then hands the rows to DigitalDatFile, which
 * writes one line of quoted comma-separated values per row. The connection is opened in the
 * constructor and passed to DBConnection.Kill in Financedigitalclifilter's finally block.
 */
#region using

using System;
using System.Data;
using System.Data.Common;
using System.IO;
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;

#endregion

namespace DAL
{
    public class dalFinanceDematConfirmation : DalDispose
    {
        #region Memeber Variables

        /// <summary>
        /// Holds the error text last read from the shared library object.
        /// </summary>
        string lcErrorMsg;
        private ldclasslibrary _mLdLib = null;
        private modUser _mCurrUser = null;

        #endregion

        #region Public Methods

        public dalFinanceDematConfirmation(modUser currUser)
        {
            _mLdLib = new ldclasslibrary();
            _mCurrUser = currUser;
            // Opens the connection on the shared library object before any method uses it.
            DBConnection.Initconnection(currUser, _mLdLib, "");
        }

        /// <summary>
        /// Writes the digital confirmation file for the given filters and returns its path
        /// </summary>
        public string Financedigitalclifilter(string tcClientFilter, int tnSortorder, DateTime tdStartdate,
            DateTime tdEnddate, int tnOnlyclients, int tnAngleselection, string tcClientnamefilter,
            string tcDigitalprovider, string tcFilepath, int tnMergeclientmargin, int tnPrintacctwithouttran,
            int tnIgnoreinactiveclient, string ReportLocation = "", int tnParticularExchange = 0,
            string tcExchangeCode = "")
        {
            // Created before the try so the finally block can always dispose it.
            var run = new financialstatement.financestmt();
            try
            {
                string lcLogString = @"Client Filter : " + tdStartdate.ToString(@"dd/MM/yyyy") + @" to " +
                                     tdEnddate.ToString(@"dd/MM/yyyy") + @".";
                string lcAction = @"Pledge Confirmation File";
                int lnId = 1635;
                dalLDClassLibrary objDb = new dalLDClassLibrary(_mCurrUser);
                // Writes the option history entry before the rows are fetched.
                objDb.OptionHistory(lcAction, lcLogString, lnId, "", "", "", 0, true, 1);
                DataTable dt = new DataTable();
                string rdtpEnd = tdEnddate.ToString("dd/MM/yyyy");
                // Two library objects are passed: the shared _mLdLib, whose error text is checked
                // next, and a separate new ldclasslibrary.
                dt = run.Financedigitalclifilter(_mLdLib, tcClientFilter, tnSortorder, tdStartdate, tdEnddate,
                    tnOnlyclients, tnAngleselection, tcClientnamefilter, tcDigitalprovider, tcFilepath,
                    new Ldcommon.ldclasslibrary(),
                    tnParticularExchange, tcExchangeCode, tnMergeclientmargin, tnPrintacctwithouttran,
                    tnIgnoreinactiveclient
                );
                lcErrorMsg = _mLdLib.gcErrormessage;

                if (ErrorHelper.HasError(lcErrorMsg))
                {
                    throw new Exception(lcErrorMsg);
                }

                // Default path in the download folder with a GUID in the name, so repeated runs
                // never collide.
                String Filepath = bllBase.getDownloadPath() + @"DigitalConfirmation_" + Guid.NewGuid().ToString() +
                                  @".dat";

                // A non-blank value in the first cell of the default download table overrides any
                // ReportLocation argument.
                DataTable iDefaultDownload = new dalInstitutionalsummary(_mCurrUser).getdefaultdownload();
                if (iDefaultDownload != null && iDefaultDownload.Rows.Count > 0 &&
                    !string.IsNullOrWhiteSpace(Convert.ToString(iDefaultDownload.Rows[0][0])))
                    ReportLocation = Convert.ToString(iDefaultDownload.Rows[0][0]);
                if (!string.IsNullOrWhiteSpace(ReportLocation))
                {
                    try
                    {
                        // A failure to create the folder is only logged. The path is still used,
                        // so the later write can fail and reach the outer catch.
                        if (!Directory.Exists(ReportLocation))
                        {
                            DirectoryInfo objDir = Directory.CreateDirectory(ReportLocation);
                        }
                    }
                    catch (Exception ex)
                    {
                        bllBase.FileWrite(@"Financedattachefile",
                            @"Location for Document And Control Process is """ + ReportLocation +
                            ex.Message + @" : " + ex.StackTrace);
                    }

                    // With a location set, the name comes from the end date. For example, 5 March
                    // 2024 gives DigitalConfirmation_240305.dat, so a rerun for the same date
                    // replaces the earlier file.
                    Filepath = ReportLocation.Trim() + @"\DigitalConfirmation_" + tdEnddate.ToString(@"yyMMdd") +
                               @".dat";
                }


                DigitalDatFile(dt, Filepath);

                return Filepath;
            }
            catch (Exception ex)
            {
                // Logs the location and the error, then rethrows to the caller.
                bllBase.FileWrite(@"Financedattachefile",
                    @"Location for Document And Control Process is """ + ReportLocation + ex.Message +
                    @" : " + ex.StackTrace);
                throw ex;
            }
            finally
            {
                // Close the connection and kill the object explicitly
                DBConnection.Kill(_mLdLib);
                // Disposes the finance statement after the connection has been killed, on every
                // path.
                run.Dispose();
                run = null;
            }
        }

        /// <summary>
        /// Deletes any existing file first, so the output holds only this table's rows. With zero
        /// rows, nothing is written and no file is left at the path.
        /// </summary>
        public void DigitalDatFile(DataTable dataTable, String FileName)
        {
            var str = string.Empty;
            if (File.Exists(FileName)) File.Delete(FileName);

            for (int i = 0; i <= dataTable.Rows.Count - 1; i++)
            {
                // Builds one line of 17 trimmed, double-quoted values in fixed order, with the
                // Date column formatted as dd/MM/yyyy. A missing column name throws from the row
                // indexer.
                str = "\"" + dataTable.Rows[i]["Id"].ToString().Trim() + "\"" + "," +
                      "\"" + dataTable.Rows[i]["IsinNo"].ToString().Trim() + "\"" + "," +
                      "\"" + dataTable.Rows[i]["Cdsl_Clientcode"].ToString().Trim() + "\"" + "," +
                      "\"" + dataTable.Rows[i]["Nsdl_Clientcode"].ToString().Trim() + "\"" + "," +
                      "\"" + dataTable.Rows[i]["Ucc"].ToString().Trim() + "\"" + "," +
                      "\"" + dataTable.Rows[i]["SubCode"].ToString().Trim() + "\"" + "," +
                      "\"" + bllBase.DateTime(dataTable.Rows[i]["Date"]).ToString(@"dd/MM/yyyy") + "\"" + "," +
                      "\"" + dataTable.Rows[i]["SymbolName"].ToString().Trim() + "\"" + "," +
                      "\"" + dataTable.Rows[i]["Pannumber"].ToString().Trim() + "\"" + "," +
                      "\"" + dataTable.Rows[i]["Clientname"].ToString().Trim() + "\"" + "," +
                      "\"" + dataTable.Rows[i]["Unsettled_Hold_Qty"].ToString().Trim() + "\"" + "," +
                      "\"" + dataTable.Rows[i]["Conf_Type"].ToString().Trim() + "\"" + "," +
                      "\"" + dataTable.Rows[i]["Remark1"].ToString().Trim() + "\"" + "," +
                      "\"" + dataTable.Rows[i]["Remark2"].ToString().Trim() + "\"" + "," +
                      "\"" + dataTable.Rows[i]["Value"].ToString().Trim() + "\"" + "," +
                      "\"" + dataTable.Rows[i]["Totalqty"].ToString().Trim() + "\"" + "," +
                      "\"" + dataTable.Rows[i]["Freeqty"].ToString().Trim() + "\"";


                // The writer reopens the file in append mode for each row, so lines appear in
                // table order.
                using (StreamWriter outputFile = new StreamWriter(FileName, true))
                {
                    outputFile.WriteLine(str);
                }
            }
        }
        #endregion
    }
}
