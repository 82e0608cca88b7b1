/*
 * Produces a comma-separated file from a finance statement query for a date range. The constructor
 * opens a connection on an ldclasslibrary instance. Financedigitalclifilter logs an option-history
 * entry, runs financestmt.Financedigitalclifilter with that instance, checks its error text, picks
 * the output path and hands the rows to DigitalDatFile. The connection is passed to
 * DBConnection.Kill when the report method ends, whether it succeeds or throws.
 */
using System;
using Model;
using Ldcommon;
using System.Data;
using commonregister;
using System.Data.Common;
using financialstatement;

namespace DAL {
    public class dalFinanceDematConfirmation {

        #region "Method : dalFinanceDematConfirmation"

        /// <summary>
        /// Opened in the constructor and released in Financedigitalclifilter's finally. The same
        /// instance carries the connection into financestmt and holds the error text checked
        /// afterward.
        /// </summary>
        ldclasslibrary vObjldLib = null;
        string lcErrorMessage;
        modUser currUser = null;
        public dalFinanceDematConfirmation(modUser currUser)
        {
            vObjldLib = new ldclasslibrary();
            this.currUser = currUser;
            // The connection opens at construction, so an instance is ready for the report call;
            // the returned status string is not examined.
            string x = DBConnection.Initconnection(currUser, vObjldLib);
        }

        #endregion

        /// <summary>
        /// Returns the full path of the file written. Start and end dates feed the query and the
        /// log, and the end date also names the file when a report location applies.
        /// </summary>
        public string Financedigitalclifilter(string tcClientFilter, int tnSortorder, DateTime tdStartdate, DateTime tdEnddate, int tnOnlyclients, int tnAngleselection, string tcClientnamefilter, string tcDigitalprovider, string tcFilepath,int tnMergeclientmargin,int tnPrintacctwithouttran,int tnIgnoreinactiveclient, string ReportLocation = "", int tnParticularExchange =00, string tcExchangeCode = "")
        {
            try
            {
                // Both dates use dd/MM/yyyy format, giving "STARTDT:<start>;ENDDT:<end>".
                string lcLogMessage = "STARTDT:" + tdStartdate.ToString("dd/MM/yyyy") + ";ENDDT:" + tdEnddate.ToString("dd/MM/yyyy") + "";
                string lcOptionName = "Report"; //tagName
                int lnOption = 1635; //tagId
                new dalLDClassLibrary(currUser).OptionHistory(lcOptionName, lcLogMessage, lnOption, "", "", "", 0, true);
                DataTable vReturndt = new DataTable();
                financestmt dbobj = new financestmt();
                string PrmStDate = tdEnddate.ToString("dd/MM/yyyy");
                // The arguments do not follow this method's parameter order: a separate new
                // ldclasslibrary, then the exchange pair, come before the three flag parameters.
                vReturndt = dbobj.Financedigitalclifilter(vObjldLib, tcClientFilter, tnSortorder, tdStartdate, tdEnddate, tnOnlyclients, tnAngleselection, tcClientnamefilter, tcDigitalprovider, tcFilepath, new Ldcommon.ldclasslibrary(), tnParticularExchange, tcExchangeCode,tnMergeclientmargin,tnPrintacctwithouttran,tnIgnoreinactiveclient);

                // The error text is read from vObjldLib, the instance passed first above; an error
                // that HasError accepts aborts before any file is written.
                lcErrorMessage = vObjldLib.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMessage))
                {
                    throw new Exception(lcErrorMessage);
                }

                // The default target is the download path with a GUID in the name, so repeated
                // runs never collide.
                string FileName = bllBase.getDownloadPath() + "dmtcnf_" + Guid.NewGuid() + ".din";


                DataTable dt = new dalInstitutionalsummary(currUser).getdefaultdownload();

                // A non-blank first cell from getdefaultdownload overrides the ReportLocation
                // argument.
                if (dt != null && dt.Rows.Count > 0 && !string.IsNullOrWhiteSpace(Convert.ToString(dt.Rows[0][0])))
                    ReportLocation = Convert.ToString(dt.Rows[0][0]);

