/*
 * Turns a reconciliation DataSet into up to thirteen CSV files and bundles them into one zip, and
 * also offers two single-value database lookups for the current user. BuildBankRecoZip can first
 * run an XML export and reload an XML file from the download folder, then walks indexes 0 to 12,
 * each picking a table, header, query and stack-holder constant for bllCommon.CreateCSVFile. A
 * non-zero tnViewOnlyAloc skips four exports, and the zip file list applies the same test so both
 * stay aligned. getJalletrosequence and getSetupMemCode each open a dalLDClassLibrary, run one
 * query, dispose it and return the first cell or an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.IO;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.SessionState;
using DAL;
using Model;
using System.Web.UI;
using Newtonsoft.Json;
namespace BLL
{
    public partial class bllBankRecoSummary : BllDisposable
    {

        /// <summary>
        /// Writes each CSV to the download folder under a name built from FrimNumberConUnit, then
        /// returns the zip built from those paths, and filterObj is read only for tnViewOnlyAloc.
        /// An export that throws is recorded in its own error file and the loop moves on, so the
        /// zip is still built when some CSVs failed, and their paths are still passed to the
        /// compressor.
        /// </summary>
        private clsZipFile BuildBankRecoZip(DataSet RawData43A, ModBankSumParamSC filterObj, string FrimNumberConUnit)
        {
            // SourceData and FileName are set before the XML task starts so that the task sees
            // them, and they are not changed afterwards.
            ExportState exportState = new ExportState();
            exportState.SourceData = RawData43A;
            exportState.FileName = FrimNumberConUnit;
            if (bllBase.WriteXmlFlag())
            {
                List<Task> writeXmlTasks = new List<Task>();
                // WriteXml is started as a task with 0 as its state argument and waited on at
                // once, so the XML export finishes before any CSV work begins. An exception inside
                // it surfaces as an AggregateException from this WaitAll, which the method does
                // not catch.
                writeXmlTasks.Add(Task.Factory.StartNew(exportState.WriteXml, 0));
                Task.WaitAll(writeXmlTasks.ToArray());
            }

            // downloadPath is joined to file names by plain concatenation, so it must already end
            // in a path separator for the files to land inside the folder.
            string downloadPath = bllBase.getDownloadPath();
            string returnFilePath = string.Empty,
              headerString = string.Empty,
              queryOrFile = string.Empty,
              stackHolder = string.Empty;

            // Every output name is a fixed prefix, the export kind and FrimNumberConUnit. For a
            // unit value of 07, the offline request file is 43ACSVFilesOfflineRequest07.csv. The
            // same variables are reused when the zip list is built, which keeps written and zipped
            // names identical.
            string LCOfflineRequestFile = "43ACSVFilesLCOfflineRequest" + FrimNumberConUnit + ".csv";
            string LCOfflineResponseFile = "43ACSVFilesLCOfflineResponse" + FrimNumberConUnit + ".csv";
            string OfflineRequestFile = "43ACSVFilesOfflineRequest" + FrimNumberConUnit + ".csv";
            string OfflineResponseFile = "43ACSVFilesOfflineResponse" + FrimNumberConUnit + ".csv";
            string ProcessOfflineRequestFile = "43ACSVFilesProcessOfflineRequest" + FrimNumberConUnit + ".csv";
            string ProcessOfflineResponseFile = "43ACSVFilesProcessOfflineResponse" + FrimNumberConUnit + ".csv";
            string ProcessOnlineRequestFile = "43ACSVFilesProcessOnlineRequest" + FrimNumberConUnit + ".csv";
            string ProcessOnlineResponseFile = "43ACSVFilesProcessOnlineResponse" + FrimNumberConUnit + ".csv";
            string ReccOfflineRequestFile = "43ACSVFilesReccOfflineRequest" + FrimNumberConUnit + ".csv";
            string ReccOfflineResponseFile = "43ACSVFilesReccOfflineResponse" + FrimNumberConUnit + ".csv";
            string SAMAReccOfflineRequestFile = "43ACSVFilesSAMAReccOfflineRequest" + FrimNumberConUnit + ".csv";
            string SAMAReccOfflineResponseFile = "43ACSVFilesSAMAReccOfflineResponse" + FrimNumberConUnit + ".csv";
            string SAMASwiftBanReccOfflineRequestFile = "43ACSVFilesSAMASwiftBanReccOfflineRequest" + FrimNumberConUnit + ".csv";

            List<Task> TaskListA = new List<Task>();

            // When an XML file of the configured name is present in the download folder, its
            // contents are read into RawData43A before any table is exported, so the CSVs reflect
            // the dataset as it stands after this load.
            if (File.Exists(bllBase.getDownloadPath() + Esfvrw.Constants.xmlFile)) RawData43A.ReadXml(bllBase.getDownloadPath() + Esfvrw.Constants.xmlFile);


#pragma warning disable 219
            // Indexes 0 to 12 map one-to-one to the thirteen export kinds, and the loop runs
            // sequentially on the calling thread, with each case writing at most one CSV.
            for (int i = 0; i <= 12; i++)
#pragma warning restore 219
            {
                // j carries the index into both the switch and the error file name written by the
                // catch block.
                int j = i;
                try
                {
                    switch (j)
                    {
                        case 0: //for LCOfflineRequest 
                            // Cases 0, 1, 3 and 4 write only when tnViewOnlyAloc is 0, and for any
                            // other value the case does nothing and no file is produced.
                            if (filterObj.tnViewOnlyAloc == 0)
                            {
                                headerString = Esfvrw.Constants.LCOfflineRequestCSV;
                                queryOrFile = Esfvrw.Constants.LCOfflineRequestQuery;

                                // The source table is looked up by a constant name. A name not
                                // present in RawData43A makes the Tables indexer return null, and
                                // handling that is left to CreateCSVFile.
                                returnFilePath = bllCommon.CreateCSVFile(RawData43A.Tables[Esfvrw.Constants.LCOfflineRequestCount],
                                    "",
                                    downloadPath + LCOfflineRequestFile,
                                    headerString, queryOrFile,
                                    Esfvrw.Constants.LCOfflineRequestStackHolder,
                                    Esfvrw.Constants.strLibraryName, Esfvrw.Constants.strInActiveProfile, true,
                                    Esfvrw.Constants.enviPath,
                                    Esfvrw.Constants.currentPath);
                            }
                            break;

                        case 1: //for LCOfflineResponse 
                            if (filterObj.tnViewOnlyAloc == 0)
                            {
                                headerString = Esfvrw.Constants.LCOfflineResponseCSV;
                                queryOrFile = Esfvrw.Constants.LCOfflineRequestResponseQuery;

                                returnFilePath = bllCommon.CreateCSVFile(RawData43A.Tables[Esfvrw.Constants.LCOfflineResponseCount],
                                    "",
                                    downloadPath + LCOfflineResponseFile,
                                    headerString, queryOrFile,
                                    Esfvrw.Constants.LCOfflineResponseStackHolder, Esfvrw.Constants.strLibraryName,
                                    Esfvrw.Constants.strInActiveProfile, true,
                                    Esfvrw.Constants.enviPath,
                                    Esfvrw.Constants.currentPath);
                            }
                            break;

                        // Cases 2 and 5 to 12 have no view-only check and always attempt their
                        // export.
                        case 2: //for OfflineRequest
                            headerString = Esfvrw.Constants.OfflineRequestCSV;
                            queryOrFile = Esfvrw.Constants.OfflineRequestQuery;

                            returnFilePath = bllCommon.CreateCSVFile(RawData43A.Tables[Esfvrw.Constants.OfflineRequestCount],
                                "",
                                downloadPath + OfflineRequestFile,
                                headerString, queryOrFile,
                                Esfvrw.Constants.OfflineRequestStackHolder, Esfvrw.Constants.strLibraryName,
                                Esfvrw.Constants.strInActiveProfile, true,
                                Esfvrw.Constants.enviPath,
                                Esfvrw.Constants.currentPath);
                            break;

                        case 3: //for OfflineResponse
                            if (filterObj.tnViewOnlyAloc == 0)
                            {
                                headerString = Esfvrw.Constants.OfflineResponseCSV;
                                queryOrFile = Esfvrw.Constants.OfflineRequestResponseQuery;

                                returnFilePath = bllCommon.CreateCSVFile(RawData43A.Tables[Esfvrw.Constants.OfflineResponseCount],
                                    "",
                                    downloadPath + OfflineResponseFile,
                                    headerString, queryOrFile,
                                    Esfvrw.Constants.OfflineResponseStackHolder, Esfvrw.Constants.strLibraryName,
                                    Esfvrw.Constants.strInActiveProfile, true,
                                    Esfvrw.Constants.enviPath,
                                    Esfvrw.Constants.currentPath);
                            }
                            break;

                        case 4: //for ProcessOfflineRequest 
                            if (filterObj.tnViewOnlyAloc == 0)
                            {
                                headerString = Esfvrw.Constants.ProcessOfflineRequestCSV;
                                queryOrFile = Esfvrw.Constants.BKF150Query;

                                returnFilePath = bllCommon.CreateCSVFile(RawData43A.Tables[Esfvrw.Constants.ProcessOfflineRequestCount],
                                    "",
                                    downloadPath + ProcessOfflineRequestFile,
                                    headerString, queryOrFile,
                                    Esfvrw.Constants.ProcessOfflineRequestStackHolder, Esfvrw.Constants.strLibraryName,
                                    Esfvrw.Constants.strInActiveProfile, true,
                                    Esfvrw.Constants.enviPath,
                                    Esfvrw.Constants.currentPath);
                            }
                            break;

                        case 5: //for ProcessOfflineResponse
                            headerString = Esfvrw.Constants.ProcessOfflineResponseCSV;
                            queryOrFile = Esfvrw.Constants.ProcessOfflineResponseQuery;

                            returnFilePath = bllCommon.CreateCSVFile(RawData43A.Tables[Esfvrw.Constants.ProcessOfflineResponseCount],
                                "",
                                downloadPath + ProcessOfflineResponseFile,
                                headerString, queryOrFile,
                                Esfvrw.Constants.ProcessOfflineResponseStackHolder, Esfvrw.Constants.strLibraryName,
                                Esfvrw.Constants.strInActiveProfile, true,
                                Esfvrw.Constants.enviPath,
                                Esfvrw.Constants.currentPath);
                            break;

                        case 6: //for ProcessOnlineRequest 
                            headerString = Esfvrw.Constants.ProcessOnlineRequestCSV;
                            queryOrFile = Esfvrw.Constants.ProcessOnlineRequestQuery;

                            returnFilePath = bllCommon.CreateCSVFile(RawData43A.Tables[Esfvrw.Constants.ProcessOnlineRequestCount],
                               "",
                               downloadPath + ProcessOnlineRequestFile,
                               headerString, queryOrFile,
                               Esfvrw.Constants.ProcessOfflineResponseStackHolder, Esfvrw.Constants.strLibraryName, Esfvrw.Constants.strInActiveProfile, true,
                               Esfvrw.Constants.enviPath,
                               Esfvrw.Constants.currentPath);
                            break;

                        case 7: //for ProcessOnlineResponse
                            headerString = Esfvrw.Constants.ProcessOnlineResponseCSV;
                            queryOrFile = Esfvrw.Constants.ProcessOnlineResponseQuery;

                            returnFilePath = bllCommon.CreateCSVFile(RawData43A.Tables[Esfvrw.Constants.ProcessOnlineResponseCount],
                               "",
                               downloadPath + ProcessOnlineResponseFile,
                               headerString, queryOrFile,
                               Esfvrw.Constants.OfflineRequestStackHolder, Esfvrw.Constants.strLibraryName, Esfvrw.Constants.strInActiveProfile, true,
                               Esfvrw.Constants.enviPath,
                               Esfvrw.Constants.currentPath);
                            break;

                        case 8: //for ReccOfflineRequest 
                            headerString = Esfvrw.Constants.ReccOfflineRequestCSV;
                            queryOrFile = Esfvrw.Constants.ReccOfflineRequestQuery;

                            returnFilePath = bllCommon.CreateCSVFile(RawData43A.Tables[Esfvrw.Constants.ReccOfflineRequestCount],
                                 "",
                                 downloadPath + ReccOfflineRequestFile,
                                 headerString, queryOrFile,
                                 Esfvrw.Constants.ReccOfflineRequestStackHolder, Esfvrw.Constants.strLibraryName,
                                 Esfvrw.Constants.strInActiveProfile, true,
                                 Esfvrw.Constants.enviPath,
                                 Esfvrw.Constants.currentPath);
                            break;

                        case 9: //for ReccOfflineResponse
                            headerString = Esfvrw.Constants.ReccOfflineResponseCSV;
                            queryOrFile = Esfvrw.Constants.ReccOfflineResponseQuery;

                            returnFilePath = bllCommon.CreateCSVFile(RawData43A.Tables[Esfvrw.Constants.ReccOfflineResponseCount],
                                 "",
                                 downloadPath + ReccOfflineResponseFile,
                                 headerString, queryOrFile,
                                 Esfvrw.Constants.ReccOfflineResponseStackHolder, Esfvrw.Constants.strLibraryName, Esfvrw.Constants.strInActiveProfile, true,
                                 Esfvrw.Constants.enviPath,
                                 Esfvrw.Constants.currentPath);
                            break;

                        case 10: //for SAMAReccOfflineRequest 
                            headerString = Esfvrw.Constants.SAMAReccOfflineRequestCSV;
                            queryOrFile = Esfvrw.Constants.SAMAOfflineRequestQuery;

                            returnFilePath = bllCommon.CreateCSVFile(RawData43A.Tables[Esfvrw.Constants.SAMAReccOfflineRequestCount],
                                "",
                                downloadPath + SAMAReccOfflineRequestFile,
                                headerString, queryOrFile,
                                Esfvrw.Constants.ReccOfflineResponseStackHolder,
                                Esfvrw.Constants.strLibraryName, Esfvrw.Constants.strInActiveProfile, true,
                                Esfvrw.Constants.enviPath,
                                Esfvrw.Constants.currentPath);
                            break;

                        case 11: //for SAMAReccOfflineResponse
                            headerString = Esfvrw.Constants.SAMAReccOfflineResponseCSV;
                            queryOrFile = Esfvrw.Constants.SAMAOfflineResponseQuery;

                            returnFilePath = bllCommon.CreateCSVFile(RawData43A.Tables[Esfvrw.Constants.SAMAReccOfflineResponseCount],
                                "",
                                downloadPath + SAMAReccOfflineResponseFile,
                                headerString, queryOrFile,
                                Esfvrw.Constants.SAMAReccOfflineResponseStackHolder,
                                Esfvrw.Constants.strLibraryName, Esfvrw.Constants.strInActiveProfile, true,
                                Esfvrw.Constants.enviPath,
                                Esfvrw.Constants.currentPath);
                            break;

                        // Case 12 passes its header and query constants directly instead of
                        // through headerString and queryOrFile, so those two variables keep the
                        // values set in case 11.
                        case 12: //for SAMASwiftBanReccOfflineRequest 
                            returnFilePath = bllCommon.CreateCSVFile(RawData43A.Tables[Esfvrw.Constants.SAMASwiftBanReccOfflineRequestCount], "",
                                downloadPath + SAMASwiftBanReccOfflineRequestFile,
                                Esfvrw.Constants.SAMASwiftBanReccOfflineRequestCSV, Esfvrw.Constants.SAMASwiftBanReccOfflineRequestQuery,
                                Esfvrw.Constants.SAMASwiftBanReccOfflineRequestStackHolder, Esfvrw.Constants.strLibraryName, Esfvrw.Constants.strInActiveProfile, true,
                                Esfvrw.Constants.enviPath,
                                Esfvrw.Constants.currentPath);
                            break;
                    }//switch
                }
                catch (Exception ex)
                {
                    // A failure is written to its own file, named from the download path, the
                    // index and a new Guid, so repeated failures of the same index never overwrite
                    // each other. The exception is not rethrown, and the loop continues with the
                    // next index, but an error in WriteAllText itself would leave the method.
                    File.WriteAllText(string.Format(Esfvrw.Constants.strFullPathName,
                        bllBase.getDownloadPath(), j, Guid.NewGuid()),
                        string.Format(Esfvrw.Constants.strTaskError, j, ex.Message)
                    );
                }

            }

            try
            {
                Task.WaitAll(TaskListA.ToArray());
            }
            catch (AggregateException ae)
            {

               // Messages and stack traces of every inner exception are concatenated into one
               // string, logged with the current time, and rethrown as a plain Exception, which
               // drops the original exception types.
               string Error = string.Empty;
                foreach (Exception ex in ae.InnerExceptions) Error += ex.Message + Esfvrw.Constants.errorLineNextFunc + ex.StackTrace;
                bllBase.WriteLog(Esfvrw.Constants.methodName, Esfvrw.Constants.errorOccured + Error + DateTime.Now.ToString(), Esfvrw.Constants.bankRecoAloc, true, true);             
                throw new Exception(Error);
            }

            // The zip list repeats the tnViewOnlyAloc test from the switch. With 0, all thirteen
            // paths are listed, and with any other value the four conditional ones are left out
            // and nine remain. Paths are listed in switch order whether or not each CSV was
            // actually written.
            List<string> filePath = new List<string>();

            if (filterObj.tnViewOnlyAloc == 0) filePath.Add(downloadPath + LCOfflineRequestFile);
            if (filterObj.tnViewOnlyAloc == 0) filePath.Add(downloadPath + LCOfflineResponseFile);
            filePath.Add(downloadPath + OfflineRequestFile);
            if (filterObj.tnViewOnlyAloc == 0) filePath.Add(downloadPath + OfflineResponseFile);
            if (filterObj.tnViewOnlyAloc == 0) filePath.Add(downloadPath + ProcessOfflineRequestFile);
            filePath.Add(downloadPath + ProcessOfflineResponseFile);
            filePath.Add(downloadPath + ProcessOnlineRequestFile);
            filePath.Add(downloadPath + ProcessOnlineResponseFile);
            filePath.Add(downloadPath + ReccOfflineRequestFile);
            filePath.Add(downloadPath + ReccOfflineResponseFile);
            filePath.Add(downloadPath + SAMAReccOfflineRequestFile);
            filePath.Add(downloadPath + SAMAReccOfflineResponseFile);
            filePath.Add(downloadPath + SAMASwiftBanReccOfflineRequestFile);

            // Compressor.createZip is given the name from bllBase.getFileName and the collected
            // paths, and its result is returned unchanged.
            clsZipFile zf = Compressor.createZip(bllBase.getFileName(), filePath.ToArray());
            return zf;
        }

        /// <summary>
        /// Runs the fixed getJalletrosequence query as the current user and returns the first
        /// column of the first row as text. A null table or one with no rows gives an empty string,
        /// as does a DBNull cell through Convert.ToString.
        /// </summary>
        public string getJalletrosequence()
        {
            DAL.dalLDClassLibrary dA = new DAL.dalLDClassLibrary(CurrUserObj);
            DataTable returnvalDT = dA.LD_DataTable(Esfvrw.Constants.getJalletrosequenceQuery, true);
            // The data access object is released as soon as the table is returned, and the
            // DataTable is read only after that.
            dA.Dispose();
            dA = null;

            if (returnvalDT != null && returnvalDT.Rows.Count > 0)
            {
                return Convert.ToString(returnvalDT.Rows[0][0]);
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Looks up a setup member code for the current user's firm and financial year, optionally
        /// narrowed by ExchFilter. It returns the first cell of the result, or an empty string when
        /// nothing comes back.
        /// </summary>
        public string getSetupMemCode(string ExchFilter="")
        {
            DAL.dalLDClassLibrary dA = new DAL.dalLDClassLibrary(CurrUserObj);
            string query = Esfvrw.Constants.SetupMemCodeQuery;
            // A null, empty or whitespace-only ExchFilter leaves the base query unchanged.
            // Otherwise an equality clause is appended with each single quote doubled, so A'B
            // becomes A''B, followed by the closing quote constant.
            if(!string.IsNullOrWhiteSpace(ExchFilter))
                query = Esfvrw.Constants.SetupMemCodeQuery + Esfvrw.Constants.SetupMemCodeEqual + ExchFilter.Replace("'", "''") + Esfvrw.Constants.sSEPquote;
            // The final statement is built as prefix, firm number, extension, financial year, a
            // further extension constant and then the member-code query from above, so any filter
            // clause always ends the statement.
            DataTable returnvalDT = dA.LD_DataTable(Esfvrw.Constants.getSetupMemCodeQuery + CurrUserObj.FirmNumber + Esfvrw.Constants.getSetupMemCodeQueryExt + CurrUserObj.FinancialYear + Esfvrw.Constants.getClientDBExtQuery45 + query, true);
            dA.Dispose();
            dA = null;

            // Uses the same result rule as getJalletrosequence: first row and first column, or an
            // empty string.
            if (returnvalDT != null && returnvalDT.Rows.Count > 0)
            {
                return Convert.ToString(returnvalDT.Rows[0][0]);
            }
            else
            {
                return string.Empty;
            }
        }
    }

}
