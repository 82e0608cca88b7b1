#region Directives
using System;
using System.Data;
using System.Data.SqlClient;
using Oracle.ManagedDataAccess.Client;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Inspection;
using dematInstructions;
using System.Data.SqlTypes;
using System.Security.Cryptography.X509Certificates;
using Microsoft.VisualBasic;
#endregion
namespace DAL
{
    /// <summary>
    /// Fetches holdings and stock ageing, builds the daily holding and zero-balance files, and
    /// prepares transfer instructions. Each operation logs to history through dalLDClassLibrary.
    /// </summary>
    public partial class dalBeneficiaryHolding
    {
        #region Globle Variable
        Database loDatabase;
        string lcErrormessage;
        int lnErrorLine;
        Model.modUser oCurrUserObj;
        Ldcommon.ldclasslibrary ldclassLib = null;
        string lcHistoryMethodName = string.Empty;
        string lcHistoryComments = string.Empty;
        #endregion
        #region Constructor
        public dalBeneficiaryHolding(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            loDatabase = DBHelper.GetDatabase(CurrUserObj);
            ldclassLib = new Ldcommon.ldclasslibrary();
            // The connection is opened only here, while most methods close it in their finally
            // block. A later call on the same instance therefore runs after DBConnection.Kill.
            string lcError = DBConnection.Initconnection(CurrUserObj, ldclassLib, "");//Code for connection initialization
        }
        #endregion
        #region Properties

        public modUser CurrUserObj
        {
            get { return oCurrUserObj; }
            set { oCurrUserObj = value; }
        }

        #endregion

        #region ********************** OPERATIONRECORD ************************

        #region getbenholding
        public DataTable GetBeneficiaryholding(int tnEntireexchange, string tcExchange, DateTime tdTransactiondate, string tcBeneficiaryfilter, int tnEntirebranch, string tcBranchfilter, int tnEntireregion, string tcRegionfilter, int tnEntirezone, string tcZonefilter,DateTime tdMarketdate)
        {
            DataTable loDatatable = null;
            try
            {
                // The history fields are instance state and are overwritten by each call that sets
                // them.
                lcHistoryMethodName = "Transaction Date: " + tdTransactiondate.ToString("yyyy-MM-dd") + "#";
                lcHistoryComments = "Bento.dal";
                lnErrorLine = 334;

                beneficiaryholding.benholding benholdingobj = new beneficiaryholding.benholding();
                // The leading 0 is a fixed argument. Filters apply only according to the matching
                // "Entire" flags passed through.
                loDatatable = benholdingobj.getDematholding(0, tnEntireexchange, tcExchange, tdTransactiondate, ldclassLib, tcBeneficiaryfilter, tnEntirebranch, tcBranchfilter, tnEntireregion, tcRegionfilter, tnEntirezone, tcZonefilter,tdMarketdate);
                // The library reports failure through gcErrormessage rather than by throwing. It
                // is checked right after each call so that a failure stops the sequence before the
                // next step runs.
                lcErrormessage = ldclassLib.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }
                return loDatatable;
            }
            finally
            {
                DBConnection.Kill(ldclassLib);
            }
        }


