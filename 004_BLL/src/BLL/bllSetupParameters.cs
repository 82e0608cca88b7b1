/*
 * Builds the single compressed payload for the setup-parameters screen. GetSetupParameters may
 * first fetch the user's permitted buttons, then reads the stored parameter rows and a record
 * count from the data layer, and then loads three lookup tables: backup drives, email senders and
 * descriptions. Each table goes through one of the Fill methods into a list of GetSetupParameters
 * in which only the properties relevant to that table are set. The four lists are serialized in a
 * fixed order and packed by Compressor into one clsZipFile, so whoever unpacks it must read them
 * in that order: parameters, drives, senders, descriptions.
 */
using System;

using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
using DAL;

namespace BLL
{
    /// <summary>
    /// Business-layer entry point for setup parameters. It keeps the current user and passes it to
    /// every data-layer object it creates, building a new one for each call.
    /// </summary>
    public class bllSetupParameters : BllDisposable
    {
        /// <summary>
        /// Stores the user exactly as given, with no null check. A null user is therefore passed on
        /// to each data-layer constructor used later.
        /// </summary>
        public bllSetupParameters(modUser vCurrUserObj)
        {
            currUserobj = vCurrUserObj;
        }
        /// <summary>
        /// Public and settable. Every method builds its data-layer objects from this property at
        /// call time, so assigning a different user after construction changes who later calls run
        /// as.
        /// </summary>
        public modUser currUserobj { get; set; }

