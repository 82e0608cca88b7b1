/*
 * Builds the finance demat MIS report as a set of download files, and wraps finance-screen and
 * contract data-access calls. GetFinanceDematReport either returns a fixed file list at once, when
 * a marker workbook already exists in the download folder, or starts one task per segment index
 * running Division, which takes its inputs from the shared segmentLoad context. There is one
 * segment, or nine when all accounts are requested. The Financedigitalclifilter overloads create a
 * fresh finance DAL, delegate to it and dispose it before returning, while DigitalDatFile hands
 * off to the contracts DAL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Threading.Tasks;
using DAL;

namespace BLL
{
    public partial class bllFinanceScreen : BllDisposable
    {
        /// <summary>
        /// Returns the list of CSV paths and, through p_OutputType, the list of output entries.
        /// Both lists are also stored on the grid filter.
        /// </summary>
        public List<string> GetFinanceDematReport(Model.FinanceFilterCriteria objFinanceFilterCriteria, Model.FinancialGridFilter objFinanceGridCriteria, out List<string> p_OutputType)
        {
            string lcRunId;

            string lcFileName = string.Empty;
            string lcSubDir = string.Empty;
            List<DataSet> objDS = new List<DataSet>();

            List<DataTable> lstDTable1 = new List<DataTable>();
            List<DataTable> lstDTable2 = new List<DataTable>();
            List<DataTable> lstDTable3 = new List<DataTable>();
            List<DataTable> lstDTable4 = new List<DataTable>();
            List<DataTable> lstDTable5 = new List<DataTable>();


            string whereClause;
            DataTable dtFirmDetails;
            DataTable dtmasterloadallsetup;
            int loopend;


            try
            {
                // A fresh GUID per call, passed to the segments as ReportCode.
                lcRunId = Guid.NewGuid().ToString();

                // The history entry is written only when the flag equals 1. The label falls back
                // to "DP and Client Dos" when SendOuput is blank, and otherwise appends " Dos", so
                // "Excel" becomes "Excel Dos".
                if (objFinanceGridCriteria.tnFinanceDematDos == 1)
                {
                    string lcSendOuput = (string.IsNullOrWhiteSpace(objFinanceGridCriteria.SendOuput) ? "DP and Client Dos" : (objFinanceGridCriteria.SendOuput + " " + "Dos"));
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("DP and Client Dos", "Insert Into DepositoryDpDos. Date From:" + objFinanceGridCriteria.StartDate.ToString("dd-MM-yyyy") + " to " + objFinanceGridCriteria.EndDate.ToString("dd-MM-yyyy") + ".Format =" + lcSendOuput, 1635, "", "", "", 0, true, 1);
                }

                p_OutputType = new List<string>();

                lcFileName = string.Format("mis{0}", Guid.NewGuid());

                List<string> lstTemp2 = new List<string>();

                List<string> lstTemp = new List<string>();

                whereClause = new dalLDClassLibrary(CurrUserObj).BranchFilter();

                // Creates nine slots, indexes 0 to 8, one per possible segment, so Division can
                // index its tables for any z up to 8.
                for (int i = 0; i <= 8; i++)
                {
                    objDS.Add(new DataSet());
                    lstDTable1.Add(new DataTable());
                    lstDTable2.Add(new DataTable());
                    lstDTable3.Add(new DataTable());
                    lstDTable4.Add(new DataTable());
                    lstDTable5.Add(new DataTable());
                }


                dtFirmDetails = new evviLorClassLibrary(CurrUserObj).getFirmCreationMaster();

                dtmasterloadallsetup = new evviLorClassLibrary(CurrUserObj).getsetupparameters(0, 1);

                loopend = 8;

                // Only EntireAccounts == 1 runs all nine segments. Any other value runs segment 0
                // alone.
                if (objFinanceFilterCriteria.EntireAccounts != 1)
                    loopend = 0;

                // When the marker workbook is present, no segment tasks run and only the file
                // names are built.
                if (File.Exists(bllBase.getDownloadPath("") + "lxOnlyOneClientsInEachBo_BOWise.xlsx") == true)
                {

                    for (int z = 0; z <= loopend; z++)
                    {
                        // The letter steps by three per segment. For example, z=0 gives 'A', z=1
                        // gives 'D' and z=8 gives 24+65, which is 'Y', producing names like
                        // "A_MIS_BackOffice.CDSL1.csv1".
                        int incrementnum = z * 3;
                        lstTemp.Add(bllBase.getDownloadPath("") + String.Format("{0}_MIS_BackOffice.CDSL1.csv{1}", (char)(incrementnum + 65), 1));
                        lstTemp2.Add(bllBase.getDownloadPath("") + String.Format("{0}_MIS_BackOffice.CDSL1.xlsx{1}", (char)(incrementnum + 65), 1));
                        // Each segment adds three output entries, so nine segments yield 9 CSV
                        // paths and 27 output entries.
                        lstTemp2.Add("OnlyOne.xlsx");
                        lstTemp2.Add("lxOnlyOneClientsInEachBo_BOWise.xlsx");
                    }

                    objFinanceGridCriteria.lstpOutPutLst = new List<string>();
                    // The out parameter and the grid filter end up referring to the same list
                    // instance.
                    objFinanceGridCriteria.lstpOutPutLst = p_OutputType = lstTemp2;

                    objFinanceGridCriteria.lstList = new List<string>();
                    objFinanceGridCriteria.lstList = lstTemp;
                    return lstTemp;
                }

                // The state each segment's work (Division) shares: the screen's filter, the table
                // slots it fills, the firm and setup tables, and the file lists it adds to.
                segmentLoad = new ReportLoadContext { ScreenState = new FilterContext { GridFilter = objFinanceGridCriteria, Criteria = objFinanceFilterCriteria, Owner = this },
                    FinanceTables = lstDTable1.ToArray(), LedgerTables = lstDTable2.ToArray(), ResultTables = lstDTable3.ToArray(), SummaryTables = lstDTable4.ToArray(), ExtraTables = lstDTable5.ToArray(),
                    SummaryTable = dtFirmDetails, DetailTable = dtmasterloadallsetup, ReportTitle = whereClause, ReportCode = lcRunId, ColumnNames = lstTemp, RowKeys = lstTemp2 };

                // Additional Line for Parallel Processing
                var datatasktypeCollection = new List<Task>();

                for (int z = 0; z <= loopend; z++)
                {
                    // The index is passed as task state rather than captured. A for-loop variable
                    // is shared across iterations, so capturing it could hand several tasks the
                    // same or a past-the-end value.
                    datatasktypeCollection.Add(Task.Factory.StartNew(Act => Division(Convert.ToInt32(Act))
                         , z));

                }



                try
                {
                    // Blocks until every segment finishes. Failures from any task arrive together
                    // as one AggregateException.
                    Task.WaitAll(datatasktypeCollection.ToArray());
                }
                catch (AggregateException e)
                {
                    string lcExceptionMsgg = string.Empty;
                    // Joins each inner message and stack trace into one plain Exception, so
                    // callers see a single message, and the original exception types are not kept.
                    foreach (var ex in e.InnerExceptions)
                    {
                        lcExceptionMsgg += ex.Message + Environment.NewLine + ex.StackTrace;
                    }

                    throw (new Exception(lcExceptionMsgg));
                }



                // lstTemp and lstTemp2 are the same instances placed in segmentLoad, so whatever
                // the segments added to them is returned here.
                p_OutputType = lstTemp2;

                objFinanceGridCriteria.lstList = new List<string>();
                objFinanceGridCriteria.lstList = lstTemp;



                return lstTemp;



            }
            catch (Exception ex)
            {
                // Appends the filter's start date, end date, message and stack trace to a log file
                // in the download folder before rethrowing.
                File.AppendAllText(bllBase.getDownloadPath("") + "DownloadService_FinalReqport.log", objFinanceFilterCriteria.StartDate.ToString() + "," + objFinanceFilterCriteria.EndDate.ToString() + "," + ex.Message + Environment.NewLine + ex.StackTrace);
                throw ex;
            }


        }



        public string getMargincode(string tcClientcode)
        {



            string cResult = string.Empty;


            return cResult;
        }

        public DataTable Financedigitalclifilter(string tcClientFilter, int tnSortorder, DateTime tdStartdate, DateTime tdEnddate, int tnAngleselection, string tcClientnamefilter, string tcDigitalprovider, bool tlDigital, int tnPrintonlybounced, int tnPrintonlyFailures, DateTime tdTransactiondate, int tnIgnoreeconfirm, int tnIncludeinstitution, int tnImportedfile, string tcImportedfile)
        {
            // Creates a new DAL on each call. The table is captured before DisposeDataAccess
            // releases it.
            financeScreenDal = new DAL.dalFinanceScreen(CurrUserObj);

            DataTable tableToReturn = financeScreenDal.Financedigitalclifilter(tcClientFilter, tnSortorder, tdStartdate, tdEnddate, tnAngleselection, tcClientnamefilter, tcDigitalprovider, tlDigital, tnPrintonlybounced, tnPrintonlyFailures, tdTransactiondate, tnIgnoreeconfirm, tnIncludeinstitution, tnImportedfile, tcImportedfile);


            DisposeDataAccess();
            return tableToReturn;

        }



        public List<string> Financedigitalclifilter(DateTime tdStartDate, DateTime tdEndDate, string tcClientCode, string tcClientcodefilter, string FileName, int tnPrintonlybounced, int tnPrintonlyFailures, DateTime tdTransactiondate, int tnIgnoreeconfirm, int chunksize, string lcDownloadDir, int tnIncludeinstitution, int tnImportedfile, string tcImportedfile)
        {
            financeScreenDal = new DAL.dalFinanceScreen(CurrUserObj);
            List<string> rptpath = financeScreenDal.Financedigitalclifilter(tdStartDate, tdEndDate, tcClientCode, tcClientcodefilter, FileName, tnPrintonlybounced, tnPrintonlyFailures, tdTransactiondate, tnIgnoreeconfirm, chunksize, lcDownloadDir, tnIncludeinstitution, tnImportedfile, tcImportedfile);

            // Logs how many file paths the DAL produced.
            bllBase.WriteLog("Email-ReceiveMail", "Bulk Viewstate files generated:" + rptpath.Count().ToString(), "Poll", true, true);

            DisposeDataAccess();

            bllBase.WriteLog("Email-ReceiveMail", "Bulk Viewstate files generated:" + rptpath.Count().ToString(), "Poll", true, true);

            return rptpath;
        }



        public List<string> DigitalDatFile(DataTable dataTable, string FileName, string tcFilePath, int chunksize)
        {
            // Passes a fixed empty string and 0 for the DAL's two extra parameters, and returns
            // whatever path list it produces.
            return new DAL.dalContracts(CurrUserObj).DigitalDatFile(dataTable, FileName, tcFilePath, "", chunksize, 0);


        }
    }
}