        /// <summary>
        /// Mirrors GetBeneficiaryholding but returns ageing data keyed on the holding date.
        /// </summary>
        public DataTable getStockAgeing(int tnEntireexchange, string tcExchange, DateTime tdHoldingdate, string tcBeneficiaryfilter, int tnEntirebranch, string tcBranchfilter, int tnEntireregion, string tcRegionfilter, int tnEntirezone, string tcZonefilter,DateTime tdMarketdate)
        {
            DataTable loDatatable = null;
            try
            {
                lcHistoryMethodName = "Holding Date: " + tdHoldingdate.ToString("yyyy-MM-dd") + "#";
                lcHistoryComments = "getStockAgeing";
                lnErrorLine = 1625;

                beneficiaryholding.benholding benholdingobj = new beneficiaryholding.benholding();
                loDatatable = benholdingobj.getStockAgeing(0, tnEntireexchange, tcExchange, tdHoldingdate, ldclassLib, tcBeneficiaryfilter, tnEntirebranch, tcBranchfilter, tnEntireregion, tcRegionfilter, tnEntirezone, tcZonefilter,tdMarketdate);
                lcErrormessage = ldclassLib.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }
                return loDatatable;
            }
            finally
            {
                DBConnection.Kill(ldclassLib);
            }
        }
        #endregion

        #region getbenaccount
        /// <summary>
        /// Builds holding and zero-balance tables for each day from tdStartdate to tdenddate. It
        /// returns the holdings and writes all sets to XML.
        /// </summary>
        public DataSet getbenaccount(DateTime tdStartdate, DateTime tdenddate, int tnPledgetminus1, string tcExchangeOperation, int tnIncludeOwnPoaccount, string lcFileName, int tnNewFormat, string tcExchangecode, DateTime tcEndDate)
        {
            DataSet loDataset = new DataSet();
            DataSet loDataset2 = new DataSet();
            DataTable dt2 = new DataTable();
            DataTable loDatatable = null;
            try
            {
                dalLDClassLibrary ldObj = new dalLDClassLibrary(CurrUserObj);
                //Code for History Maintance
                ldObj.OptionHistory("getbenaccount", "Benholding1", 9999, "", "", "", 0, true);
                Inspectionofbooksofaccounts loInspectionofbooksofaccounts = new Inspectionofbooksofaccounts();
                // The day count is inclusive of both ends. For example, a start on the 1st and an
                // end on the 3rd gives 2 and so three passes, producing tables Date0 to Date2. If
                // the end date is before the start date, the loop never runs, yet all three files
                // are still written from empty sets.
                int totaldates = Convert.ToInt32((tdenddate - tdStartdate).Days);
                for (int i = 0; i <= totaldates; i++)
                {
                    loDatatable = new DataTable();
                    DateTime transdate = tdStartdate.AddDays(i);
                    loDatatable = loInspectionofbooksofaccounts.benholding(ldclassLib, transdate, tnPledgetminus1, tcExchangeOperation, tnIncludeOwnPoaccount, tnNewFormat, tcExchangecode, tcEndDate);
                    lcErrormessage = ldclassLib.gcErrormessage;
                    if (ErrorHelper.HasError(lcErrormessage))
                    {
                        throw new Exception(lcErrormessage);
                    }
                    DataColumn loDataColumn = loDatatable.Columns.Add("Serial");
                    DataColumn loDataColumn1 = loDatatable.Columns.Add("Operationresult");
                    // Serials restart at 1 for each day's holding table and again for its
                    // zero-balance table.
                    long lnSerial = 0;
                    foreach (DataRow dr in loDatatable.Rows)
                    {
                        // Every returned row is marked "S" regardless of content.
                        dr["Operationresult"] = "S";
                        dr["Serial"] = Convert.ToString(++lnSerial);
                    }

                    DataTable loDatatablezero = loInspectionofbooksofaccounts.benholdingzero(ldclassLib, transdate, tnPledgetminus1, tcExchangeOperation, tnIncludeOwnPoaccount);
                    lcErrormessage = ldclassLib.gcErrormessage;
                    if (ErrorHelper.HasError(lcErrormessage))
                    {
                        throw new Exception(lcErrormessage);
                    }
                    // Both datasets use the same "Date" + i names. This is allowed because each
                    // name is unique within its own dataset.
                    loDatatable.TableName = "Date" + i;

                    loDatatable.Columns.Add("StartDate");
                    // Only the first row carries StartDate. An empty day still gets the column but
                    // no value.
                    if (loDatatable != null && loDatatable.Rows.Count > 0)
                    {
                        loDatatable.Rows[0]["StartDate"] = transdate.ToString("yyyy-MM-dd");
                    }

                    loDataset.Tables.Add(loDatatable);

                    loDatatablezero.TableName = "Date" + i;

                    DataColumn DateColumn = loDatatablezero.Columns.Add("Date");
                    loDatatablezero.Columns.Add("Serial");
                    DataColumn PoDataColumn1 = loDatatablezero.Columns.Add("Operationresult");

                    lnSerial = 0;
                    foreach (DataRow dr in loDatatablezero.Rows)
                    {
                        dr["Date"] = transdate.ToString("yyyy-MM-dd");
                        dr["Operationresult"] = "S";
                        dr["Serial"] = Convert.ToString(++lnSerial);
                    }

                    loDataset2.Tables.Add(loDatatablezero);
                    // dt2 collects the zero-balance rows of all days into one table for the single
                    // Excel export. Each row's Date column tells the days apart.
                    dt2.Merge(loDatatablezero);

                }
                // Three files are written: the per-day zero-balance tables under lcFileName, the
                // holdings under "NCD" + lcFileName, and the merged zero-balance rows under
                // "Excel1/" + lcFileName.
                XmlFileWriter.DataSetToXml(loDataset2, lcFileName);
                XmlFileWriter.DataSetToXml(loDataset, "NCD" + lcFileName);
                XmlFileWriter.DataTableToXml(dt2, "Excel1/" + lcFileName, true);
                return loDataset;
            }
            finally
            {
                DBConnection.Kill(ldclassLib);
            }
        }
        #endregion

        #region getbenfilexport
        /// <summary>
        /// Exporting beneficiary demat export
        /// </summary>
        /// <returns></returns>
        public string getbenfilexport(string tcFilepath, string tcxmlfilename, DateTime dtstartdate, out string tcexporfile, string tcOperation, string tcExchangecode, int tnOldformat, out string tcCmExportFile, string lcZeroFileName, out string tcZeroexporfile)
        {
            string lcReturn = string.Empty;
            Inspectionofbooksofaccounts loInspectionObj;
            // The out values are cleared first because the catch block can return before either
            // export call has set them. The compiler requires every out parameter to be assigned
            // on that path.
            tcexporfile = tcCmExportFile = tcZeroexporfile = string.Empty;
            try
            {
                dalLDClassLibrary ldObj = new dalLDClassLibrary(CurrUserObj);
                //Code for History Maintance
                ldObj.OptionHistory("getbenfilexport", "Benholding2", 9999, "", "", "", 0, true);
                
                // code for Inspectionofbooksofaccounts function
                loInspectionObj = new Inspectionofbooksofaccounts();
                // A new AldeRia.ldclasslibrary is passed on each call, so no state from an earlier
                // export is shared through it.
                lcReturn = loInspectionObj.benfileexport(ldclassLib, tcFilepath, tcxmlfilename, dtstartdate, out tcexporfile, tcOperation, tcExchangecode, new AldeRia.ldclasslibrary(), tnOldformat, out tcCmExportFile);
                lcErrormessage = ldclassLib.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }

                //Export Zero Balance Files
                lcReturn = loInspectionObj.benzerofileexport(ldclassLib, tcFilepath, bllBase.getDownloadPath() + "Excel1/" + lcZeroFileName + ".txt", dtstartdate, out tcZeroexporfile, tcOperation, tcExchangecode, new AldeRia.ldclasslibrary());
                lcErrormessage = ldclassLib.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }
                return lcReturn;
            }
            catch (Exception)
            {
                lcErrormessage = ldclassLib.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }
                return lcReturn;
            }
        }
        #endregion

        /// <summary>
        /// Returns query text for the caller to run and executes nothing itself. The login operator
        /// filter is appended last, so its output must start with a connector that can follow the
        /// WHERE clause.
        /// </summary>
        public string getNCDClientBen()
        {
            int lnRecordCode = 2101;
            string lcOperationName = "getNCDClientBen";

            dalLDClassLibrary ldObj = new dalLDClassLibrary(CurrUserObj);
            //Code for History Maintance
            ldObj.OptionHistory("LDdal.dal", lcOperationName, lnRecordCode, "", "", "", 0, true);

            string getbenneficiaryFilterByProduverNCDClient = @"select 
        DISTINCT firmnumber || '-'|| del_code productvertype
        from del_con_New WHERE firmnumber = '" + CurrUserObj.FirmNumber + "' And del_code||firmnumber = '" + CurrUserObj.FirmNumber + "' And firmnumber = '" + CurrUserObj.FirmNumber + "' " + ldclassLib.Loginoperatorfilter("del_code", "firmnumber", 1, true);

            return getbenneficiaryFilterByProduverNCDClient;
        }
        #region ********************  POA TO NBFC TRANSFERS  *****************

        /// <summary>
        /// For Clearing + Trading member,Clearing Member and Trading Member
        /// login, POA to NBFC Transfers to NBFC Login
        /// This method is for Operation from Form
        /// Operation 1 : Introduced For Bento
        /// </summary>
        /// <param name="tcDpid"></param>
        /// <param name="tcDepository"></param>
        /// <param name="tdExecutiondate"></param>
        /// <param name="tnEntireserialno"></param>
        /// <param name="tnStartserial"></param>
        /// <param name="tnEndserial"></param>
        /// <param name="tcTransfertype"></param>
        /// <param name="tcInstructiontype"></param>
        /// <param name="tcExchangecode"></param>
        /// <param name="tlInterdepository"></param>
        /// <param name="tcOperation"></param>
        /// <param name="OptionType"></param>
        /// <param name="tnReinitialize"></param>
        /// <returns></returns>
        public DataSet GetPoaToNbfcInstruction(string tcDpid, string tcDepository, DateTime tdExecutiondate, int tnEntireserialno, long tnStartserial, long tnEndserial, string tcTransfertype, string tcInstructiontype, string tcExchangecode, bool tlInterdepository, string tcOperation, string OptionType, int tnReinitialize)
        {
            DataSet loDataSet = new DataSet();
            try
            {
                Ldmasters.ldclasslibrary slipobj = new Ldmasters.ldclasslibrary();
                deminst demInstobj = new deminst();

                // The comparison is case-sensitive. A null OptionType throws
                // NullReferenceException before any history is written.
                if (OptionType.Equals("BENTO") || OptionType.Equals("REENTERQTY"))
                {
                    string lcHistoryTransferDesc = string.Empty;
                    int lnRecordCode;
                    // Only the history description and record code differ between BENTO and
                    // REENTERQTY. Both use the same instruction call.
                    if (OptionType.Equals("BENTO"))
                    {
                        lcHistoryTransferDesc = "getBentoForFormOperation";
                        lnRecordCode = 870;
                    }
                    else
                    {
                        lcHistoryTransferDesc = "reenterGetBentoForFormOperation";
                        lnRecordCode = 912;
                    }
                    dalLDClassLibrary ldObj = new dalLDClassLibrary(CurrUserObj);
                    //Code for History Maintance
                    ldObj.OptionHistory("Bento.dal", lcHistoryTransferDesc, lnRecordCode, "", "", "", 0, true);
                    // .Date drops the time of day, so any execution time on the same day gives the
                    // same instructions.
                    loDataSet = demInstobj.BentoclientInstruction(ldclassLib, slipobj, tcDpid, tcDepository, tcExchangecode, tdExecutiondate.Date, tlInterdepository, "False", tcOperation, new AldeRia.ldclasslibrary(), tnReinitialize, tnEntireserialno, tnStartserial, tnEndserial);
                    lcErrormessage = ldclassLib.gcErrormessage;
                    if (ErrorHelper.HasError(lcErrormessage))
                    {
                        throw new Exception(lcErrormessage);
                    }
                }
                else
                {
                    string lcHistoryTransferDesc = "getPoaToNbfcForFormOperation";
                    int lnRecordCode = 1440;
                    dalLDClassLibrary ldObj = new dalLDClassLibrary(CurrUserObj);
                    //Code for History Maintance
                    ldObj.OptionHistory("Bento.dal", lcHistoryTransferDesc, lnRecordCode, "", "", "", 0, true);
                    DataTable loManualexport = null;
                    DataTable loInstructionexport = null;

                    // Any OptionType other than BENTO or REENTERQTY always clubs by ISIN and uses
                    // no exchange filter.
                    int tnClubisin = 1;
                    int tnEntireexchange = 0;

                    //Code for getNbfcpoaslipbook
                    loInstructionexport = slipobj.getNbfcpoaslipbook(tnClubisin, tnEntireexchange, "TRANTYPE='02' ", "", "", "False", ldclassLib);
                    lcErrormessage = ldclassLib.gcErrormessage;
                    if (ErrorHelper.HasError(lcErrormessage))
                    {
                        throw new Exception(lcErrormessage);
                    }
                    // Convert.ToInt16 throws OverflowException for serials outside -32768 to
                    // 32767, even though the parameters are long.
                    loManualexport = demInstobj.PoatoNbfcInstruction(ldclassLib, tcDpid, tcDepository, tdExecutiondate.Date, tnEntireserialno, (int)Convert.ToInt16(tnStartserial), (int)Convert.ToInt16(tnEndserial), tcTransfertype, tcInstructiontype, new AldeRia.ldclasslibrary(), tnReinitialize);
                    lcErrormessage = ldclassLib.gcErrormessage;
                    if (ErrorHelper.HasError(lcErrormessage))
                    {
                        throw new Exception(lcErrormessage);
                    }
                    loDataSet.Tables.Add(loManualexport.Copy());
                    loDataSet.Tables.Add(loInstructionexport.Copy());

                    // The names are assigned by index, so they depend on the slip table being
                    // added before the instruction table.
                    loDataSet.Tables[0].TableName = "Sliptable";
                    loDataSet.Tables[1].TableName = "Instructiontable";
                    // This third table, Tables[2], is a fresh copy that keeps the source table's
                    // own name, not "Instructiontable", so it is reached by index.
                    loDataSet.Tables.Add(loInstructionexport.Copy());


                }
                return loDataSet;
            }
            finally
            {
                DBConnection.Kill(ldclassLib);
            }
        } /* GetPoaToNbfcInstruction */



        /// <summary>
        /// Export Function : POA TO NBFC Export
        /// </summary>
        /// <returns></returns>

        public DataTable getPOAtoNBFCExport(string tcCertificatesubject, string tcDpcode, int tnDirectexport, string tcFilepath, string tcBentopoolXmlfile, DateTime tdExecutiondate, int tnEdpmversion, int tnSpeedeexport, int tnPrefixformat, string tcTransferreasoncode, string tcTransferreason, int tnPhysicaltransfer,string tcDepository, string tcTransfercriteria, string tcInstructiontype,int tnFreezerecords)
        {
            DataTable loExport = new DataTable();
            try
            {

                // The export is logged under the same description and record code as the form
                // operation in GetPoaToNbfcInstruction.
                string lcHistoryTransferDesc = "getPoaToNbfcForFormOperation";
                int lnRecordCode = 1440;
                dalLDClassLibrary ldObj = new dalLDClassLibrary(CurrUserObj);
                //Code for History Maintance
                ldObj.OptionHistory("Bento.dal", lcHistoryTransferDesc, lnRecordCode, "", "", "", 0, true);
                // The export here always requests a real file, never a pseudo one.
                int tnPseudoExportFile = 0;
                deminst demins = new deminst();

                loExport = demins.Export("False", tcCertificatesubject, tcDpcode, tnDirectexport, tnPseudoExportFile, tcFilepath, tcBentopoolXmlfile, tdExecutiondate, tnEdpmversion, ldclassLib, tnSpeedeexport, new AldeRia.ldclasslibrary(), tnPrefixformat, tcTransferreasoncode, tcTransferreason, tnPhysicaltransfer,tcDepository,tcTransfercriteria,tcInstructiontype,tnFreezerecords);
                lcErrormessage = ldclassLib.gcErrormessage;
                
                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }

                return loExport;
            }
            finally
            {
                DBConnection.Kill(ldclassLib);
            }
        } /* getPOAtoNBFCExport */

        /// <summary>
        /// For Clearing + Trading member,Clearing Member and Trading Member
        /// login, POA to NBFC Transfers to NBFC Login
        /// This method is when Auto Uploaded from FTP site for Bento OR Reenter from Gui
        /// This method is for Operation
        /// Operation 1 : Introduced For Bento
        /// </summary>
        /// <param name="tcSlipbookxmlfile"></param>
        /// <param name="tcInstructionxmlfile"></param>
        /// <param name="tcDpid"></param>
        /// <param name="tcDepository"></param>
        /// <param name="tcExchangecode"></param>
        /// <param name="tdExecutiondate"></param>
        /// <param name="tlInterdepository"></param>
        /// <param name="tcParentbroker"></param>
        /// <param name="tcOperation"></param>
        /// <param name="tnReinitialize"></param>
        /// <returns></returns>
        public DataSet BentoclientInstructionadd(string tcSlipbookxmlfile, string tcInstructionxmlfile, string tcDpid, string tcDepository, string tcExchangecode, DateTime tdExecutiondate, bool tlInterdepository,  string tcParentbroker, string tcOperation, int tnReinitialize, int tnClubisin, string tcOrderby, int tnEntireserial, long tnStartserialnumber, long tnEndserialnumber, string OptionType)
        {
            DataSet loDataSet = new DataSet();
            string lcHistoryTransferDesc = string.Empty;
            int lnRecordCode = 0;
            try
            {
                Ldmasters.ldclasslibrary ldclassobj = new Ldmasters.ldclasslibrary();
                deminst demInstobj = new deminst();
                // For any other OptionType the method returns an empty DataSet and writes no
                // history entry.
                if (OptionType.Equals("BENTO") || OptionType.Equals("REENTERQTY"))
                {
                    if (OptionType.Equals("BENTO"))
                    {
                        lcHistoryTransferDesc = "getBentoFromFTPForOperation";
                        lnRecordCode = 870;
                    }
                    else
                    {
                        lcHistoryTransferDesc = "reenterGetBentoAddForOperation";
                        lnRecordCode = 912;
                    }
                    dalLDClassLibrary ldObj = new dalLDClassLibrary(CurrUserObj);
                    //Code for History Maintance
                    ldObj.OptionHistory("Bento.dal", lcHistoryTransferDesc, lnRecordCode, "", "", "", 0, true);

                    loDataSet = demInstobj.BentoclientInstructionadd(ldclassLib, ldclassobj, tcSlipbookxmlfile, tcInstructionxmlfile, tcDpid, tcDepository, tcExchangecode, tdExecutiondate, tlInterdepository, tcParentbroker, "False", tcOperation, tnReinitialize, tnClubisin, tcOrderby, tnEntireserial, tnStartserialnumber, tnEndserialnumber);
                    lcErrormessage = ldclassLib.gcErrormessage;
                    if (ErrorHelper.HasError(lcErrormessage))
                    {
                        throw new Exception(lcErrormessage);
                    }
                }
                return loDataSet;
            }
            finally
            {
                DBConnection.Kill(ldclassLib);
            }
        }/* BentoclientInstructionadd */
        #endregion
        #endregion
    /* Class BeneficiaryHolding */
    }
    /* Namespace DAL */
}
