/*
 * Gathers depository and power-of-attorney stock data for the current user and returns it packed
 * into compressed zip containers. getDPIDdetails reads the DP master and setup parameters.
 * PoaBenimpo copies uploaded files into the download folder, runs the import through the data
 * layer, maps up to six result tables to grid rows, cuts them into chunks and packs them.
 * setPOAStockinTransit packs success and failure rows for stock in transit. Each method follows
 * the same order: query, map the table to a list, pack with Compressor, then clear the tables and
 * lists before returning Compressor.Execute's result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Data;

namespace BLL
{
    /// <summary>
    /// Each public method returns a Model.clsZipFile built by Compressor.Execute from a container
    /// list, so callers must read its entries in the same order the method added them.
    /// </summary>
    public class bllPOABeneficiaryStock : BllDisposable
    {
        /// <summary>
        /// Set once by the constructor and passed to every data-layer object and helper business
        /// object this class creates, so all queries run for the same user.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }

        public bllPOABeneficiaryStock(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        #region POABeneficiaryStock

        /// <summary>
        /// Returns a container with two entries in this order: the DP master list, then the setup
        /// parameter list. Both out paths stay empty strings unless lcOptionName equals the
        /// string-table option checked below.
        /// </summary>
        public Model.clsZipFile getDPIDdetails(string lcOptionName, out string FilePath, out string FilePathMargPledge)
        {
            System.Data.DataTable ldt = new System.Data.DataTable();
            // Fixed arguments for getdpmaster: closed flag 1, maintenance type 0, empty client,
            // user and DP id strings, and a POA type read from the string table.
            int lnDpClosed = 1;
            string lcUserCode = string.Empty;
            int lntypeofmaintainance = 0;
            string lcdpid = string.Empty;
            string lccmclicode = string.Empty;
            string lcdppoatype = string.Empty;
            string lcuserpoatype = Reports.StringTable.mGetKeyValue(10962);

            FilePath = string.Empty;
            FilePathMargPledge = string.Empty;

            ldt = new DAL.dalPOABeneficiaryStock(CurrUserObj).getdpmaster(lnDpClosed, lntypeofmaintainance, lccmclicode, lcUserCode, lcdpid, lcuserpoatype);
            // DataTableToDpMaster disposes the table it is given, so ldt must not be read again
            // after this call.
            List<Model.DpMasterSC> lqDpMaster = DataTableToDpMaster(ldt).ToList();

            // ldt is pointed at a fresh table for the setup query; the earlier table was already
            // cleared by the mapper.
            ldt = new System.Data.DataTable();
            ldt = new DAL.dalLDClassLibrary(CurrUserObj).getsetupparameters(0, 1);
            List<Model.GetSetupParameters> QSetup = (new bllOfflineOrderEntry(CurrUserObj)).GetSetup(ldt);
            if (lcOptionName == Reports.StringTable.mGetKeyValue(820036))
            {
                string fileName = string.Empty;
                // Both names come from getExchfilename with the current time and the same empty
                // arguments, differing only in the string-table key; the fileName out value is
                // overwritten by the second call and not used.
                FilePath = new DAL.dalMarginMoney(CurrUserObj).getExchfilename("", DateTime.Now, Reports.StringTable.mGetKeyValue(820069), "", "", "", out fileName, 0);
                FilePathMargPledge = new DAL.dalMarginMoney(CurrUserObj).getExchfilename("", DateTime.Now, Reports.StringTable.mGetKeyValue(820098), "", "", "", out fileName, 0);
            }

            List<Model.ListContainer> containerQList = new List<Model.ListContainer>();
            // The argument order here fixes the entry order inside the returned zip: DP master
            // first, setup second.
            containerQList = Compressor.AddCollection(Compressor.ExeByte(lqDpMaster), Compressor.ExeByte(QSetup));

            // Released only after Compressor.ExeByte has been called on both lists; the return
            // value is built from containerQList alone.
            lqDpMaster.Clear();
            lqDpMaster = null;
            QSetup.Clear();
            QSetup = null;
            DisposeDataTable(ref ldt);
            ldt = null;

            return Compressor.Execute(containerQList);
        }

        /// <summary>
        /// loop to change to list type
        /// </summary>
        /// <param name="dt"></param>
        /// <returns>List</returns>
        private List<Model.DpMasterSC> DataTableToDpMaster(DataTable dt)
        {
            List<Model.DpMasterSC> lqDpMaster = null;
            try
            {
                // Row order is kept. An empty table gives an empty list. Each field is read by a
                // column name from the string table and passed through bllBase.String.
                lqDpMaster = dt.Rows.Cast<DataRow>().Select(r => new Model.DpMasterSC
                {
                    DpCode = bllBase.String(r[Reports.StringTable.mGetKeyValue(132611)]),
                    DepositoryName = bllBase.String(r[Reports.StringTable.mGetKeyValue(107743)]),
                    Depository = bllBase.String(r[Reports.StringTable.mGetKeyValue(1151746)]),
                }).ToList();
            }
            catch (Exception Ex)
            {
                // Any mapping error is passed up to the caller, and in that case the table is not
                // disposed here.
                throw Ex;
            }

            // The caller's table is cleared and disposed, but the caller's variable still refers
            // to it because the parameter is not passed by ref.
            DisposeDataTable(ref dt);
            dt = null;
            return lqDpMaster;
        }

        /// <summary>
        /// Most flags are forwarded unchanged to the data-layer PoaBen call. This method stages the
        /// input files, checks the returned error text and packs six result sets. Container entry
        /// order: company DP-wise, company POA-wise, fail controller, fail range, margin
        /// beneficiary upload, LD include.
        /// </summary>
        public Model.clsZipFile PoaBenimpo(DateTime tdValuedate, string tcDepository, string tcFilename, string tcPoacode, string strOptionName,
            string strPOAFileType, int inignoreholidays, int innsdledpm, string lccmainfilename, int lnPersonalFee, string cMarginFileName,
            string tcMailMarginFileName, int inintraday, int nIgnoreinactive, out string lcErrorMeassge, int inindp37file, int nIgnorenonpoa,
            int inIncludesaturday, int SpeedECSV, int SHCILNSDLPledge, int incommonfileformat, int tnFastMethod,string tcUnpledgecuspaFileName,string tcInvokCUSPA,int nIncrementalfile,int nBankTieUpFile,int nShowFailure, int lnuseagreementno)
        {
            DataTable ldtCompanyDPWise = new DataTable();
            DataTable ldtCompanyPoaWise = new DataTable();
            DataTable ldtFailController = new DataTable();
            DataTable ldtFailRange = new DataTable();
            // File names are joined to Path by plain string concatenation, so Path + tcFilename is
            // the exact path handed to the data layer.
            string Path = bllBase.getDownloadPath("", false);
            string lcBOMarginFilename = string.Empty;
            string lcPoaUPloadNoNPoa = string.Empty;
            lcErrorMeassge = string.Empty;

            // Logs the main and margin file names before any file is touched.
            bllBase.WriteLog(Reports.StringTable.mGetKeyValue(820155), Reports.StringTable.mGetKeyValue(820176) + tcFilename + Reports.StringTable.mGetKeyValue(820203) + cMarginFileName, Reports.StringTable.mGetKeyValue(14588), true,true);

            // Staging runs only when the download path contains the string-table marker. lcDrive
            // is the same path with that marker replaced, and any listed file found under lcDrive
            // is copied into Path. Without the marker the data layer reads Path directly.
            if (Path.ToUpper().Contains(Reports.StringTable.mGetKeyValue(820244)))
            {
                string lcDrive = Path.ToUpper().Replace(Reports.StringTable.mGetKeyValue(820244), Reports.StringTable.mGetKeyValue(366043));
                if (System.IO.File.Exists(lcDrive + tcFilename))
                {
                    // Both the source and target names are checked before deleting.
                    // EnsureWithinFolder throws ArgumentException if the name resolves outside
                    // either folder.
                    EnsureWithinFolder(lcDrive, tcFilename);
                    EnsureWithinFolder(Path, tcFilename);
                    // File.Copy without overwrite fails when the target exists, so the old copy is
                    // deleted first. File.Delete does nothing if the file is absent.
                    System.IO.File.Delete(Path + tcFilename);
                    System.IO.File.Copy(lcDrive + tcFilename, Path + tcFilename);
                }
                if (!string.IsNullOrWhiteSpace(cMarginFileName) && System.IO.File.Exists(lcDrive + cMarginFileName))
                {
                    EnsureWithinFolder(lcDrive, cMarginFileName);
                    EnsureWithinFolder(Path, cMarginFileName);
                    System.IO.File.Delete(Path + cMarginFileName);
                    System.IO.File.Copy(lcDrive + cMarginFileName, Path + cMarginFileName);
                }
                // A combined value such as "a.csv|b.csv" is split on '|': "a.csv" is kept as
                // tcUnpledgecuspaFileName and passed on by name, while "b.csv" becomes
                // lcPoaUPloadNoNPoa and is the part staged here.
                if (!string.IsNullOrWhiteSpace(tcUnpledgecuspaFileName) && tcUnpledgecuspaFileName.Contains(Reports.StringTable.mGetKeyValue(11675)))
                {
                    lcPoaUPloadNoNPoa = tcUnpledgecuspaFileName.Split('|')[1];
                    tcUnpledgecuspaFileName = tcUnpledgecuspaFileName.Split('|')[0];
                    if (System.IO.File.Exists(lcDrive + lcPoaUPloadNoNPoa))
                    {
                        EnsureWithinFolder(lcDrive, lcPoaUPloadNoNPoa);
                        EnsureWithinFolder(Path, lcPoaUPloadNoNPoa);
                        System.IO.File.Delete(Path + lcPoaUPloadNoNPoa);
                        System.IO.File.Copy(lcDrive + lcPoaUPloadNoNPoa, Path + lcPoaUPloadNoNPoa);
                    }
                }
                // tcInvokCUSPA may hold a full path; only its file-name part is used for both
                // source and target. For example, "C:\in\inv.txt" becomes "inv.txt".
                if (!string.IsNullOrWhiteSpace(tcInvokCUSPA) && System.IO.File.Exists(lcDrive + System.IO.Path.GetFileName(tcInvokCUSPA)))
                {
                    System.IO.File.Delete(Path + System.IO.Path.GetFileName(tcInvokCUSPA));
                    System.IO.File.Copy(lcDrive + System.IO.Path.GetFileName(tcInvokCUSPA), Path + System.IO.Path.GetFileName(tcInvokCUSPA));
                }

                // Only when SpeedECSV is 1. The first '|' part stays in tcMailMarginFileName and
                // the second becomes lcBOMarginFilename, which is staged. Otherwise
                // lcBOMarginFilename stays empty when passed on.
                if (SpeedECSV == 1 && !string.IsNullOrWhiteSpace(tcMailMarginFileName) && tcMailMarginFileName.Contains(Reports.StringTable.mGetKeyValue(11675)))
                {
                    lcBOMarginFilename = tcMailMarginFileName.Split('|')[1];
                    tcMailMarginFileName = tcMailMarginFileName.Split('|')[0];
                    if (System.IO.File.Exists(lcDrive + lcBOMarginFilename))
                    {
                        EnsureWithinFolder(lcDrive, lcBOMarginFilename);
                        EnsureWithinFolder(Path, lcBOMarginFilename);
                        System.IO.File.Delete(Path + lcBOMarginFilename);
                        System.IO.File.Copy(lcDrive + lcBOMarginFilename, Path + lcBOMarginFilename);
                    }
                }
            }

            DataTable ldtTMarginBenefUpload = new DataTable();
            DataTable ldtLDInclude = new DataTable();

            // The main and margin names reach the data layer prefixed with Path, so an empty
            // cMarginFileName sends Path alone. The other file names are passed bare. Six tables
            // come back through out parameters.
            string errorMessage = (new DAL.dalPOABeneficiaryStock(CurrUserObj)).PoaBen(tdValuedate, tcDepository, Path + tcFilename, tcPoacode, strOptionName, strPOAFileType, inignoreholidays, innsdledpm, out ldtCompanyDPWise, out ldtCompanyPoaWise, lccmainfilename, lnPersonalFee, Path + cMarginFileName, tcMailMarginFileName, inintraday, nIgnoreinactive, out ldtFailController, out ldtFailRange, inindp37file, nIgnorenonpoa, inIncludesaturday, SpeedECSV, SHCILNSDLPledge, out ldtTMarginBenefUpload, incommonfileformat, tnFastMethod, lcBOMarginFilename, lcPoaUPloadNoNPoa, tcUnpledgecuspaFileName,tcInvokCUSPA, nIncrementalfile, nBankTieUpFile, out ldtLDInclude, nShowFailure, lnuseagreementno);

            string lcErrorMessage = string.Empty;
            // ErrorHelper.HasError pulls the message out of the returned text. The message is
            // written to the out parameter and also thrown, so nothing after this runs on failure.
            if (DAL.ErrorHelper.HasError(errorMessage, out lcErrorMessage))
            {
                lcErrorMeassge = lcErrorMessage;
                throw new Exception(lcErrorMessage);
            }

            // Lists start empty so that a null or empty result table still yields an entry in the
            // container.
            List<Model.PoaBenfImpGridDataSC> queryCompanyDPWise = new List<Model.PoaBenfImpGridDataSC>();
            List<Model.PoaBenfImpGridDataSC> queryCompanyPoaWise = new List<Model.PoaBenfImpGridDataSC>();
            List<Model.PoaBenfImpGridDataSC> queryFailController = new List<Model.PoaBenfImpGridDataSC>();
            List<Model.PoaBenfImpGridDataSC> queryFailRange = new List<Model.PoaBenfImpGridDataSC>();
            List<Model.PoaBenfImpGridDataSC> queryTMarginBenefUpload = new List<Model.PoaBenfImpGridDataSC>();
            List<Model.PoaBenfImpGridDataSC> queryLDInclude = new List<Model.PoaBenfImpGridDataSC>();

            // The four grid tables use the eleven-field mapper, the margin upload uses the
            // four-field mapper and LD include uses the nine-field one. Every mapper disposes the
            // table passed to it.
            if (ldtCompanyDPWise != null && ldtCompanyDPWise.Rows.Count > 0) queryCompanyDPWise = ParallelDataTableToPoaBenfLargeData(ldtCompanyDPWise);
            if (ldtCompanyPoaWise != null && ldtCompanyPoaWise.Rows.Count > 0) queryCompanyPoaWise = ParallelDataTableToPoaBenfLargeData(ldtCompanyPoaWise);
            if (ldtFailController != null && ldtFailController.Rows.Count > 0) queryFailController = ParallelDataTableToPoaBenfLargeData(ldtFailController);
            if (ldtFailRange != null && ldtFailRange.Rows.Count > 0) queryFailRange = ParallelDataTableToPoaBenfLargeData(ldtFailRange);
            if (ldtTMarginBenefUpload != null && ldtTMarginBenefUpload.Rows.Count > 0) queryTMarginBenefUpload = ParalallelDataTableToPoaBenf(ldtTMarginBenefUpload);
            if (ldtLDInclude != null && ldtLDInclude.Rows.Count > 0) queryLDInclude = PllParallelDataTableToPoaBenf(ldtLDInclude);

            // Each list is cut by Compressor.SplitIntoChunks with a size argument of 50000 and
            // serialized with the same string-table name and the flag true, giving one list of zip
            // parts per result set.
            var CDWchunkList = Compressor.SplitIntoChunks(queryCompanyDPWise, 50000);
            List<Model.clsZipFile> zipCDW = Compressor.SerializeLargeData(ref CDWchunkList, Reports.StringTable.mGetKeyValue(217042), true);

            var CPWchunkList = Compressor.SplitIntoChunks(queryCompanyPoaWise, 50000);
            List<Model.clsZipFile> zipCPW = Compressor.SerializeLargeData(ref CPWchunkList, Reports.StringTable.mGetKeyValue(217042), true);

            var FCchunkList = Compressor.SplitIntoChunks(queryFailController, 50000);
            List<Model.clsZipFile> zipFC = Compressor.SerializeLargeData(ref FCchunkList, Reports.StringTable.mGetKeyValue(217042), true);

            var FRchunkList = Compressor.SplitIntoChunks(queryFailRange, 50000);
            List<Model.clsZipFile> zipFR = Compressor.SerializeLargeData(ref FRchunkList, Reports.StringTable.mGetKeyValue(217042), true);

            var TMARchunkList = Compressor.SplitIntoChunks(queryTMarginBenefUpload, 50000);
            List<Model.clsZipFile> zipTMAR = Compressor.SerializeLargeData(ref TMARchunkList, Reports.StringTable.mGetKeyValue(217042), true);

            var LDInchunkList = Compressor.SplitIntoChunks(queryLDInclude, 50000);
            List<Model.clsZipFile> zipLDInc = Compressor.SerializeLargeData(ref LDInchunkList, Reports.StringTable.mGetKeyValue(217042), true);

            List<Model.ListContainer> containerQList = new List<Model.ListContainer>();
            // The argument order sets the six container entries the caller reads back.
            containerQList = Compressor.AddCollection(Compressor.ExeByte(zipCDW), Compressor.ExeByte(zipCPW), Compressor.ExeByte(zipFC), Compressor.ExeByte(zipFR), Compressor.ExeByte(zipTMAR), Compressor.ExeByte(zipLDInc));

            // Non-empty tables were already cleared by their mappers; these calls also cover the
            // empty ones that were never mapped.
            DisposeDataTable(ref ldtCompanyDPWise);
            DisposeDataTable(ref ldtCompanyPoaWise);
            DisposeDataTable(ref ldtFailController);
            DisposeDataTable(ref ldtFailRange);
            DisposeDataTable(ref ldtTMarginBenefUpload);

            ldtCompanyDPWise = null;
            ldtCompanyPoaWise = null;
            ldtFailController = null;
            ldtFailRange = null;
            ldtTMarginBenefUpload = null;

            queryCompanyDPWise.Clear();
            queryCompanyPoaWise.Clear();
            queryFailController.Clear();
            queryFailRange.Clear();
            queryTMarginBenefUpload.Clear();

            queryCompanyDPWise = null;
            queryCompanyPoaWise = null;
            queryFailController = null;
            queryFailRange = null;
            queryTMarginBenefUpload = null;

            // Chunk and zip lists are released only after containerQList has been built from the
            // zips.
            DisposeGenericList(ref CPWchunkList);
            DisposeGenericList(ref CDWchunkList);
            DisposeGenericList(ref FRchunkList);
            DisposeGenericList(ref FCchunkList);
            DisposeGenericList(ref TMARchunkList);
            DisposeGenericList(ref LDInchunkList);

            DisposeGenericList(ref zipCDW);
            DisposeGenericList(ref zipCPW);
            DisposeGenericList(ref zipFR);
            DisposeGenericList(ref zipFC);
            DisposeGenericList(ref zipTMAR);
            DisposeGenericList(ref zipLDInc);

            return Compressor.Execute(containerQList);
        }

        #endregion

        /// <summary>
        /// parallel loop to change to list type
        /// Loads large data quickly but remember that there are cons also
        /// </summary>
        /// <param name="dt"></param>
        /// <returns>List</returns>
        private List<Model.PoaBenfImpGridDataSC> ParalallelDataTableToPoaBenf(DataTable dt)
        {
            List<Model.PoaBenfImpGridDataSC> queryCompanyDpWise = null;
            try
            {
                // PLINQ with AsOrdered maps rows in parallel but returns them in table order. The
                // quantity is read through GetInt32 and then converted to double.
                queryCompanyDpWise = dt.Rows.Cast<DataRow>().AsParallel().AsOrdered().Select(r => new Model.PoaBenfImpGridDataSC
                {
                    CCLICODE = BLLConverter.GetString(r, Reports.StringTable.mGetKeyValue(12395)),
                    CDPCODE = BLLConverter.GetString(r, Reports.StringTable.mGetKeyValue(1216169)),
                    CDPID = BLLConverter.GetString(r, Reports.StringTable.mGetKeyValue(771370)),
                    NQUANTITY = Convert.ToDouble(BLLConverter.GetInt32(r, Reports.StringTable.mGetKeyValue(176359)))
                }).ToList();
            }
            catch (Exception Ex)
            {
                // PLINQ reports errors raised inside the Select as an AggregateException from
                // ToList, and that exception is what is rethrown here.
                throw Ex;
            }

            DisposeDataTable(ref dt);
            dt = null;
            return queryCompanyDpWise;
        }
        /// <summary>
        /// parallel loop to change to list type
        /// Loads large data quickly but remember that there are cons also
        /// </summary>
        /// <param name="dt"></param>
        /// <returns>List</returns>
        private List<Model.PoaBenfImpGridDataSC> PllParallelDataTableToPoaBenf(DataTable dt)
        {
            List<Model.PoaBenfImpGridDataSC> queryCompanyDpWise = null;
            try
            {
                // Nine fields are read in parallel in row order. Quantity is read as double, while
                // product code and pledge quantity are read through GetInt32.
                queryCompanyDpWise = dt.Rows.Cast<DataRow>().AsParallel().AsOrdered().Select(r => new Model.PoaBenfImpGridDataSC
                {
                    CCLICODE = BLLConverter.GetString(r, Reports.StringTable.mGetKeyValue(103447)),
                    CSCRIPCODE = BLLConverter.GetString(r, Reports.StringTable.mGetKeyValue(202699)),
                    CISINCODE = BLLConverter.GetString(r, Reports.StringTable.mGetKeyValue(256556)),
                    CDPCODE = BLLConverter.GetString(r, Reports.StringTable.mGetKeyValue(229134)),
                    CDPID = BLLConverter.GetString(r, Reports.StringTable.mGetKeyValue(229123)),
                    CIMPFLAG = BLLConverter.GetString(r, Reports.StringTable.mGetKeyValue(516586)),
                    nProductcode = BLLConverter.GetInt32(r, Reports.StringTable.mGetKeyValue(176359)),
                    NQUANTITY = BLLConverter.GetDouble(r, Reports.StringTable.mGetKeyValue(1227323)),
                    NPLEDGEQTY = BLLConverter.GetInt32(r, Reports.StringTable.mGetKeyValue(1431614))
                }).ToList();
            }
            catch (Exception Ex)
            {
                throw Ex;
            }

            DisposeDataTable(ref dt);
            dt = null;
            return queryCompanyDpWise;
        }
        /// <summary>
        /// parallel loop to change to list type
        /// Loads large data quickly but remember that there are cons also
        /// </summary>
        /// <param name="dt"></param>
        /// <returns>List</returns>
        private List<Model.PoaBenfImpGridDataSC> ParallelDataTableToPoaBenfLargeData(DataTable dt)
        {
            List<Model.PoaBenfImpGridDataSC> queryCompanyDpWise = null;
            try
            {
                // The DataRow indexer looks each column up by the string-table name and throws if
                // that name is missing. Values pass through bllBase.String and bllBase.Double, and
                // row order is kept by AsOrdered.
                queryCompanyDpWise = dt.Rows.Cast<DataRow>().AsParallel().AsOrdered().Select(r => new Model.PoaBenfImpGridDataSC
                {
                    CCLICODE = bllBase.String(r[Reports.StringTable.mGetKeyValue(482067)]),
                    CCLINAME = bllBase.String(r[Reports.StringTable.mGetKeyValue(203993)]),
                    CSCRIPCODE = bllBase.String(r[Reports.StringTable.mGetKeyValue(204161)]),
                    CSCRIPNAME = bllBase.String(r[Reports.StringTable.mGetKeyValue(204140)]),
                    CISINCODE = bllBase.String(r[Reports.StringTable.mGetKeyValue(204532)]),
                    CDPCODE = bllBase.String(r[Reports.StringTable.mGetKeyValue(256925)]),
                    CDPID = bllBase.String(r[Reports.StringTable.mGetKeyValue(256940)]),
                    NQUANTITY = bllBase.Double(r[Reports.StringTable.mGetKeyValue(10432)]),
                    NPLEDGEQTY = bllBase.Double(r[Reports.StringTable.mGetKeyValue(1095318)]),
                    CIMPFLAG = bllBase.String(r[Reports.StringTable.mGetKeyValue(1431635)]),
                    CREASON = bllBase.String(r[Reports.StringTable.mGetKeyValue(733197)])
                }).ToList();
            }
            catch (Exception Ex)
            {
                throw Ex;
            }

            DisposeDataTable(ref dt);
            dt = null;
            return queryCompanyDpWise;
        }

        /// <summary>
        /// POAinTransitValue is the flag returned by the data layer. Success and failure tables go
        /// through the same mapper and are packed in that order: success first, failure second.
        /// </summary>
        public Model.clsZipFile setPOAStockinTransit(Model.POAStockinTransit param, out bool POAinTransitValue)
        {
            List<Model.ListContainer> lstData = new List<Model.ListContainer>();
            System.Data.DataTable ldtSuccess = new System.Data.DataTable();
            System.Data.DataTable ldtFailure = new System.Data.DataTable();
            List<Model.POAStockinTransitSuccesFailure> lstpoastockintransitsuccess = new List<Model.POAStockinTransitSuccesFailure>();
            List<Model.POAStockinTransitSuccesFailure> lstpoastockintransitfailure = new List<Model.POAStockinTransitSuccesFailure>();
            POAinTransitValue = new DAL.dalPOABeneficiaryStock(this.CurrUserObj).setPOAStockinTransit(param, out ldtSuccess, out ldtFailure);
            lstpoastockintransitsuccess = setpoastockintransit(ldtSuccess);
            lstpoastockintransitfailure = setpoastockintransit(ldtFailure);
            lstData = Compressor.AddCollection(Compressor.ExeByte(lstpoastockintransitsuccess), Compressor.ExeByte(lstpoastockintransitfailure));
            DisposeDataTable(ref ldtSuccess);
            DisposeDataTable(ref ldtFailure);
            ldtSuccess = null;
            ldtFailure = null;
            lstpoastockintransitfailure.Clear();
            lstpoastockintransitfailure = null;
            lstpoastockintransitsuccess.Clear();
            lstpoastockintransitsuccess = null;
            return Compressor.Execute(lstData);
        }
        /// <summary>
        /// loop to change to list type
        /// </summary>
        /// <param name="dt"></param>
        /// <returns>List</returns>
        private List<Model.POAStockinTransitSuccesFailure> setpoastockintransit(System.Data.DataTable dt)
        {
            List<Model.POAStockinTransitSuccesFailure> lstResult = default;
            try
            {
                // Rows are mapped one after another in table order. An empty table gives an empty
                // list.
                lstResult = (from
                                 r
                             in
                                 dt.Rows.Cast<DataRow>()
                             select
                             new Model.POAStockinTransitSuccesFailure
                             {
                                 // The three quantities are read as nullable ints so empty cells
                                 // stay null. Status becomes the first string-table label when the
                                 // raw status equals the compared value under case-sensitive
                                 // string.Equals, and the second label for any other value.
                                 ClientCode = BLLConverter.GetString(r, Reports.StringTable.mGetKeyValue(492997)),
                                 ClientName = BLLConverter.GetString(r, Reports.StringTable.mGetKeyValue(279643)),
                                 CompanyName = BLLConverter.GetString(r, Reports.StringTable.mGetKeyValue(1431652)),
                                 ScripCode = BLLConverter.GetString(r, Reports.StringTable.mGetKeyValue(721825)),
                                 nNewAdd = BLLConverter.GetNullableInt32(r, Reports.StringTable.mGetKeyValue(1431675)),
                                 nOldQty = BLLConverter.GetNullableInt32(r, Reports.StringTable.mGetKeyValue(1431690)),
                                 nTotQty = BLLConverter.GetNullableInt32(r, Reports.StringTable.mGetKeyValue(1431705)),
                                 Status = BLLConverter.GetString(r, Reports.StringTable.mGetKeyValue(12143)).Equals(Reports.StringTable.mGetKeyValue(9230)) ? Reports.StringTable.mGetKeyValue(1098684) : Reports.StringTable.mGetKeyValue(200981),
                             }).ToList();
            }
            catch (Exception Ex)
            {
                // On failure the table is not disposed, because the disposal below is skipped.
                throw Ex;
            }

            DisposeDataTable(ref dt);
            dt = null;
            return lstResult;
        }

        /// <summary>
        /// Resolves folder + fileName to a full path and requires it to start with the folder's own
        /// full path, compared case-insensitively. For example, with folder "D:\dl\", the name
        /// "x.txt" gives "D:\dl\x.txt", which passes, while "..\x.txt" resolves to "D:\x.txt" and
        /// throws ArgumentException.
        /// </summary>
        private static void EnsureWithinFolder(string folder, string fileName)
        {
            // A null or empty name is not checked, since nothing would be copied for it.
            if (string.IsNullOrEmpty(fileName)) return;
            string lcSeparator = System.IO.Path.DirectorySeparatorChar.ToString();
            // Appending "_" lets GetDirectoryName return the folder itself. For example, "D:\dl\_"
            // gives "D:\dl". A null folder is treated as empty and resolves against the current
            // directory.
            string lcBaseDir = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath((folder ?? string.Empty) + "_")) ?? string.Empty;
            // The trailing separator stops a sibling such as "D:\dl2\x" from matching the base
            // "D:\dl".
            if (!lcBaseDir.EndsWith(lcSeparator)) lcBaseDir += lcSeparator;
            string lcFullPath = System.IO.Path.GetFullPath((folder ?? string.Empty) + fileName);
            if (!lcFullPath.StartsWith(lcBaseDir, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("File name is outside the download folder.", nameof(fileName));
        }

        /// <summary>
        /// A null table is ignored. Columns and rows are cleared before Dispose. The ref argument
        /// is not set to null here, so callers null their own variables afterwards.
        /// </summary>
        private void DisposeDataTable(ref System.Data.DataTable dt)
        {
            if (dt != null)
            {
                dt.Columns.Clear();
                dt.Rows.Clear();
                dt.Dispose();
            }
        }
    }
}
