/*
 * Fetches STT calculation, invoice-number and client print data for one user, and writes Form10db
 * digital files, over the ObjLDCommon connection opened in the constructor. Each method calls a
 * cashdersttcalc.Stt or cashandjournal.cashjournal object with ObjLDCommon, then throws if
 * ObjLDCommon.gcErrormessage holds an error. The STT and invoice methods first record an
 * OptionHistory entry. The Form10db method builds a .csv path and hands the table to
 * dalContracts.DigitalDatFile. Every method passes ObjLDCommon to DBConnection.Kill in its finally
 * block.
 */
using Ldcommon;
using Model;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace DAL
{
    public class dalSTTAnnexurePrintOut
    {
        #region Variable Declaration
        /// <summary>
        /// Last error text copied from ObjLDCommon.gcErrormessage; each method overwrites it before
        /// its error check.
        /// </summary>
        string vMessage;
        /// <summary>
        /// Connected once in the constructor and passed into every helper call; each method ends by
        /// handing it to DBConnection.Kill.
        /// </summary>
        ldclasslibrary ObjLDCommon = null;
        modUser CurrUserObj = null;
        #endregion

        #region Constructor

        public dalSTTAnnexurePrintOut(modUser vCurrUserObj)
        {
            ObjLDCommon = new ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            // Connects ObjLDCommon for this user before any method runs; the returned string is
            // not examined.
            string result = DBConnection.Initconnection(CurrUserObj, ObjLDCommon);
        }

        #endregion

        #region Stt Calculation
        /// <summary>
        /// Returns the Stt.Sttcalculation table for the angle, client, exchange, book-type and date
        /// filters. It logs a fixed description under "Cash Reports" with code 1261. An empty
        /// result is returned as it is, without an exception.
        /// </summary>
        public DataTable getSttcalculation(int tnAngleSelection, string tcClientfilter, string tcSubstring, int tnEntireexchange, string tcExchcode, int tnEntireBooktype, string tcBooktypecode, int tnStartVallan, int tnEndVallan, DateTime tdStartdate, DateTime tdEnddate, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname, string tcExchangeOperation)
        {
            try
            {
                int lnAnnexurnumber = 0;
                DataTable ldtSttcalculation = new DataTable();
                
                // A fixed user-id string and annexure number 0 are passed to Sttcalculation; only
                // the remaining filters come from the caller.
                string lcuserid = "testuser";
                cashdersttcalc.Stt ObjStt = new cashdersttcalc.Stt();
                string lcDescription = "STT Calculation Based on Client Table";
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("Cash Reports", lcDescription, 1261, DataFilter.FeaturesReportType.ProfitLoss.GetEnumDescription(), "", "", 0, true);
                ldtSttcalculation = ObjStt.Sttcalculation(tnAngleSelection, lnAnnexurnumber, "", lcuserid, tcClientfilter, tcSubstring, tnEntireexchange, tcExchcode, tnEntireBooktype, tcBooktypecode, tnStartVallan, tnEndVallan, tdStartdate, tdEnddate, ObjLDCommon, tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname, tcExchangeOperation);
                vMessage = ObjLDCommon.gcErrormessage;
                if (ErrorHelper.HasError(vMessage)) throw new Exception(vMessage);

                return ldtSttcalculation;
              }
            finally
            {
                DBConnection.Kill(ObjLDCommon);
            }
        }
        #endregion

        #region Invoice Number
        /// <summary>
        /// Returns invoice rows for the date and invoice-number ranges and the branch, zone and
        /// region filters. dtDigTbl is first set to a new table, then replaced through the out
        /// argument of cashjournal.getInvoicenumber. It is logged under "Cash Reports" with the
        /// same code 1261 as the STT method.
        /// </summary>
        public DataTable getInvoicenumber(int tnAngleselection, string tcMainstring, string tcSubstring, DateTime tdStartdate, DateTime tdEnddate, long tnStartinvoicenumber, long tnEndinvoicenumber, int tnParticularbranch, string tcBranchfilter, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, string tcServicestate, string tcDigProvider,string tcFilePath,bool lDebitNote, out DataTable dtDigTbl)
        {
            try
            {
                DataTable ldtInvoicenumber = new DataTable();
                dtDigTbl = new DataTable();
                cashandjournal.cashjournal ObjLDState = new cashandjournal.cashjournal();
                string lcDescription = "Invoice Number Report for the period from " + tdStartdate.ToString("dd/MM/yyyy") + " to " + tdEnddate.ToString("dd/MM/yyyy") + ".";
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("Cash Reports", lcDescription, 1261, DataFilter.FeaturesReportType.ProfitLoss.GetEnumDescription(), "", "", 0, true);
                // 0 is passed in the slot between tcBranchfilter and tnEntireZone. An empty result
                // comes back without an exception.
                ldtInvoicenumber = ObjLDState.getInvoicenumber(tnAngleselection, tcMainstring, tcSubstring, tdStartdate, tdEnddate, tnStartinvoicenumber, tnEndinvoicenumber, tnParticularbranch, tcBranchfilter, 0, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, ObjLDCommon, tcServicestate, out dtDigTbl, tcDigProvider, tcFilePath,lDebitNote);
                vMessage = ObjLDCommon.gcErrormessage;
                if (ErrorHelper.HasError(vMessage)) throw new Exception(vMessage);

                return ldtInvoicenumber;
            }
            finally
            {
                DBConnection.Kill(ObjLDCommon);
            }
        } 
        #endregion

        #region Form10DB
        /// <summary>
        /// Gets the Form10db table, writes it to a .csv file through dalContracts.DigitalDatFile
        /// and returns that file's path. An error in gcErrormessage, a zero-row table, or a
        /// DigitalFileName containing any character from Path.GetInvalidFileNameChars stops it
        /// before any path or file work.
        /// </summary>
        public string getForm10dbDatFiles(int angleselection, int sortorder, string ReportLocation, string digitalprovider, DateTime Enddate, string tcExchangeOperation, string DigitalFileName = "")
        {
            try
            {
                cashdersttcalc.Stt ObjLDState = new cashdersttcalc.Stt();
                DataTable ldtForm10DB = new DataTable();
                ldtForm10DB = ObjLDState.Form10dbDigitalfilter(ObjLDCommon, "", angleselection, sortorder, ReportLocation, digitalprovider, Enddate, tcExchangeOperation);
                vMessage = ObjLDCommon.gcErrormessage;
                if (ErrorHelper.HasError(vMessage))
                {
                    throw new Exception(vMessage);
                }
                // Only a non-null table with zero rows is rejected here, with a message about
                // digital file support.
                if (ldtForm10DB != null && ldtForm10DB.Rows.Count == 0)
                    throw new Exception("Source does not support Digital files generation");

                if (!string.IsNullOrWhiteSpace(DigitalFileName) && DigitalFileName.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0)
                    throw new ArgumentException("Invalid digital file name.", "DigitalFileName");

                // The default target is the download folder, with a new GUID in the name so
                // separate calls get separate files; a non-blank DigitalFileName replaces the
                // GUID.
                string ReportPath = bllBase.getDownloadPath() + @"\Form10db_" + Guid.NewGuid().ToString() + ".csv";
                if (!string.IsNullOrWhiteSpace(DigitalFileName))
                    ReportPath = bllBase.getDownloadPath() + @"\Form10db_" + DigitalFileName + ".csv";
                // A ReportLocation overrides the download folder and is created if it is missing.
                // For the firm number matching the fixed code, the name comes from Enddate as
                // dd-MM-yyyy, so reruns for one end date target the same file. Other firms use
                // DigitalFileName or a GUID. For example, DigitalFileName "batch1" gives
                // ReportLocation plus "\Form10db_batch1.csv".
                if (!string.IsNullOrWhiteSpace(ReportLocation))
                {
                    if (!System.IO.Directory.Exists(ReportLocation))
                    {

                        System.IO.DirectoryInfo rptDir = System.IO.Directory.CreateDirectory(ReportLocation);
                    }
                    if (CurrUserObj.FirmNumber == "0001")
                        ReportPath = ReportLocation + @"\Form10db_" + Enddate.ToString("dd-MM-yyyy") + ".csv";
                    else
                    {
                        if (!string.IsNullOrWhiteSpace(DigitalFileName))
                            ReportPath = ReportLocation + @"\Form10db_" + DigitalFileName + ".csv";
                        else
                            ReportPath = ReportLocation + @"\Form10db_" + Guid.NewGuid().ToString() + ".csv";
                    }
                }
                // The table is written to the path chosen above, and that same path is what the
                // caller receives.
                new DAL.dalContracts(CurrUserObj).DigitalDatFile(ldtForm10DB, ReportPath, "", "");
                return ReportPath;
            }
            finally
            {
                DBConnection.Kill(ObjLDCommon);
            }
        }
        #endregion

        #region Print Client
        /// <summary>
        /// Passes the client filter, angle, sort order and ignore-confirm flag to
        /// Stt.getClientprintinformation. It writes no history entry and returns an empty table
        /// without an exception.
        /// </summary>
        public DataTable getClientprintinformation(int tnAngleSelection, string tcClientFilter, int tnSortingOrder, int tnIgnoreconfirm)
        {
            try
            {
                DataTable ldtPrintClient = new DataTable();
                cashdersttcalc.Stt ObjLDState = new cashdersttcalc.Stt();
                ldtPrintClient = ObjLDState.getClientprintinformation(ObjLDCommon, tcClientFilter, tnAngleSelection, tnSortingOrder, tnIgnoreconfirm);
                vMessage = ObjLDCommon.gcErrormessage;
                if (ErrorHelper.HasError(vMessage))
                {
                    throw new Exception(vMessage);
                }
                return ldtPrintClient;
            }
            finally
            {
                DBConnection.Kill(ObjLDCommon);
            }
        } 
        #endregion
    }
}