                if (!string.IsNullOrWhiteSpace(ReportLocation))
                {
                    try
                    {
                        // A failure to create the directory is only logged; execution continues,
                        // and any resulting write failure surfaces in DigitalDatFile.
                        if (!System.IO.Directory.Exists(ReportLocation))
                            System.IO.Directory.CreateDirectory(ReportLocation);
                    }
                    catch (Exception ex)
                    {
                        bllBase.FileWrite(@"WebLog.txt", "Error to Create Path " + ReportLocation + " " + ex.Message + "\n" + ex.StackTrace);
                    }

                    // When a location is set, the name comes from the end date in ddMMyyyy form
                    // with no GUID. Runs with the same end date therefore target the same file,
                    // which DigitalDatFile deletes before writing.
                    FileName = ReportLocation + "/dmtcnf_" + tdEnddate.ToString("ddMMyyyy") + ".din";
                }


                DigitalDatFile(vReturndt, FileName);

                return FileName;

            }
            catch (Exception ex)
            {
                // Every failure is logged with the same "Error to Create Path" text, whatever its
                // cause, and then rethrown to the caller.
                bllBase.FileWrite(@"WebLog.txt", "Error to Create Path " + ReportLocation + " " + ex.Message + "\n" + ex.StackTrace);

                throw ex;
            }
            finally
            {
                
                // Runs on both success and failure, releasing the connection opened in the
                // constructor.
                DBConnection.Kill(vObjldLib);
            }
        }
        /// <summary>
        /// Deletes any existing file, then appends one line per row. Text columns are trimmed and
        /// wrapped in double quotes. T06 is written as an unquoted dd/MM/yyyy date, D09 and ND16 as
        /// unquoted values, and each line ends with a comma. An empty table leaves no file behind.
        /// </summary>
        public void DigitalDatFile(DataTable dataTable, string FileName)
        {
            string DelimiterChar = String.Empty;
            if (System.IO.File.Exists(FileName))
                System.IO.File.Delete(FileName);

            for (int i = 0; i <= dataTable.Rows.Count - 1; i++)
            {
                
                // For example, a T01 value of " AB1 " is written as "AB1" in quotes; every named
                // column must exist in the table.
                DelimiterChar = "\"" + dataTable.Rows[i]["T01"].ToString().Trim() + "\""
                                + "," + "\"" + dataTable.Rows[i]["T02"].ToString().Trim() + "\""
                                + "," + "\"" + dataTable.Rows[i]["T03"].ToString().Trim() + "\""
                                + "," + "\"" + dataTable.Rows[i]["T04"].ToString().Trim() + "\""
                                + "," + "\"" + dataTable.Rows[i]["T05"].ToString().Trim() + "\""
                                + "," + bllBase.DateTime(dataTable.Rows[i]["T06"]).ToString("dd/MM/yyyy")
                                + "," + "\"" + dataTable.Rows[i]["T07"].ToString().Trim() + "\""
                                + "," + "\"" + dataTable.Rows[i]["T08"].ToString().Trim() + "\""
                                + "," + dataTable.Rows[i]["D09"].ToString().Trim()
                                + "," + "\"" + dataTable.Rows[i]["T10"].ToString().Trim() + "\""
                                + "," + "\"" + dataTable.Rows[i]["T11"].ToString().Trim() + "\""
                                + "," + "\"" + dataTable.Rows[i]["T12"].ToString().Trim() + "\""
                                + "," + "\"" + dataTable.Rows[i]["T13"].ToString().Trim() + "\""
                                + "," + "\"" + dataTable.Rows[i]["T14"].ToString().Trim() + "\""
                                + "," + "\"" + dataTable.Rows[i]["T15"].ToString().Trim() + "\""
                                + "," + dataTable.Rows[i]["ND16"].ToString().Trim()
                                + "," + "\"" + dataTable.Rows[i]["T17"].ToString().Trim() + "\""
                                + "," + "\"" + dataTable.Rows[i]["T18"].ToString().Trim() + "\""
                                + "," + "\"" + dataTable.Rows[i]["DT18"].ToString().Trim() + "\""
                                + ",";

                // The writer opens in append mode and closes after each row. Because the file was
                // deleted first, it holds only the rows from this run.
                System.IO.StreamWriter objWriter = new System.IO.StreamWriter(FileName, true);
                objWriter.WriteLine(DelimiterChar);
                objWriter.Close();
            }

        }

    }

}