        /// <summary>
        /// Returns the four serialized lists in one zip container. A null RecordNum also fills
        /// RoleButton with the user's permissions for the View action on SetupParameters. vcount is
        /// first set by the data layer and then, if a second result table exists, replaced by that
        /// table's first cell. For example, two tables whose second holds 37 in row 0, column 0
        /// give vcount = 37.
        /// </summary>
        public clsZipFile GetSetupParameters(int? RecordNum,bool AllRecords,out int vcount ,out string []RoleButton)
        {
            // An out parameter must be assigned on every path. When a specific record number is
            // passed, the caller gets null buttons.
            RoleButton = null;
            // The permission lookup runs only when no record number is given. Requests for a
            // particular record skip it.
            if (!RecordNum.HasValue)
                RoleButton = new dalLDClassLibrary(currUserobj).RolesCheck("SetupParameters", "View", "");

            // Passes RecordNum and AllRecords straight to the data layer and lets it assign
            // vcount. Table 0 of the result holds the parameter rows that FillSoft maps.
            DataSet dset = new dalSetupParameters(currUserobj).GetSetupParameters(RecordNum, AllRecords, out vcount);

            // When the data layer returns a count table as well, its first cell wins over the out
            // value set above. That table must have at least one row, because Rows[0] is read
            // without a check.
            if (dset.Tables.Count > 1)
            {
                // Converts the cell through bllBase.Int32 rather than a direct cast, so the raw
                // database value is not unboxed as an int.
                vcount = bllBase.Int32(dset.Tables[1].Rows[0][0]);
            }
            // The new list is discarded as soon as FillSoft returns. FillSoft never returns an
            // empty list: with no stored rows it supplies one default record.
            List<GetSetupParameters> getsoft = new List<GetSetupParameters>();
            getsoft = FillSoft(dset.Tables[0]);
            

            // The drive list comes from a separate data-layer table and is independent of
            // RecordNum and AllRecords.
            List<GetSetupParameters> getdrive = new List<GetSetupParameters>();
            // A new data-layer object is created for this call. Only the BACKUP column of the
            // returned table is read.
            DataTable viewobj = new dalSetupParameters(currUserobj).CreateDriveTable();
            getdrive = FillDrive(viewobj);
            List<GetSetupParameters> getasp = new List<GetSetupParameters>();
            // Reuses the viewobj variable for the email-sender table. The drive table is no longer
            // needed because getdrive has already been built from it.
            viewobj = new dalSetupParameters(currUserobj).CreateASPEmailSender();
            getasp = FillASPEmail(viewobj);

            List<GetSetupParameters> getabout = new List<GetSetupParameters>();
            // Reassigns dset, which is safe because the parameter rows and the count were read
            // from it above. Only table 0 of the description result is mapped.
            dset = new dalSetupParameters(currUserobj).CreateDescription();
            getabout = FillAboutM(dset.Tables[0]);


            // The list is replaced straight away by the container that AddCollection builds.
            List<ListContainer> so = new List<ListContainer>();
            // The order of the byte arrays sets each list's position in the container: parameters
            // first, then drives, senders and descriptions. Changing the order, or adding a list
            // anywhere but the end, moves the positions a reader depends on.
            so = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(getsoft, ""), Compressor.ExeByte(getdrive, ""), Compressor.ExeByte(getasp, ""), Compressor.ExeByte(getabout, "") });
            // Packs the container into the clsZipFile handed to the caller. The flag and string
            // arguments are passed to Compressor as they stand.
            return Compressor.Execute(so, true, false, "");
        }

        /// <summary>
        /// Maps the stored parameter table to one GetSetupParameters per row. An empty table yields
        /// exactly one default record instead of an empty list. The screen therefore always has a
        /// record to bind to, whether or not parameters have been saved.
        /// </summary>
        public List<GetSetupParameters> FillSoft(DataTable vDataTable)
        {
            // Starts as null, but both branches below assign it, so the method never returns null.
            List<GetSetupParameters> getDetail = null;
            // Zero rows means no parameters have been stored yet. This branch builds the
            // placeholder record instead of querying anything.
            if (vDataTable.Rows.Count == 0)
            {
                getDetail = new List<GetSetupParameters>()
                    {
                        new GetSetupParameters()
                        {
                        // The backup drive defaults to C, the only non-blank text default. Other
                        // text options start as empty strings and numeric options as zero. The
                        // date properties are not set here, so they keep whatever initial values
                        // the model gives them.
                        CBackupDrive = "C",
                        CTradeTimePrint = "",
                        CRunDate = "",
                        CRunTime = "",
                        CHelpOn = "",
                        CCity = "",
                        CJurisdiction = "",
                        CContractBillHeader = "",
                        CPrt80132 = "",
                        CDosPrintout = "",
                        CFaYear = "",
                        CPangir = "",
                        CLastPage = "",
                        CFinStatement1 = "",
                        CFinStatement2 = "",
                        CFinStatement3 = "",
                        CFinStatement4 = "",
                        CFinStatement5 = "",
                        CSpecial = "",
                        CASPEmail = "",
                        CNewVersion = "",
                        CFinStatement6 = "",
                        CFinStatement7 = "",
                        CFinStatement8 = "",
                        CDMarkSame = "",
                        CRoundOffNetAmount = "",
                        CTurnOverBrokJV = "",
                        CExcludeAuction = "",
                        CContractGenerationAttend = "",
                        CHDFCepay = "",
                        CIgnoreProDR = "",
                        CMarginAcrossCompanies = "",
                        CHyperThreadedMode = "",
                        CWebsite = "",
                        CAllowSpecialJV = "",
                        CPoaStockAcrossCompanies = "",
                        CPartnerShipFirm = "",
                        CLDCdslBackOffice = "",
                        CLDNsdlBackOffice = "",
                        CBillAbove10000 = "",
                        CDemStatement1 = "",
                        CDemStatement2 = "",
                        CDemStatement3 = "",
                        CDemStatement4 = "",
                        CProductSeperatzalriFenage = "",
                        NNbfcNetWorth = 0,
                        NNbfcClientLimit = 0,
                        NNbfcMinimumBalance = 0,
                        NNbfcBreakupValue = 0,
                        CNFDStartTime = "",
                        CNFDEndTime = "",
                        CAsianSegmentAccount = "",
                        CChangeMasterAcctPosting="",
                        CMaintainScripwiseCharges="",
                        CEmailId="",
                        CInstitutionBrokerCode="",
                        CSTPPathForFT="",
                        CSTPPathForNsdl="",
                        CStpPathForNseIT="",
                        CCountryNname="",
                        NAllowMultiLogin=0,
                        NAllowSingleSession=0,
                        NAllowSingleSignOn=0,
                        NSMSProvider=0,
                        CAsianFOSegmentAccount="",
                        CAsianCurSegmentAccount="",
                        CKraCompanyCode="",
                        CMarStatement1="",
                        CMarStatement2="",
                        CMarStatement3="",
                        CMarStatement4="",
                        CMarStatement5="",
                        COmgeoBrokerAcronym="",
                        CSTPPathForDerFT = "",
                        CSTPPathForDerNsdl = "",
                        CSTPPathForDerNseIT = "",
                        CSTPPathForOmgeoCash = "",
                        CSTPPathForOmgeoDer = "",
                        COmgeoMachineID = "",
                        CNsdlKRACompanyCode="",
                        CDotExKRACompanyCode="",
                        CPathForCams="",
                        Ccinnumber="",
                        CDelRequestEndTime="",
                        CChequePath="",
                        CNeftPath="",
                        CTransferPath="",
                        cFicode="",
                        cRegioncode="",
                        cBranchcode="",
                        cIpvorgcode="",
                        cEmpCode="",
                        NSEBIMTFNETWORTH=0.0,
                        CIGNOREPANVERIFICATION="",
                        cPledgerequeststarttime="",
                        cPledgerequestendtime="",
                        NALTERNETSMSPROVIDER=0,
                        CLDCCMBACKOFFICE="",
                        CNACHNPCINO="",
                        cUccregdcutofftime="",
                        CCONTRACTSTATEMENT1="",
                        CCONTRACTSTATEMENT2="",
                        CCONTRACTSTATEMENT3="",
                        CCONTRACTSTATEMENT4="",
                        CCONTRACTSTATEMENT5=""
                        }
                    };
            }
            else
            {

                // Each stored row becomes one GetSetupParameters. Every string option is coalesced
                // to "" so the screen never receives null text, which matches the blank-default
                // branch above. Column names are those the data layer's query selects; the
                // options it does not select read as empty.
                getDetail = (from DataRow column in vDataTable.Rows

                             select new GetSetupParameters()
                             {
                                 // DataRow's string indexer throws ArgumentException for a column
                                 // name missing from the table, so every column read with
                                 // column["..."] must be present in the query's result. The date
                                 // fields further down turn each cell into text and parse it with
                                 // en-US (month-first) rules. A null date cell becomes an empty
                                 // string, which Convert.ToDateTime rejects with a
                                 // FormatException, so those six date columns must hold values.
                                 // Numeric options go through bllBase.Double, Int32 and Int64
                                 // without coalescing, because their targets are not strings.
                                 CBackupDrive = bllBase.String(column["CBACKUP_DRIVE"], true) ?? "",
                                 CRunDate = bllBase.String(column["CRUN_DATE"], true) ?? "",
                                 CRunTime = bllBase.String(column["CRUN_TIME"], true) ?? "",
                                 CHelpOn = bllBase.String(column["CHELP_ON"], true) ?? "",
                                 CCity = bllBase.String(column["CCITY"], true) ?? "",
                                 CJurisdiction = bllBase.String(column["CJURISDICTION"], true) ?? "",
                                 CContractBillHeader = bllBase.String(column["CCONTRACT_BILL_HEADER"], true) ?? "",
                                 CTradeTimePrint = bllBase.String(column["CTRADE_TIME_PRINTING"], true) ?? "",
                                 CPrt80132 = bllBase.String(column["CPRT_80_1_32"], true) ?? "",
                                 CDosPrintout = bllBase.String(column["CDOS_PRINTOUT"], true) ?? "",
                                 CFaYear = bllBase.String(column["CFAYEAR"], true) ?? "",
                                 CPangir = bllBase.String(column["CPANGIR"], true) ?? "",
                                 CLastPage = bllBase.String(column["CLASTPAGE"], true) ?? "",
                                 CFinStatement1 = bllBase.String(column["CFINSTATEMENT1"], true) ?? "",
                                 CFinStatement2 = bllBase.String(column["CFINSTATEMENT2"], true) ?? "",
                                 CFinStatement3 = bllBase.String(column["CFINSTATEMENT3"], true) ?? "",
                                 CFinStatement4 = bllBase.String(column["CFINSTATEMENT4"], true) ?? "",
                                 CFinStatement5 = bllBase.String(column["CFINSTATEMENT5"], true) ?? "",
                                 CSpecial = bllBase.String(column["CSPECIALNOTE"], true) ?? "",
                                 CASPEmail = bllBase.String(column["CASPEMAIL"], true) ?? "",
                                 CNewVersion = bllBase.String(column["CNEWVERSION"], true) ?? "",
                                 CFinStatement6 = bllBase.String(column["CFINSTATEMENT6"], true) ?? "",
                                 CFinStatement7 = bllBase.String(column["CFINSTATEMENT7"], true) ?? "",
                                 CFinStatement8 = bllBase.String(column["CFINSTATEMENT8"], true) ?? "",
                                 CDMarkSame = bllBase.String(column["CDMARK"], true) ?? "",
                                 CRoundOffNetAmount = bllBase.String(column["CROUNDOFFNETAMT"], true) ?? "",
                                 CTurnOverBrokJV = bllBase.String(column["CTURNOVERBROKJV"], true) ?? "",
                                 CExcludeAuction = bllBase.String(column["CEXCLUDEAUCTION"], true) ?? "",
                                 CContractGenerationAttend = bllBase.String(column["CCGENATTEN"], true) ?? "",
                                 CHDFCepay = bllBase.String(column["CHDFCEPAY"], true) ?? "",
                                 CIgnoreProDR = bllBase.String(column["CIGNOREPROACTDR"], true) ?? "",
                                 CMarginAcrossCompanies = bllBase.String(column["NCROSSCOMPANY_MARGIN"], true) ?? "",
                                 CHyperThreadedMode = bllBase.String(column["CHYPTHREADMODE"], true) ?? "",
                                 CWebsite = bllBase.String(column["CWEBSITE"], true) ?? "",
                                 CAllowSpecialJV = bllBase.String(column["CALLOWSPECIALJV"], true) ?? "",
                                 CPoaStockAcrossCompanies = bllBase.String(column["NCROSS_STOCKPOSITION_ACCOUNT"], true) ?? "",
                                 CPartnerShipFirm = bllBase.String(column["CBBKNSECODE"], true) ?? "",
                                 CLDCdslBackOffice = bllBase.String(column["CLDCDSLBACKOFFICE"], true) ?? "",
                                 CLDNsdlBackOffice = bllBase.String(column["CLDNSDLBACKOFFICE"], true) ?? "",
                                 CBillAbove10000 = bllBase.String(column["CBILLABOVE10000"], true) ?? "",
                                 CDemStatement1 = bllBase.String(column["CDEMSTATEMENT1"], true) ?? "",
                                 CDemStatement2 = bllBase.String(column["CDEMSTATEMENT2"], true) ?? "",
                                 CDemStatement3 = bllBase.String(column["CDEMSTATEMENT3"], true) ?? "",
                                 CDemStatement4 = bllBase.String(column["CDEMSTATEMENT4"], true) ?? "",
                                 CProductSeperatzalriFenage = bllBase.String(column["CPRODUCTSEPARATZALRIFENAGE"], true) ?? "",
                                 NNbfcNetWorth = bllBase.Double(column["NNBFCNETWORTH"]),
                                 NNbfcClientLimit = bllBase.Int32(column["NNBFCNETWORTHAS60"]),
                                 NNbfcMinimumBalance = bllBase.Int32(column["NNBFCMINIMUMBALANCE"]),
                                 NNbfcBreakupValue = bllBase.Int64(column["NNBFCBREAKUPVALUE"]),
                                 CNFDStartTime = bllBase.String(column["CNFDSTARTTIME"], true) ?? "",
                                 CNFDEndTime = bllBase.String(column["CNFDENDTIME"], true) ?? "",
                                 CAsianSegmentAccount= bllBase.String(column["CASIANSEGMENTACCOUNT"], true) ?? "",
                                 CChangeMasterAcctPosting = bllBase.String(column["CCHANGEMASTERACCTPOSTING"], true) ?? "",
                                 CMaintainScripwiseCharges = bllBase.String(column["CCHECKSCRIPWISECHARGE"], true) ?? "",
                                 CEmailId = bllBase.String(column["CEMAILID"], true) ?? "",
                                 CInstitutionBrokerCode = bllBase.String(column["CISINNUMBER"], true) ?? "",
                                 CSTPPathForFT=bllBase.String(column["CSTP_FILE_FT"], true) ?? "",
                                 CSTPPathForNsdl= bllBase.String(column["CSTP_FILE_NSDL"], true) ?? "",
                                 CStpPathForNseIT = bllBase.String(column["CSTP_FILE_NSEW"], true) ?? "",
                                 CCountryNname=bllBase.String(column["CLOCATIONCODE"], true) ?? "",
                                 NAllowMultiLogin = bllBase.Int32(column["NUSERLOGINTOTAL"]),
                                 NAllowSingleSession= bllBase.Int32(column["NMULTISESSION"]),
                                 NAllowSingleSignOn = bllBase.Int32(column["NSINGLELOGIN"]),
                                 NSMSProvider=bllBase.Int32(column["NSMSPROVIDER"]),
                                 CAsianFOSegmentAccount = bllBase.String(column["CASIANFOSEGMENTACCOUNT"], true) ?? "",
                                 CAsianCurSegmentAccount = bllBase.String(column["CASIANCURSEGMENTACCOUNT"], true) ?? "",
                                 CKraCompanyCode = bllBase.String(column["CKRACOMPANYCODE"], true) ?? "",
                                 CMarStatement1 = bllBase.String(column["CSTATEMENT1"], true) ?? "",
                                 CMarStatement2= bllBase.String(column["CSTATEMENT2"], true) ?? "",
                                 CMarStatement3= bllBase.String(column["CSTATEMENT3"], true) ?? "",
                                 CMarStatement4= bllBase.String(column["CSTATEMENT4"], true) ?? "",
                                 CMarStatement5=bllBase.String(column["CSTATEMENT5"], true) ?? "",
                                 COmgeoBrokerAcronym = bllBase.String(column["COMGEO_BROKER_ACRONYM"], true) ?? "",
                                 CSTPPathForDerFT= bllBase.String(column["CSTP_FILE_DER_FT"], true) ?? "",
                                 CSTPPathForDerNsdl= bllBase.String(column["CSTP_FILE_DER_NSDL"], true) ?? "",
                                 CSTPPathForDerNseIT= bllBase.String(column["CSTP_FILE_DER_NSEW"], true) ?? "",
                                 CSTPPathForOmgeoCash= bllBase.String(column["CSTP_FILE_CASH_OMNEGEO"], true) ?? "",
                                 CSTPPathForOmgeoDer= bllBase.String(column["CSTP_FILE_DER_OMNEGEO"], true) ?? "",
                                 COmgeoMachineID= bllBase.String(column["COMGEO_MACHINE_ID"], true) ?? "",
                                 CNsdlKRACompanyCode=bllBase.String(column["CNSDL_KRA_COMPANY_CODE"], true) ?? "",
                                 CDotExKRACompanyCode= bllBase.String(column["CDOTEX_KRA_COMPANY_CODE"], true) ?? "",
                                 CPathForCams=bllBase.String(column["CPATH_FOR_CAMS"], true) ?? "",
                                 Ccinnumber = bllBase.String(column["CINSTITUTIONBROKCODE"], true) ?? "",
                                 CDelRequestEndTime = BLLConverter.GetString(column, "CDELREQUESTENDTIME"),
                                 CChequePath = BLLConverter.GetString(column, "CCHEQUEPATH"),
                                 CNeftPath = BLLConverter.GetString(column, "CNEFTPATH"),
                                 CTransferPath = BLLConverter.GetString(column, "CTRANSFERPATH"),
                                 cFicode = BLLConverter.GetString(column, "CFICODE"),
                                 cRegioncode = BLLConverter.GetString(column, "CREGIONCODE"),
                                 cBranchcode = BLLConverter.GetString(column, "CBRANCHCODE"),
                                 cIpvorgcode = BLLConverter.GetString(column, "CIPVORGCODE"),
                                 cEmpCode = BLLConverter.GetString(column, "CEMPCODE"),
                                 DLDStartDate = Convert.ToDateTime(column["DLD_STARTDATE"].ToString(), new System.Globalization.CultureInfo("en-US")),
                                 DLDEndDate = Convert.ToDateTime(column["DLD_ENDDATE"].ToString(), new System.Globalization.CultureInfo("en-US")),
                                 DFinancialStartDate = Convert.ToDateTime(column["DFINANCIAL_STARTDATE"].ToString(), new System.Globalization.CultureInfo("en-US")),
                                 DFinancialEndDate = Convert.ToDateTime(column["DFINANCIAL_ENDDATE"].ToString(), new System.Globalization.CultureInfo("en-US")),
                                 DGlobalStartDate = Convert.ToDateTime(column["DGLOBALSTARTDATE"].ToString(), new System.Globalization.CultureInfo("en-US")),
                                 DGlobalEndDate = Convert.ToDateTime(column["DGLOBALENDDATE"].ToString(), new System.Globalization.CultureInfo("en-US")),
                                 NSEBIMTFNETWORTH = bllBase.Double(column["NSEBIMTFNETWORTH"]),
                                 CIGNOREPANVERIFICATION = bllBase.String(column["CIGNOREPANVERIFICATION"], true) ?? "",
                                 cPledgerequeststarttime = bllBase.String(column["CPLEDGEREQUESTTIME"], true) ?? "",
                                 cPledgerequestendtime = bllBase.String(column["IPLEDGEREQTIME"], true) ?? "",
                                 NALTERNETSMSPROVIDER = bllBase.Int32(column["NALTERNETSMSPROVIDER"]),
                                 DITRSTARTCASHDATE=BLLConverter.GetDateTime(column, "DITRSTARTCASHDATE"),
                                 DITRENDCASHDATE= BLLConverter.GetDateTime(column, "DITRENDCASHDATE"),
                                 DITRSTARTFODATE= BLLConverter.GetDateTime(column, "DITRSTARTFODATE"),
                                 DITRENDFODATE= BLLConverter.GetDateTime(column, "DITRENDFODATE"),
                                 DITRCASHMARKETDATE= BLLConverter.GetDateTime(column, "DITRCASHMARKETDATE"),
                                 DITRFOMARKETDATE= BLLConverter.GetDateTime(column, "DITRFOMARKETDATE"),
                                 cUccregdcutofftime= bllBase.String(column["CUCCREGDCUTOFFTIME"], true) ?? "",
                                 CLDCCMBACKOFFICE = bllBase.String(column["CLDCCMBACKOFFICE"], true) ?? "",
                                 CNACHNPCINO = BLLConverter.GetString(column, "CNACHNPCINO"),
                                 CCONTRACTSTATEMENT1 = BLLConverter.GetString(column, "CCONTRACTSTATEMENT1"),
                                 CCONTRACTSTATEMENT2 = BLLConverter.GetString(column, "CCONTRACTSTATEMENT2"),
                                 CCONTRACTSTATEMENT3 = BLLConverter.GetString(column, "CCONTRACTSTATEMENT3"),
                                 CCONTRACTSTATEMENT4 = BLLConverter.GetString(column, "CCONTRACTSTATEMENT4"),
                                 CCONTRACTSTATEMENT5 = BLLConverter.GetString(column, "CCONTRACTSTATEMENT5")
                             }).ToList();
            }
            // Returns one item per stored row, or the single default item when there are none.
            return getDetail;
        }

        /// <summary>
        /// Builds one object per row of the drive table, setting only CBackupDrive from the BACKUP
        /// column and leaving every other property as the model initializes it. An empty table
        /// gives an empty list, not null, because ToList over no rows still creates a list.
        /// </summary>
        public List<GetSetupParameters> FillDrive(DataTable dt)
        {
            // Replaced by the query result before the method returns.
            List<GetSetupParameters> getdrive = null;
            try
            {
                getdrive = (from DataRow column in dt.Rows
                            select new
                            GetSetupParameters()
                            {
                                // Unlike FillSoft, this value has no ?? "" fallback, so whatever
                                // bllBase.String returns for a null cell passes through unchanged.
                                CBackupDrive = bllBase.String(column["BACKUP"], true)

                            }).ToList();
            }
            finally
            {

            }
            // Returned in row order. GetSetupParameters serializes this list as the second entry
            // of the container.
            return getdrive;
        }
        /// <summary>
        /// Turns each row of the email-sender table into an object that carries only CASPEMAIL.
        /// Other properties stay at the model's initial values, and an empty table gives an empty
        /// list.
        /// </summary>
        public List<GetSetupParameters> FillASPEmail(DataTable dt)
        {
            // Replaced by the query result before the method returns.
            List<GetSetupParameters> getdrive = null;
            try
            {
                getdrive = (from DataRow column in dt.Rows
                            select new
                            GetSetupParameters()
                            {
                                // Has no ?? "" fallback, so a null cell is passed on exactly as
                                // bllBase.String returns it. The ASPEMAILSENDER column must exist
                                // in the table, or the indexer throws.
                                CASPEmail = bllBase.String(column["ASPEMAILSENDER"], true)

                            }).ToList();
            }
            finally
            {

            }
            // Returned in row order. It becomes the third entry of the compressed container.
            return getdrive;
        }

        /// <summary>
        /// Private because it has no access modifier, and used only by GetSetupParameters. It reads
        /// the ID1, CD1 and NAME columns of each description row into three properties of one
        /// object, and an empty table gives an empty list.
        /// </summary>
        List<GetSetupParameters> FillAboutM(DataTable dt)
        {
            // Replaced by the query result before the method returns.
            List<GetSetupParameters> getdrive = null;
            try
            {
                getdrive = (from DataRow column in dt.Rows
                            select new
                            GetSetupParameters()
                            {
                                // CCountryNname is the model property name as declared. It is read
                                // from the ID1 column the description query selects.
                                CCountryNname = bllBase.String(column["ID1"], true),

                                CChargeCode= bllBase.String(column["CD1"], true),

                                CExtracChgDescription = bllBase.String(column["NAME"], true)

                            }).ToList();
            }
            finally
            {

            }
            // Returned in row order. It becomes the fourth and last entry of the compressed
            // container.
            return getdrive;
        }

    }
}
