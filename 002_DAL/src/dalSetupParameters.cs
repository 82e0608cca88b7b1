/*
 * Serves the setup screen from a per-firm, per-year schema. It reads LDSETUP, saves through
 * SP_SETUP_PARA_INSERT_OR_UPDATE, keeps the DESCRIPTION table up to date and lists rows of
 * LDBILLSTAXRATE. The constructor binds m_ObjDB to the user it is given, and every method creates
 * and runs its commands on that one Database. Reads log an option-history entry, build SQL text
 * whose FROM clause is named from the user's firm and year, and let exceptions reach the caller.
 * The save logs, runs the procedure, then upserts each description entry with MERGE, and returns
 * null or an exception message.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;


namespace DAL
{
    /// <summary>
    /// This class reads and saves a firm's setup parameters for the current user's financial year
    /// and supplies the combo-box lists for the setup screen. Every query depends on CurrUserObj's
    /// firm number and financial year.
    /// </summary>
    public class dalSetupParameters :DalDispose
    {
        /// <summary>
        /// Construction runs the database lookup and the connection setup with no catch, so a
        /// failure in either ends construction.
        /// </summary>
        public dalSetupParameters(Model.modUser vCurrUserObj)
        {
             // The user is stored first because GetDatabase and Initconnection both take it to
             // choose the firm's connection.
             CurrUserObj = vCurrUserObj;
             m_ObjDB = DBHelper.GetDatabase(CurrUserObj);
             // The library object is created here so it can be passed to Initconnection below.
             objLD = new Ldcommon.ldclasslibrary();
             // The connection is initialised with the same user and library object, and its
             // returned text is not used.
             string strReturn = DBConnection.Initconnection(CurrUserObj, objLD, "");

        }

        #region Properties

        /// <summary>
        /// Chosen once in the constructor for the user given then. Every command in this class is
        /// created and run on it.
        /// </summary>
        private Microsoft.Practices.EnterpriseLibrary.Data.Database m_ObjDB;

        /// <summary>
        /// The backing field is hidden from the debugger's variable view, where the CurrUserObj
        /// property shows the same value.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Model.modUser _currUserObj;

        /// <summary>
        /// Set in the constructor and passed only to DBConnection.Initconnection.
        /// </summary>
        private Ldcommon.ldclasslibrary objLD = null;

        /// <summary>
        /// Changing the user after construction does not change m_ObjDB, which was chosen for the
        /// original user. Queries built later use the new user's firm and year in their table
        /// names.
        /// </summary>
        public Model.modUser CurrUserObj
        {
            get { return _currUserObj; }
            set { _currUserObj = value; }
        }
        #endregion
        #region "Get Parameters"

        /// <summary>
        /// Gets the setup parameters from database. 
        /// </summary>
        /// <param name="RecordNum">Top how many rows are to be returned.</param>
        /// <param name="AllRecords">Whether all rows are to be returned together with the row count.</param>
        /// <param name="Count">Always set to zero.</param>
        /// <returns>Dataset with the setup parameters.</returns>
        public DataSet GetSetupParameters(Nullable<int> RecordNum, bool AllRecords, out int Count)
        {
            // StrConv with Uppercase gives "LDCOMMON", the module name under which the history
            // entry is filed.
            string strModuleName = Microsoft.VisualBasic.Strings.StrConv("ldCommon", Microsoft.VisualBasic.VbStrConv.Uppercase, 0);
            // A new option-history helper bound to the current user is created on each call.
            DAL.dalLDClassLibrary objLDCL = new DAL.dalLDClassLibrary(CurrUserObj);
            // Usage is logged before the query runs, so a view is recorded even when the read
            // fails. Exceptions from the read are not caught here and reach the caller.
            objLDCL.OptionHistory(Microsoft.VisualBasic.Strings.StrConv("Functional Option", Microsoft.VisualBasic.VbStrConv.Uppercase, 0), strModuleName, 2046, "View", "", "", 0, true, 1);

            DataSet ObjDS = new DataSet();
            DbCommand objCmd1 = null;
            // As an out parameter, Count must be assigned before returning, and this is its only
            // assignment.
            Count = 0;
            string strQuery = string.Empty;

            // No catch follows, so errors while building or running the query propagate after the
            // command is disposed.
            try
            {
                {
                    // The column list is shared by all three FROM variants below. Its trailing
                    // space lets each one append "FROM ..." directly, and callers read columns by
                    // these names.
                    strQuery = "SELECT CBACKUP_DRIVE,CRUN_DATE,CRUN_TIME,CHELP_ON,CCITY,CJURISDICTION, ";

                    // Each fragment ends in a comma and space so the next can be appended
                    // directly. A missing separator would merge two column names into one invalid
                    // identifier.
                    strQuery = strQuery + "CCONTRACT_BILL_HEADER,CTRADE_TIME_PRINTING,DFINANCIAL_STARTDATE,DFINANCIAL_ENDDATE, ";

                    strQuery = strQuery + "CPRT_80_1_32,DLD_STARTDATE,DLD_ENDDATE,CDOS_PRINTOUT,CPANGIR,CLASTPAGE, ";

                    strQuery = strQuery + "CFINSTATEMENT1,CFINSTATEMENT2,CFINSTATEMENT3,CFINSTATEMENT4,CFINSTATEMENT5,CSPECIALNOTE,CFAYEAR, ";

                    strQuery = strQuery + "CASPEMAIL,CNEWVERSION,CFINSTATEMENT6,CFINSTATEMENT7,CFINSTATEMENT8,CDMARK,CROUNDOFFNETAMT,CTURNOVERBROKJV, ";

                    // NCROSSCOMPANY_MARGIN is the column whose save parameter the save method
                    // fills from CMarginAcrossCompanies, sent as a string.
                    strQuery = strQuery + "CEXCLUDEAUCTION,CCGENATTEN,CHDFCEPAY,CIGNOREPROACTDR,NCROSSCOMPANY_MARGIN,CHYPTHREADMODE, ";

                    // CBBKNSECODE, CBBKNSDLCODE and CBBKCDSLCODE have save parameters that the
                    // save method fills from CPartnerShipFirm and the two back-office arguments.
                    strQuery = strQuery + "CWEBSITE,CALLOWSPECIALJV,NCROSS_STOCKPOSITION_ACCOUNT,CBBKNSECODE,CBBKNSDLCODE,CBBKCDSLCODE,CBILLABOVE10000, ";

                    strQuery = strQuery + "CDEMSTATEMENT1,CDEMSTATEMENT2,CDEMSTATEMENT3,CDEMSTATEMENT4,CPRODUCTSEPARATZALRIFENAGE, ";

                    // NNBFCNETWORTHAS60 has the parameter name that the save method fills from
                    // NNbfcClientLimit.
                    strQuery = strQuery + "NNBFCNETWORTH,NNBFCNETWORTHAS60,NNBFCMINIMUMBALANCE,NNBFCBREAKUPVALUE,CNFDSTARTTIME,CNFDENDTIME,DGLOBALSTARTDATE,DGLOBALENDDATE, ";
                    // CISINNUMBER has the parameter name that the save method fills from
                    // CInstitutionBrokerCode.
                    strQuery = strQuery + "CASIANSEGMENTACCOUNT,CCHANGEMASTERACCTPOSTING,CCHECKSCRIPWISECHARGE,CEMAILID,CISINNUMBER,";
                    strQuery = strQuery + "CSTP_FILE_FT,CSTP_FILE_NSDL,CSTP_FILE_NSEW,CLOCATIONCODE,NUSERLOGINTOTAL,NMULTISESSION,NSINGLELOGIN,NSMSPROVIDER,";
                    strQuery = strQuery + "CASIANFOSEGMENTACCOUNT, CASIANCURSEGMENTACCOUNT, CKRACOMPANYCODE,";
                    strQuery = strQuery + "CSTATEMENT1,CSTATEMENT2,CSTATEMENT3,CSTATEMENT4,CSTATEMENT5,";
                    strQuery = strQuery + "COMGEO_BROKER_ACRONYM,CSTP_FILE_DER_FT,CSTP_FILE_DER_NSDL,CSTP_FILE_DER_NSEW,";
                    strQuery = strQuery + "CSTP_FILE_CASH_OMNEGEO,CSTP_FILE_DER_OMNEGEO,COMGEO_MACHINE_ID,CNSDL_KRA_COMPANY_CODE,CDOTEX_KRA_COMPANY_CODE,"; //CODE FOR OMNEGEO UPDATION 
                    // CDESCRIPTION is read as part of the setup row. The save method writes
                    // description entries through a MERGE on the DESCRIPTION table instead.
                    strQuery = strQuery + "CDESCRIPTION,CPATH_FOR_CAMS,";
                    // CBILLADDPARAM2 has the parameter name that the save method fills from
                    // CDemStatement4.
                    strQuery = strQuery + "CBILLADDPARAM1,CBILLADDPARAM2,CBILLADDPARAM3,CBILLADDPARAM4,CBILLADDPARAM5,";
                    strQuery = strQuery + "CWEBSITEPARAM1,CWEBSITEPARAM2,CWEBSITEPARAM3,CWEBSITEPARAM4,CWEBSITEPARAM5,";
                    strQuery = strQuery + "CREPORTPARAM1,CREPORTPARAM2,CREPORTPARAM3,CREPORTPARAM4,CREPORTPARAM5,CSYMPHONY_PARAM,";
                    strQuery = strQuery + "CSEG1EXCHANGE,CSEG2EXCHANGE,CRTDPAGETIMEE,NHEARTBEATALERT,NALERTDURATION1,NALERTDURATION2,NALERTDURATION3,";
                    // CINSTITUTIONBROKCODE is read here, while the save method sends Ccinnumber to
                    // p_CINSTITUTION_BROKER_CODE.
                    strQuery = strQuery + "CINSTITUTIONBROKCODE,NSEBIMTFNETWORTH,CLDCDSLBACKOFFICE,CLDNSDLBACKOFFICE,";
                    // CPLEDGEREQUESTTIME and IPLEDGEREQTIME have the parameter names that the save
                    // method fills from strPledgeRequestTime and strPledgeReqendTime.
                    strQuery = strQuery + "NASPUNIQUEID,CIGNOREPANVERIFICATION,CPLEDGEREQUESTTIME,IPLEDGEREQTIME,";
                    // The last fragment ends in a space, so every FROM below can be appended
                    // without adding one.
                    strQuery = strQuery + "NALTERNETSMSPROVIDER,DITRSTARTCASHDATE,DITRENDCASHDATE,DITRSTARTFODATE,DITRENDFODATE,DITRCASHMARKETDATE,DITRFOMARKETDATE,CUCCREGDCUTOFFTIME,CLDCCMBACKOFFICE ";
                    if (AllRecords)
                    {
                        // The table lives in a per-firm, per-year schema named
                        // FirmNumber_FinancialYear. For example, firm "101" and year "2324" give
                        // 101_2324.LDSETUP.
                        strQuery = strQuery + "FROM " + CurrUserObj.FirmNumber + "_" + CurrUserObj.FinancialYear + ".LDSETUP ";
                        // The row query and a COUNT(*) over the same table are combined into one
                        // command so the data set can carry both results.
                        strQuery = DBHelper.QueryCreator(new string[] { strQuery, "SELECT COUNT(*) FROM " + CurrUserObj.FirmNumber + "_" + CurrUserObj.FinancialYear + ".LDSETUP"});
                    }
                    else
                    {
                        // With no RecordNum, at most one setup row is returned together with the
                        // table's row count.
                        if (!RecordNum.HasValue)
                        {
                            // No trailing space is added, because the WHERE fragment below begins
                            // with its own. For firm "101" and year "2324" the text ends FROM
                            // 101_2324.LDSETUP WHERE ROWNUM <= 1.
                            strQuery = strQuery + "FROM " + CurrUserObj.FirmNumber + "_" + CurrUserObj.FinancialYear + ".LDSETUP";

                            // Always true inside this else branch, so the one-row limit is always
                            // applied.
                            if (!AllRecords)
                                strQuery = strQuery + " WHERE ROWNUM <= " + 1.ToString();

                            // The count covers the whole table, not only the single row returned.
                            strQuery = DBHelper.QueryCreator(new string[] { strQuery, "SELECT COUNT(*) FROM " + CurrUserObj.FirmNumber + "_" + CurrUserObj.FinancialYear + ".LDSETUP" });
                        }
                        else
                        {
                            // With a RecordNum, only the first RecordNum rows by ROWNUM are
                            // returned. No ordering is applied, so which rows those are is up to
                            // the database.
                            strQuery = strQuery + "FROM " + CurrUserObj.FirmNumber + "_" + CurrUserObj.FinancialYear + ".LDSETUP WHERE ROWNUM <= " + RecordNum;
                        }
                    }
                }

                // The text from whichever branch ran is turned into one command on the Database
                // chosen at construction.
                objCmd1 = m_ObjDB.GetSqlStringCommand(strQuery);

                // Two cursor output parameters are added, one for each statement QueryCreator may
                // combine. Their names must match what the helper and the caller expect.
                DBHelper.AddCursor(ref objCmd1, "p_cursor");
                DBHelper.AddCursor(ref objCmd1, "p_count");

                // The data set holds whatever results the cursors return, and it is exactly what
                // the caller receives.
                ObjDS = m_ObjDB.ExecuteDataSet(objCmd1);
            }
            finally
            {
                // Disposal happens whether the query succeeded or threw.
                if ((objCmd1 != null))
                    objCmd1.Dispose();
            }

            return ObjDS;
        }

        #endregion
        ///<summary>
        ///Setup_Parameter
        ///  </summary>
        public string SetSetupParameters(string CBackupDrive, string CRunDate, string CRunTime, string CHelpOn, string CCity,

                                         string CJurisdiction, string CContractBillHeader, string CTradeTimePrint,
                                         DateTime DFinancialStartDate, DateTime DFinancialEndDate, string CPrt80132, DateTime DLDStartDate,
                                         DateTime DLDEndDate, string CDosPrintout, string CFaYear, string CPangir, string CLastPage, 
                                         string CFinStatement1, string CFinStatement2, string CFinStatement3, string CFinStatement4, string CFinStatement5, 
                                         string CSpecial,  string CASPEmail, string CNewVersion, string CFinStatement6, string CFinStatement7, 
                                         string CFinStatement8, string CDMarkSame,  string CRoundOffNetAmount, string CTurnOverBrokJV, 
                                         string CExcludeAuction,  string CContractGenerationAttend, string CHDFCepay, string CIgnoreProDR, 
                                         string CMarginAcrossCompanies, string CHyperThreadedMode, string CWebsite,  string CAllowSpecialJV, 
                                         string CPoaStockAcrossCompanies, string CPartnerShipFirm, string CLDCdslBackOffice, string CLDNsdlBackOffice, 
                                         string CBillAbove10000, string CDemStatement1, string CDemStatement2, string CDemStatement3, string CDemStatement4, 
                                         string CProductSeperatzalriFenage, double NNbfcNetWorth, Int32 NNbfcClientLimit, long NNbfcMinimumBalance, 
                                         long NNbfcBreakupValue, string CNFDStartTime, string CNFDEndTime, DateTime DGlobalStartDate,
                                         DateTime DGlobalEndDate, string CAsianSegmentAccount, string CChangeMasterAcctPosting,
                                         string CMaintainScripwiseCharges, string CEmailId, string CInstitutionBrokerCode, string CSTPPathForFT, string CSTPPathForNsdl,
                                         string CStpPathForNseIT, string CCountryNname, int NAllowMultiLogin, int NAllowSingleSession,
                                         int NAllowSingleSignOn, int NSMSProvider, string CAsianFOSegmentAccount, string CAsianCurSegmentAccount,
                                        string CKraCompanyCode,string CMarStatement1, string CMarStatement2, string CMarStatement3, string CMarStatement4,
                                         string CMarStatement5, string COmgeoBrokerAcronym, string CSTPPathForDerFT, string CSTPPathForDerNsdl, 
                                         string CSTPPathForDerNseIT, string CSTPPathForOmgeoCash, string CSTPPathForOmgeoDer, string COmgeoMachineID,
                                         string CNsdlKRACompanyCode, string CDotExKRACompanyCode, //CODE FOR OMNEGEO UPDATION 
                                         string CPathForCams, string Description, string Ccinnumber, string CDelRequestEndTime, string CChequePath,
                                         string CNeftPath, string CTransferPath, string cFicode, string cRegioncode, string cBranchcode,
                                         string cIpvorgcode, string cEmpCode, double NSEBIMTFNETWORTH,
                                         int naspuniqueid, string CIGNOREPANVERIFICATION, string strPledgeRequestTime, string strPledgeReqendTime,
                                         int NALTERNETSMSPROVIDER, DateTime DITRSTARTCASHDATE, DateTime DITRENDCASHDATE, DateTime DITRSTARTFODATE,
                                         DateTime DITRENDFODATE, DateTime DITRCASHMARKETDATE, DateTime DITRFOMARKETDATE, string strUccregdcutoffTime ,string CLDCCMBACKOFFICE,string CNACHNPCINO,string CCONTRACTSTATEMENT1,string CCONTRACTSTATEMENT2,string CCONTRACTSTATEMENT3,string CCONTRACTSTATEMENT4,string CCONTRACTSTATEMENT5)
        {
            // Stays null unless the catch stores a message, and callers treat null as success.
            string strResult = null;
            string strQuery = string.Empty;
            DbCommand objCmd1 = null;
            DataSet ObjDS = new DataSet();
            // Receives the rows-affected count of each command in turn, each count overwriting the
            // one before.
            int strCnt = 0;
           
            try
            {

              
                // This is the option number logged whenever naspuniqueid is not 2046.
                short i = 6;
                //For Option History Saving
                if (naspuniqueid == 2046)
                {
                    // Logging runs inside the try, so if it throws, the message is returned and
                    // the procedure below never runs. This branch logs under the label "FUNCTIONAL
                    // OPTION" with naspuniqueid as the option number.
                    string strModuleName = Microsoft.VisualBasic.Strings.StrConv("ldCommon", Microsoft.VisualBasic.VbStrConv.Uppercase, 0);
                    DAL.dalLDClassLibrary objLDCL = new DAL.dalLDClassLibrary(CurrUserObj);
                    objLDCL.OptionHistory(Microsoft.VisualBasic.Strings.StrConv("Functional Option", Microsoft.VisualBasic.VbStrConv.Uppercase, 0), strModuleName, naspuniqueid, "View", "", "", 0, true, 1);
                }
                else
                {
                    // This branch logs under the plural label "FUNCTIONAL OPTIONS", with the
                    // option number taken from i.
                    string strModuleName = Microsoft.VisualBasic.Strings.StrConv("ldCommon", Microsoft.VisualBasic.VbStrConv.Uppercase, 0);
                    DAL.dalLDClassLibrary objLDCL = new DAL.dalLDClassLibrary(CurrUserObj);
                    objLDCL.OptionHistory(Microsoft.VisualBasic.Strings.StrConv("Functional Options", Microsoft.VisualBasic.VbStrConv.Uppercase, 0), strModuleName, i, "View", "", "", 0, true, 1);
                }
                // CODE FOR OMNEGEO UPDATION STARTS
                objCmd1 = m_ObjDB.GetStoredProcCommand("SP_SETUP_PARA_INSERT_OR_UPDATE");
                                 
                // The firm code comes from the current user, so the procedure always writes the
                // setup for the logged-in firm.
                m_ObjDB.AddInParameter(objCmd1, "p_CFIRMCODE", DbType.String, CurrUserObj.FirmNumber);
                // These four values are passed as given, so null reaches the procedure as null
                // rather than as the text "null".
                m_ObjDB.AddInParameter(objCmd1, "p_CBACKUP_DRIVE", DbType.String, CBackupDrive);
                m_ObjDB.AddInParameter(objCmd1, "p_CRUN_DATE", DbType.String, CRunDate);
                m_ObjDB.AddInParameter(objCmd1, "p_CRUN_TIME", DbType.String, CRunTime);
                m_ObjDB.AddInParameter(objCmd1, "p_CHELP_ON", DbType.String, CHelpOn);
                // Null, empty or whitespace-only input is sent as the four-letter text "null", not
                // as a database NULL. The procedure receives that literal string, and the same
                // rule applies to every parameter written this way below.
                m_ObjDB.AddInParameter(objCmd1, "p_CCITY", DbType.String,string.IsNullOrWhiteSpace(CCity) ? "null" :CCity);
                m_ObjDB.AddInParameter(objCmd1, "p_CJURISDICTION", DbType.String, string.IsNullOrWhiteSpace(CJurisdiction) ? "null" : CJurisdiction);
                m_ObjDB.AddInParameter(objCmd1, "p_CCONTRACT_BILL_HEADER", DbType.String, string.IsNullOrWhiteSpace(CContractBillHeader) ? "null" : CContractBillHeader);
                // Flag strings such as this one are passed unchanged, with no "null" substitution.
                m_ObjDB.AddInParameter(objCmd1, "p_CTRADE_TIME_PRINTING", DbType.String, CTradeTimePrint);
                // DateTime parameters cannot be null, so a value is always sent, and a date left
                // at its default arrives as DateTime.MinValue.
                m_ObjDB.AddInParameter(objCmd1, "p_DFINANCIAL_STARTDATE", DbType.DateTime, DFinancialStartDate);
                m_ObjDB.AddInParameter(objCmd1, "p_DFINANCIAL_ENDDATE", DbType.DateTime, DFinancialEndDate);
                m_ObjDB.AddInParameter(objCmd1, "p_CPRT_80_1_32", DbType.String, CPrt80132);
                m_ObjDB.AddInParameter(objCmd1, "p_DLD_STARTDATE", DbType.DateTime, DLDStartDate);
                m_ObjDB.AddInParameter(objCmd1, "p_DLD_ENDDATE", DbType.DateTime, DLDEndDate);
                m_ObjDB.AddInParameter(objCmd1, "p_CDOS_PRINTOUT", DbType.String, CDosPrintout);
                // The financial year sent is always the current user's, the same one that names
                // the schema read in GetSetupParameters.
                m_ObjDB.AddInParameter(objCmd1, "p_CFAYEAR", DbType.String, CurrUserObj.FinancialYear);
                m_ObjDB.AddInParameter(objCmd1, "p_CPANGIR", DbType.String, string.IsNullOrWhiteSpace(CPangir) ? "null" : CPangir);
                m_ObjDB.AddInParameter(objCmd1, "p_CLASTPAGE", DbType.String, CLastPage);
                m_ObjDB.AddInParameter(objCmd1, "p_CFINSTATEMENT1", DbType.String, string.IsNullOrWhiteSpace(CFinStatement1) ? "null" : CFinStatement1);
                m_ObjDB.AddInParameter(objCmd1, "p_CFINSTATEMENT2", DbType.String, string.IsNullOrWhiteSpace(CFinStatement2) ? "null" : CFinStatement2);
                m_ObjDB.AddInParameter(objCmd1, "p_CFINSTATEMENT3", DbType.String, string.IsNullOrWhiteSpace(CFinStatement3) ? "null" : CFinStatement3);
                m_ObjDB.AddInParameter(objCmd1, "p_CFINSTATEMENT4", DbType.String, string.IsNullOrWhiteSpace(CFinStatement4) ? "null" : CFinStatement4);
                m_ObjDB.AddInParameter(objCmd1, "p_CFINSTATEMENT5", DbType.String, string.IsNullOrWhiteSpace(CFinStatement5) ? "null" : CFinStatement5);
                m_ObjDB.AddInParameter(objCmd1, "p_CSPECIALNOTE", DbType.String, CSpecial);
                m_ObjDB.AddInParameter(objCmd1, "p_CASPEMAIL", DbType.String, string.IsNullOrWhiteSpace(CASPEmail) ? "null" : CASPEmail);
                m_ObjDB.AddInParameter(objCmd1, "p_CNEWVERSION", DbType.String, CNewVersion);
                m_ObjDB.AddInParameter(objCmd1, "p_CFINSTATEMENT6", DbType.String, string.IsNullOrWhiteSpace(CFinStatement6) ? "null" : CFinStatement6);
                m_ObjDB.AddInParameter(objCmd1, "p_CFINSTATEMENT7", DbType.String, string.IsNullOrWhiteSpace(CFinStatement7) ? "null" : CFinStatement7);
                m_ObjDB.AddInParameter(objCmd1, "p_CFINSTATEMENT8", DbType.String, string.IsNullOrWhiteSpace(CFinStatement8) ? "null" : CFinStatement8);
                m_ObjDB.AddInParameter(objCmd1, "p_CDMARK", DbType.String, CDMarkSame);
                m_ObjDB.AddInParameter(objCmd1, "p_CROUNDOFFNETAMT", DbType.String, CRoundOffNetAmount);
                m_ObjDB.AddInParameter(objCmd1, "p_CTURNOVERBROKJV", DbType.String, CTurnOverBrokJV);
                m_ObjDB.AddInParameter(objCmd1, "p_CEXCLUDEAUCTION", DbType.String, CExcludeAuction);
                m_ObjDB.AddInParameter(objCmd1, "p_CCGENATTEN", DbType.String, CContractGenerationAttend);
                m_ObjDB.AddInParameter(objCmd1, "p_CHDFCEPAY", DbType.String, string.IsNullOrWhiteSpace(CHDFCepay) ? "null" : CHDFCepay);
                m_ObjDB.AddInParameter(objCmd1, "p_CIGNOREPROACTDR", DbType.String, CIgnoreProDR);
                // The cross-company margin setting goes to an N-prefixed parameter but is sent as
                // a string, exactly as given.
                m_ObjDB.AddInParameter(objCmd1, "p_NCROSSCOMPANY_MARGIN", DbType.String, CMarginAcrossCompanies);
                m_ObjDB.AddInParameter(objCmd1, "p_CHYPTHREADMODE", DbType.String, CHyperThreadedMode);
                m_ObjDB.AddInParameter(objCmd1, "p_CWEBSITE", DbType.String, string.IsNullOrWhiteSpace(CWebsite) ? "null" : CWebsite);
                m_ObjDB.AddInParameter(objCmd1, "p_CALLOWSPECIALJV", DbType.String, CAllowSpecialJV);
                m_ObjDB.AddInParameter(objCmd1, "p_NCROSS_STOCKPOSITION_ACCOUNT", DbType.String, CPoaStockAcrossCompanies);
                // The parameter names here match the CBBK columns that GetSetupParameters reads.
                // CPartnerShipFirm fills the NSE code parameter, and the CDSL and NSDL back-office
                // arguments fill the other two.
                m_ObjDB.AddInParameter(objCmd1, "p_CBBKNSECODE", DbType.String, CPartnerShipFirm);
                m_ObjDB.AddInParameter(objCmd1, "p_CBBKCDSLCODE", DbType.String, CLDCdslBackOffice);
                m_ObjDB.AddInParameter(objCmd1, "p_CBBKNSDLCODE", DbType.String, CLDNsdlBackOffice);
                m_ObjDB.AddInParameter(objCmd1, "p_CBILLABOVE10000", DbType.String, CBillAbove10000);
                m_ObjDB.AddInParameter(objCmd1, "p_CDEMSTATEMENT1", DbType.String, string.IsNullOrWhiteSpace(CDemStatement1) ? "null" :CDemStatement1);
                m_ObjDB.AddInParameter(objCmd1, "p_CDEMSTATEMENT2", DbType.String, string.IsNullOrWhiteSpace(CDemStatement2) ? "null" :CDemStatement2);
                m_ObjDB.AddInParameter(objCmd1, "p_CDEMSTATEMENT3", DbType.String, string.IsNullOrWhiteSpace(CDemStatement3) ? "null" :CDemStatement3);
                m_ObjDB.AddInParameter(objCmd1, "p_CPRODUCTSEPARATZALRIFENAGE", DbType.String, CProductSeperatzalriFenage);
                // The NBFC values are sent as numbers with no substitution, so zero is sent as
                // zero.
                m_ObjDB.AddInParameter(objCmd1, "p_NNBFCNETWORTH", DbType.Int64, NNbfcNetWorth);
                // NNbfcClientLimit is sent under p_NNBFCNETWORTHAS60.
                m_ObjDB.AddInParameter(objCmd1, "p_NNBFCNETWORTHAS60", DbType.Int32, NNbfcClientLimit);
                m_ObjDB.AddInParameter(objCmd1, "p_NNBFCMINIMUMBALANCE", DbType.Int64, NNbfcMinimumBalance);
                m_ObjDB.AddInParameter(objCmd1, "p_NNBFCBREAKUPVALUE", DbType.Int64, NNbfcBreakupValue);
                // These two time fields use IsNullOrEmpty, not IsNullOrWhiteSpace, so a value of
                // only spaces is sent through unchanged instead of being replaced with "null".
                m_ObjDB.AddInParameter(objCmd1, "p_CNFDSTARTTIME", DbType.String, string.IsNullOrEmpty(CNFDStartTime) ? "null" : CNFDStartTime);
                m_ObjDB.AddInParameter(objCmd1, "p_CNFDENDTIME", DbType.String, string.IsNullOrEmpty(CNFDEndTime) ? "null" : CNFDEndTime);
                m_ObjDB.AddInParameter(objCmd1, "p_DGLOBALSTARTDATE", DbType.DateTime, DGlobalStartDate);
                m_ObjDB.AddInParameter(objCmd1, "p_DGLOBALENDDATE", DbType.DateTime, DGlobalEndDate);
                m_ObjDB.AddInParameter(objCmd1, "p_CASIANSEGMENTACCOUNT", DbType.String, string.IsNullOrWhiteSpace(CAsianSegmentAccount) ? "null" : CAsianSegmentAccount);
                m_ObjDB.AddInParameter(objCmd1, "p_CCHANGEMASTERACCTPOSTING", DbType.String, CChangeMasterAcctPosting);
                m_ObjDB.AddInParameter(objCmd1, "p_CCHECKSCRIPWISECHARGE", DbType.String, CMaintainScripwiseCharges);
                m_ObjDB.AddInParameter(objCmd1, "p_CEMAILID", DbType.String, string.IsNullOrWhiteSpace(CEmailId) ? "null" :CEmailId);
                // CInstitutionBrokerCode is sent under p_CISINNUMBER, while Ccinnumber goes to
                // p_CINSTITUTION_BROKER_CODE further down.
                m_ObjDB.AddInParameter(objCmd1, "p_CISINNUMBER", DbType.String, string.IsNullOrWhiteSpace(CInstitutionBrokerCode) ? "null" : CInstitutionBrokerCode);
                m_ObjDB.AddInParameter(objCmd1, "p_CSTP_FILE_FT", DbType.String, string.IsNullOrWhiteSpace(CSTPPathForFT) ? "null" :CSTPPathForFT);
                m_ObjDB.AddInParameter(objCmd1, "p_CSTP_FILE_NSDL", DbType.String, string.IsNullOrWhiteSpace(CSTPPathForNsdl) ? "null" :CSTPPathForNsdl);
                m_ObjDB.AddInParameter(objCmd1, "p_CSTP_FILE_NSEW", DbType.String, string.IsNullOrWhiteSpace(CStpPathForNseIT) ? "null" : CStpPathForNseIT);
                // The location code is always "IN", whatever the caller passes.
                m_ObjDB.AddInParameter(objCmd1, "p_CLOCATIONCODE", DbType.String, "IN");                
                // The three login settings are sent as given: NAllowMultiLogin to
                // p_NUSERLOGINTOTAL, NAllowSingleSession to p_NMULTISESSION and NAllowSingleSignOn
                // to p_NSINGLELOGIN.
                m_ObjDB.AddInParameter(objCmd1, "p_NUSERLOGINTOTAL", DbType.Int32, NAllowMultiLogin);
                m_ObjDB.AddInParameter(objCmd1, "p_NMULTISESSION", DbType.Int32, NAllowSingleSession);
                m_ObjDB.AddInParameter(objCmd1, "p_NSINGLELOGIN", DbType.Int32, NAllowSingleSignOn);
                m_ObjDB.AddInParameter(objCmd1, "p_NSMSPROVIDER", DbType.Int32, NSMSProvider);
                m_ObjDB.AddInParameter(objCmd1, "p_CASIANFOSEGMENTACCOUNT", DbType.String, string.IsNullOrWhiteSpace(CAsianFOSegmentAccount) ? "null" : CAsianFOSegmentAccount);
                m_ObjDB.AddInParameter(objCmd1, "p_CASIANCURSEGMENTACCOUNT", DbType.String, string.IsNullOrWhiteSpace(CAsianCurSegmentAccount) ? "null" : CAsianCurSegmentAccount);
                m_ObjDB.AddInParameter(objCmd1, "p_CKRACOMPANYCODE", DbType.String, string.IsNullOrWhiteSpace(CKraCompanyCode) ? "null" : CKraCompanyCode);
                m_ObjDB.AddInParameter(objCmd1, "p_CSTATEMENT1", DbType.String, string.IsNullOrWhiteSpace(CMarStatement1) ? "null" : CMarStatement1);
                m_ObjDB.AddInParameter(objCmd1, "p_CSTATEMENT2", DbType.String, string.IsNullOrWhiteSpace(CMarStatement2) ? "null" : CMarStatement2);
                m_ObjDB.AddInParameter(objCmd1, "p_CSTATEMENT3", DbType.String, string.IsNullOrWhiteSpace(CMarStatement3) ? "null" : CMarStatement3);
                m_ObjDB.AddInParameter(objCmd1, "p_CSTATEMENT4", DbType.String, string.IsNullOrWhiteSpace(CMarStatement4) ? "null" : CMarStatement4);
                m_ObjDB.AddInParameter(objCmd1, "p_CSTATEMENT5", DbType.String, string.IsNullOrWhiteSpace(CMarStatement5) ? "null" : CMarStatement5);
                m_ObjDB.AddInParameter(objCmd1, "p_COMGEO_BROKER_ACRONYM", DbType.String, string.IsNullOrWhiteSpace(COmgeoBrokerAcronym) ? "null" : COmgeoBrokerAcronym);
                m_ObjDB.AddInParameter(objCmd1, "p_CSTP_FILE_DER_FT", DbType.String, string.IsNullOrWhiteSpace(CSTPPathForDerFT) ? "null" : CSTPPathForDerFT);
                m_ObjDB.AddInParameter(objCmd1, "p_CSTP_FILE_DER_NSDL", DbType.String, string.IsNullOrWhiteSpace(CSTPPathForDerNsdl) ? "null" : CSTPPathForDerNsdl);
                m_ObjDB.AddInParameter(objCmd1, "p_CSTP_FILE_DER_NSEW", DbType.String, string.IsNullOrWhiteSpace(CSTPPathForDerNseIT) ? "null" : CSTPPathForDerNseIT);
                m_ObjDB.AddInParameter(objCmd1, "p_CSTP_FILE_CASH_OMNEGEO", DbType.String, string.IsNullOrWhiteSpace(CSTPPathForOmgeoCash) ? "null" : CSTPPathForOmgeoCash);
                m_ObjDB.AddInParameter(objCmd1, "p_CSTP_FILE_DER_OMNEGEO", DbType.String, string.IsNullOrWhiteSpace(CSTPPathForOmgeoDer) ? "null" : CSTPPathForOmgeoDer);
                m_ObjDB.AddInParameter(objCmd1, "p_COMGEO_MACHINE_ID", DbType.String, string.IsNullOrWhiteSpace(COmgeoMachineID) ? "null" : COmgeoMachineID);
                m_ObjDB.AddInParameter(objCmd1, "p_CNSDL_KRA_COMPANY_CODE", DbType.String, string.IsNullOrWhiteSpace(CNsdlKRACompanyCode) ? "null" : CNsdlKRACompanyCode);
                m_ObjDB.AddInParameter(objCmd1, "p_CDOTEX_KRA_COMPANY_CODE", DbType.String, string.IsNullOrWhiteSpace(CDotExKRACompanyCode) ? "null" : CDotExKRACompanyCode); //CODE FOR OMNEGEO UPDATION 
                m_ObjDB.AddInParameter(objCmd1, "p_CPATH_FOR_CAMS", DbType.String, string.IsNullOrWhiteSpace(CPathForCams) ? "null" : CPathForCams);
                // Ccinnumber fills p_CINSTITUTION_BROKER_CODE, with the "null" substitution.
                m_ObjDB.AddInParameter(objCmd1, "p_CINSTITUTION_BROKER_CODE", DbType.String, string.IsNullOrWhiteSpace(Ccinnumber) ? "null" : Ccinnumber);
                m_ObjDB.AddInParameter(objCmd1, "p_CREQUEST_END_TIME", DbType.String, string.IsNullOrWhiteSpace(CDelRequestEndTime) ? "null" : CDelRequestEndTime);
                m_ObjDB.AddInParameter(objCmd1, "p_CCHEQUEPATH", DbType.String, string.IsNullOrWhiteSpace(CChequePath) ? "null" : CChequePath);
                m_ObjDB.AddInParameter(objCmd1, "p_CNEFTPATH", DbType.String, string.IsNullOrWhiteSpace(CNeftPath) ? "null" : CNeftPath);
                m_ObjDB.AddInParameter(objCmd1, "p_CTRANSFERPATH", DbType.String, string.IsNullOrWhiteSpace(CTransferPath) ? "null" : CTransferPath);
                m_ObjDB.AddInParameter(objCmd1, "p_CFICODE", DbType.String, string.IsNullOrWhiteSpace(cFicode) ? "null" : cFicode);
                m_ObjDB.AddInParameter(objCmd1, "p_CREGIONCODE", DbType.String, string.IsNullOrWhiteSpace(cRegioncode) ? "null" : cRegioncode);
                m_ObjDB.AddInParameter(objCmd1, "p_CBRANCHCODE", DbType.String, string.IsNullOrWhiteSpace(cBranchcode) ? "null" : cBranchcode);
                m_ObjDB.AddInParameter(objCmd1, "p_CIPVORGCODE", DbType.String, string.IsNullOrWhiteSpace(cIpvorgcode) ? "null" : cIpvorgcode);
                m_ObjDB.AddInParameter(objCmd1, "p_CEMPCODE", DbType.String, string.IsNullOrWhiteSpace(cEmpCode) ? "null" : cEmpCode);
                // CDemStatement4 fills p_CBILLADDPARAM2 and follows the same "null" rule as the
                // three demat captions above.
                m_ObjDB.AddInParameter(objCmd1, "p_CBILLADDPARAM2", DbType.String, string.IsNullOrWhiteSpace(CDemStatement4) ? "null" : CDemStatement4);
                // The NSE BI MTF net worth is sent as a Double exactly as given.
                m_ObjDB.AddInParameter(objCmd1, "p_NSEBIMTFNETWORTH", DbType.Double, NSEBIMTFNETWORTH);
                // Passed unchanged, so a null argument is not replaced with "null".
                m_ObjDB.AddInParameter(objCmd1, "p_CIGNOREPANVERIFICATION", DbType.String, CIGNOREPANVERIFICATION);
                m_ObjDB.AddInParameter(objCmd1, "p_CPLEDGEREQUESTTIME", DbType.String, string.IsNullOrWhiteSpace(strPledgeRequestTime) ? "null" : strPledgeRequestTime);
                // strPledgeReqendTime fills p_IPLEDGEREQTIME.
                m_ObjDB.AddInParameter(objCmd1, "p_IPLEDGEREQTIME", DbType.String, string.IsNullOrWhiteSpace(strPledgeReqendTime) ? "null" : strPledgeReqendTime);
                // The alternate SMS provider is an integer sent as Int32.
                m_ObjDB.AddInParameter(objCmd1, "p_NALTERNETSMSPROVIDER", DbType.Int32, NALTERNETSMSPROVIDER);
                // The six ITR dates are sent as given and can never be null.
                m_ObjDB.AddInParameter(objCmd1, "p_DITRSTARTCASHDATE", DbType.DateTime, DITRSTARTCASHDATE);
                m_ObjDB.AddInParameter(objCmd1, "p_DITRENDCASHDATE", DbType.DateTime, DITRENDCASHDATE);
                m_ObjDB.AddInParameter(objCmd1, "p_DITRSTARTFODATE", DbType.DateTime, DITRSTARTFODATE);
                m_ObjDB.AddInParameter(objCmd1, "p_DITRENDFODATE", DbType.DateTime, DITRENDFODATE);
                m_ObjDB.AddInParameter(objCmd1, "p_DITRCASHMARKETDATE", DbType.DateTime, DITRCASHMARKETDATE);
                m_ObjDB.AddInParameter(objCmd1, "p_DITRFOMARKETDATE", DbType.DateTime, DITRFOMARKETDATE);
                m_ObjDB.AddInParameter(objCmd1, "p_CUCCREGDCUTOFFTIME", DbType.String, string.IsNullOrWhiteSpace(strUccregdcutoffTime) ? "null" : strUccregdcutoffTime);
                // CLDCCMBACKOFFICE is passed unchanged, with no "null" substitution.
                m_ObjDB.AddInParameter(objCmd1, "p_CLDCCMBACKOFFICE", DbType.String, CLDCCMBACKOFFICE);
                // The NACH number and the five contract statements below all use the "null"
                // substitution for blank input.
                m_ObjDB.AddInParameter(objCmd1, "p_CNACHNPCINO", DbType.String,string.IsNullOrWhiteSpace(CNACHNPCINO) ? "null" : CNACHNPCINO);
                m_ObjDB.AddInParameter(objCmd1, "p_CCONTRACTSTATEMENT1", DbType.String, string.IsNullOrWhiteSpace(CCONTRACTSTATEMENT1) ? "null" : CCONTRACTSTATEMENT1);
                m_ObjDB.AddInParameter(objCmd1, "p_CCONTRACTSTATEMENT2", DbType.String, string.IsNullOrWhiteSpace(CCONTRACTSTATEMENT2) ? "null" : CCONTRACTSTATEMENT2);
                m_ObjDB.AddInParameter(objCmd1, "p_CCONTRACTSTATEMENT3", DbType.String, string.IsNullOrWhiteSpace(CCONTRACTSTATEMENT3) ? "null" : CCONTRACTSTATEMENT3);
                m_ObjDB.AddInParameter(objCmd1, "p_CCONTRACTSTATEMENT4", DbType.String, string.IsNullOrWhiteSpace(CCONTRACTSTATEMENT4) ? "null" : CCONTRACTSTATEMENT4);
                m_ObjDB.AddInParameter(objCmd1, "p_CCONTRACTSTATEMENT5", DbType.String, string.IsNullOrWhiteSpace(CCONTRACTSTATEMENT5) ? "null" : CCONTRACTSTATEMENT5);

                // The setup procedure runs before any description rows are written, so a failure
                // in the description loop cannot undo the setup save.
                strCnt = m_ObjDB.ExecuteNonQuery(objCmd1);

                #region INSERT OR UPDATE DESCRIPTION TABLE

                // A null or empty Description skips the description table entirely.
                if (!string.IsNullOrEmpty(Description))
                {
                    // Description is a list of entries, each closed by '|', with fields joined by
                    // '~' in the order tax type, description text, code. The loop stops at Length
                    // - 2 because the closing '|' leaves an empty last piece. For example,
                    // "1~Service tax~ST|2~Cess~CS|" splits into three pieces, and only the first
                    // two are written.
                    string[] strDescArray = Description.Split('|');
                    // The loop runs zero times when Description has no '|'. For example, "1~A~B"
                    // splits into one piece, so the bound is -1 and nothing is written.
                    for (int i1 = 0; i1 <= strDescArray.Length - 2; i1++)
                    {
                        // Only indexes 0 to 2 are read, so any fields after the third are ignored.
                        string[] strDescriptionArray = strDescArray[i1].Split('~');
                        string strStatement = string.Empty;
        #endregion
                        // This is an upsert keyed on CDESCCODE, so an existing code gets its text
                        // and tax type replaced rather than duplicated. If the same code appears
                        // twice in Description, the later entry wins.
                        strStatement = "MERGE INTO DESCRIPTION TARGET USING (SELECT :p_CDESCCODE AS CDESCCODE";
                        // The source row is built from DUAL with bound parameters, so description
                        // text containing quotes needs no escaping here.
                        strStatement = strStatement + ", :p_CDESCRIPTION AS CDESCRIPTION, :p_NTAXTYPE AS NTAXTYPE FROM DUAL) SOURCE" +
                                       " ON ( TARGET.CDESCCODE = SOURCE.CDESCCODE)" +
                                       " WHEN MATCHED THEN UPDATE SET TARGET.CDESCRIPTION = SOURCE.CDESCRIPTION, TARGET.NTAXTYPE = SOURCE.NTAXTYPE" +
                                       " WHEN NOT MATCHED THEN INSERT (CDESCCODE,CDESCRIPTION,NTAXTYPE)" +
                                       " VALUES (SOURCE.CDESCCODE, SOURCE.CDESCRIPTION, SOURCE.NTAXTYPE" + ")";

                        // objCmd1 is replaced on each pass, so the finally block disposes only the
                        // last command created.
                        objCmd1 = m_ObjDB.GetSqlStringCommand(strStatement);
                        // The fields are read right to left: piece 2 is the key, piece 1 the text,
                        // piece 0 the tax type. An entry with fewer than three '~' fields throws
                        // IndexOutOfRangeException. The catch below turns that into the returned
                        // message, but the setup row and any earlier entries have already been
                        // written.
                        m_ObjDB.AddInParameter(objCmd1, "p_CDESCCODE", DbType.String, strDescriptionArray[2]);
                        // The description text comes from the middle field.
                        m_ObjDB.AddInParameter(objCmd1, "p_CDESCRIPTION", DbType.String, strDescriptionArray[1]);
                        // The tax type is bound as a string.
                        m_ObjDB.AddInParameter(objCmd1, "p_NTAXTYPE", DbType.String, strDescriptionArray[0]);
                        // A cursor parameter is attached here as on the other commands built
                        // through DBHelper.
                        DBHelper.AddCursor(ref objCmd1, "p_cursor");

                        // Each entry runs as its own command, so an entry that fails leaves
                        // earlier entries written.
                        strCnt = m_ObjDB.ExecuteNonQuery(objCmd1);
                    }
                }

                // CODE FOR OMNEGEO UPDATION ENDS

            }

            catch (Exception e)
            {
                // Failures are not rethrown. A null return means every step ran, and any other
                // value is the exception message.
                strResult = e.Message;
            }
            finally
            {
                // Disposes whichever command objCmd1 last held, after success or failure.
                if ((objCmd1 != null))
                    objCmd1.Dispose();
            }

            // A null result means the procedure and every description entry ran.
            return strResult;
        }
        /// <summary>
        ///Create Datatable for Drive Combox
        /// </summary>
        public DataTable CreateDriveTable()
        {
            // Returns a single column named BACKUP holding "A:" through "Z:" in order, 26 rows in
            // all, built with no database call.
            DataTable dtblDrive = new DataTable();
            dtblDrive.Columns.Add("BACKUP");
            dtblDrive.Rows.Add("A:");
            dtblDrive.Rows.Add("B:");
            dtblDrive.Rows.Add("C:");
            dtblDrive.Rows.Add("D:");
            dtblDrive.Rows.Add("E:");
            dtblDrive.Rows.Add("F:");
            dtblDrive.Rows.Add("G:");
            dtblDrive.Rows.Add("H:");
            dtblDrive.Rows.Add("I:");
            dtblDrive.Rows.Add("J:");
            dtblDrive.Rows.Add("K:");
            dtblDrive.Rows.Add("L:");
            dtblDrive.Rows.Add("M:");
            dtblDrive.Rows.Add("N:");
            dtblDrive.Rows.Add("O:");
            dtblDrive.Rows.Add("P:");
            dtblDrive.Rows.Add("Q:");
            dtblDrive.Rows.Add("R:");
            dtblDrive.Rows.Add("S:");
            dtblDrive.Rows.Add("T:");
            dtblDrive.Rows.Add("U:");
            dtblDrive.Rows.Add("V:");
            dtblDrive.Rows.Add("W:");
            dtblDrive.Rows.Add("X:");
            dtblDrive.Rows.Add("Y:");
            dtblDrive.Rows.Add("Z:");

            return dtblDrive;
        }
        /// <summary>
        ///Create Datatable for ASPEmailSender Combox
        /// </summary>
        public DataTable CreateASPEmailSender()
        {
            DataTable dtblASPEmailSender = new DataTable();
            // Returns a single column named ASPEMAILSENDER with three fixed sender component
            // names, built with no database call.
            dtblASPEmailSender.Columns.Add("ASPEMAILSENDER");
            dtblASPEmailSender.Rows.Add("ABsender.SMTPMail");
            dtblASPEmailSender.Rows.Add("Persits.MailSender");
            dtblASPEmailSender.Rows.Add("SMTPsvg.Mailer");

            return dtblASPEmailSender;
        }

        /// <summary>
        /// This lists tax description codes for a combo box. Codes with a zero rate are always
        /// included. Codes with a non-zero rate are included only while DEFECTDATE is still in the
        /// future or null.
        /// </summary>
        public DataSet CreateDescription()
        {
            System.Data.DataSet ADataSet;
            DbCommand objCmd1 = null;
            string strQuery;
            ADataSet = new System.Data.DataSet();

            // No catch follows, so any failure reaches the caller.
            try
            {
                // ID1 is always '0'. CD1 is the code without trailing spaces, and NAME reads as
                // "code - description".
                strQuery = "SELECT '0' AS ID1,RTRIM(C.CDESCCODE) AS CD1,(CDESCCODE||' - '||CDESCRIPTION) AS NAME FROM LDBILLSTAXRATE C WHERE C.NTAXRATE = 0  UNION ALL ";
                // UNION ALL keeps duplicates, so a code matching both halves would appear twice.
                // The halves are disjoint on NTAXRATE, so each row appears at most once.
                strQuery = strQuery + "SELECT '0' AS ID1,RTRIM(CDESCCODE) AS CD1,(CDESCCODE||' - '||CDESCRIPTION) AS NAME FROM LDBILLSTAXRATE where NTAXRATE<> 0 and (DEFECTDATE>SYSDATE or DEFECTDATE is null) ";

                // Built on m_ObjDB like the other reads in this class.
                objCmd1 = m_ObjDB.GetSqlStringCommand(strQuery);
                // One cursor parameter is added for the single UNION ALL statement.
                DBHelper.AddCursor(ref objCmd1, "p_cursor");

                // Exceptions from the query reach the caller, and the finally block still disposes
                // the command.
                ADataSet = m_ObjDB.ExecuteDataSet(objCmd1);
            }
            finally
            {
                // Disposal happens whether the query succeeded or threw.
                if ((objCmd1 != null))
                    objCmd1.Dispose();
            }

            // Rows come back in no guaranteed order, because the query has no ORDER BY.
            return ADataSet;
        }

    }
}
