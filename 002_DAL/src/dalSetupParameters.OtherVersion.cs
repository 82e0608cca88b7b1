/*
 * Reads and writes one firm's setup record in LDASPSET for the current user's firm number and
 * financial year, and builds fixed lists for the setup screen. The constructor picks the Database
 * from the user it is given and keeps that user in CurrUserObj, whose firm and year every query
 * reads. GetSetupParameters logs a usage entry, builds a SELECT that may be paired with a COUNT
 * through DBHelper.QueryCreator, and returns the data set. SetSetupParameters logs, sends every
 * value to a stored procedure, then writes description rows parsed from a delimited string, and
 * reports any failure as a returned message. CreateDriveTable and CreateASPEmailSender build
 * tables in memory, and CreateDescription reads LDPASSWD.
 */
using System;
using Model;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.ComponentModel;
using System.Globalization;
using Ldcommon;

namespace DAL
{
    /// <summary>
    /// Holds one user, one Database chosen for that user and one ldclasslibrary, all set in the
    /// constructor and shared by every method below.
    /// </summary>
    public class dalSetupParameters
    {
        /// <summary>
        /// Chosen once in the constructor from the user passed in then; assigning a different user
        /// later does not choose it again.
        /// </summary>
        Database objDatabase;
        private modUser _CurrUserObj;
        /// <summary>
        /// Created in the constructor so it can be passed to DBConnection.Initconnection.
        /// </summary>
        ldclasslibrary ldclasslibraryobj = null;
        
        /// <summary>
        /// The user is stored before anything else because GetDatabase and Initconnection both read
        /// it through CurrUserObj. Nothing here catches exceptions, so a failure in either helper
        /// ends construction.
        /// </summary>
        public dalSetupParameters(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            objDatabase = DBHelper.GetDatabase(CurrUserObj);

            ldclasslibraryobj = new ldclasslibrary();
            // Initconnection is called with the same user and library object that the rest of the
            // class uses.
            string sConn = DBConnection.Initconnection(CurrUserObj, ldclasslibraryobj, "");
        }
        /// <summary>
        /// Setting a different user after construction changes the firm and year written into later
        /// queries, but objDatabase stays bound to the user given to the constructor.
        /// </summary>
        public modUser CurrUserObj { get => _CurrUserObj; set => _CurrUserObj = value; }

        /// <summary>
        /// AllRecords takes precedence over RecordNum. When AllRecords is false, a null RecordNum
        /// asks for one row plus a count, and a value asks for the row whose COUNTER matches it.
        /// Count is an out parameter that is set to zero and never changed, so any count has to be
        /// read from the returned data set.
        /// </summary>
        public DataSet GetSetupParameters(int? RecordNum, bool AllRecords, out int Count)
        {
            string COption = "Set Up Parameters";
            // Usage is written to option history before the query is built, so a view is logged
            // even when the read later fails.
            new dalLDClassLibrary(CurrUserObj).OptionHistory("Contract_Setup.aspx", COption, 2046, "NAS_001", "", "", 0, true);

            DataSet objDataSet = new DataSet();
            DbCommand objCommand = null;
            // As an out parameter, Count must be assigned before any return; this is its only
            // assignment.
            Count = 0;
            string sQry = string.Empty;
            // The try has no catch, so a failure while building or running the query reaches the
            // caller once the finally block has disposed the command.
            try
            {
                // The column list is fixed and shared by every branch below, so callers can read
                // columns by these names whatever filter is applied. The last fragment ends
                // without a trailing space, and FROM is appended with its own leading space.
                sQry = " SELECT A.FIRM_NO, A.BACKUP_DRIVE_PATH, A.SYSTEM_AUTORUN_DATE, A.SYSTEM_AUTORUN_TIME, A.HTML_HELP_PATH, A.LD_CITY,";
                sQry += " A.JURISDICTION, A.CONTRACT_BILL_HEADER, A.INCLUDE_TRADE_TIME_ON_CONTRACT, A.PFA_START_DATE, A.PFA_END_DATE, A.PRT_PATH_1_8_1_3_2, A.LD_START_DATE,";
                sQry += " A.LD_END_DATE, A.PRINTOUT_PRINTER_PATH, A.FINANCIAL_YEAR, A.ST_PANGIR, A.LASTPAGE, A.FINSTATEMENT_1, A.FINSTATEMENT_2,";
                sQry += " A.FINSTATEMENT_3, A.FINSTATEMENT_4, A.FINSTATEMENT_5, A.SPECIALARRANGEMENT, A.ASP_EMAIL_ID, A.VERSION, A.FINSTATEMENT_6,";
                sQry += " A.FINSTATEMENT_7, A.FINSTATEMENT_8, A.DISPLAYASSAME, A.ROUNDOFFSAUDAAMT, A.TURNOVERBROKJV, A.EXCLUDEAUCTION, A.CONTRACTEXECREPORT,";
                sQry += " A.HDFCEPAY, A.GENERATEDEBITFORPRODR, A.MARGINACROSSCOMPANIES, A.HYPERTHREADEDMODE, A.WEBSITE, A.ALLOW_JV, A.POA_STOCK_ACROSS_COMPANIES,";
                sQry += " A.PARTNERSFIRM, A.CDSL_BACK_OFFICE_USED, A.NSDL_BACK_OFFICE_USED, A.BILL_ABOVE_10000, A.ASP_DEMAT_STATEMENT_CAPTION_1,";
                sQry += " A.ASP_DEMAT_STATEMENT_CAPTION_2, A.ASP_DEMAT_STATEMENT_CAPTION_3, A.SEPERATE_NET_SR_BRKS_ALL_PRODUCTS, A.NBFCNETWPRTH,";
                sQry += " A.NBFCCLIENTLIMIT, A.NBFCMININIMUMBALANCE, A.NBFCBERAKUPVALUE, A.NFDSTARTTIME, A.NFDENDTIME,A.GLOBAL_START_DATE,";
                sQry += " A.GLOBAL_END_DATE, A.TRANSFER_TO_ASIANET, A.CHANGE_MASTERACCT_POSTING, A.MAINTAIN_SCRIPWISE_CHARGES, A.EMAIL_ID,";
                sQry += " A.INST_BROKERCODE, A.STP_PATH_FOR_FT, A.STP_PATH_FOR_NSDL, A.STP_PATH_FOR_NSEIT, A.COUNTRYNAME, A.ALLOW_MULTI_LOGIN,";
                sQry += " A.ALLOW_SINGLE_SESSION, A.ALLOW_SINGLE_SIGNON, A.SELECT_SMS_PROVIDER, A.ASIANFOSEGMENTACCOUNT, A.ASIANCURSEGMENTACCOUNT,";
                sQry += " A.KRA_COMPANYCODE, A.MAR_STATEMENT_1, A.MAR_STATEMENT_2, A.MAR_STATEMENT_3, A.MAR_STATEMENT_4, A.MAR_STATEMENT_5,";
                sQry += " A.OMGEOBROKERACRONYM, A.STP_PATH_FOR_DERFT, A.STP_PATH_FOR_DERNSDL, A.STP_PATH_FOR_DERNSEIT, A.STP_PATH_FOR_OMGEOCASH, A.STP_PATH_FOR_OMGEODER,";
                sQry += " A.omgeo_machine_id, A.nsdlkracompanycode, A.dotexkracompanycode, A.camspath, A.Description, A.cinnumber," ;
                sQry += " A.DELREQ_ENDTIME, A.CHEQUEPATH, A.NEFTPATH, A.TRANSFERPATH,";
                sQry += " A.ASPFICODE, A.ASPREGIONCODE, A.ASPBRANCHCODE, A.ASPIPVERCODE, A.ASPEMPCODE , A.NSEBIMTFNETWPRTH, A.NSEPANVER ,A.NASUNIQUEID , A.PLEDGEREQ_STARTTIME ,  A.PLEDGEREQ_ENDTIME";
                sQry += " FROM LDASPSET A";
                // With AllRecords set, every row for the user's firm and year is returned,
                // together with a count of those same rows.
                if (AllRecords)
                {
                    // Firm number and financial year are written into the SQL text inside single
                    // quotes. For example, firm "101" and year "2324" give WHERE A.FIRM_NO = '101'
                    // AND A.FINANCIAL_YEAR = '2324'.
                    sQry += " WHERE A.FIRM_NO = '" + CurrUserObj.FirmNumber + "' AND A.FINANCIAL_YEAR = '" + CurrUserObj.FinancialYear + "' ";
                    // The row query and the COUNT(*) query are handed to QueryCreator as a pair,
                    // and the combined text becomes the single command run below.
                    sQry = DBHelper.QueryCreator(new string[] { sQry, " SELECT COUNT(*) FROM LDASPSET A WHERE A.FIRM_NO = '" + CurrUserObj.FirmNumber + "' AND A.FINANCIAL_YEAR = '" + CurrUserObj.FinancialYear + "'" });
                }
                else
                {
                    // With no record number the filter is the same firm and year, but only the
                    // first row by ROWNUM is kept, while the count still covers every matching
                    // row.
                    if (!RecordNum.HasValue)
                    {
                        sQry += " WHERE A.FIRM_NO = '" + CurrUserObj.FirmNumber + "' AND A.FINANCIAL_YEAR = '"+ CurrUserObj.FinancialYear + "' ";
                        // This test is always true here, because this branch is reached only when
                        // AllRecords is false, so ROWNUM <= 1 is always appended.
                        if (!AllRecords)
                            sQry += " AND ROWNUM <= " + 1 + "";
                        sQry = DBHelper.QueryCreator(new string[] { sQry, " SELECT COUNT(*) FROM LDASPSET A WHERE A.FIRM_NO = '" + CurrUserObj.FirmNumber + "' AND A.FINANCIAL_YEAR = '" + CurrUserObj.FinancialYear + "'" });
                    }
                    else
                    { sQry += " WHERE A.FIRM_NO = '" + CurrUserObj.FirmNumber + "' AND A.FINANCIAL_YEAR = '" + CurrUserObj.FinancialYear + "' AND  A.COUNTER=" + RecordNum + ""; }
                }
                

                // The text from whichever branch ran becomes one command on the Database chosen at
                // construction.
                objCommand = objDatabase.GetSqlStringCommand(sQry);
                // Two cursor parameters named from Globals are added in this order in every
                // branch, including the one that has no count query.
                DBHelper.AddCursor(ref objCommand, Globals.sAspCrsrName);
                DBHelper.AddCursor(ref objCommand, Globals.sSpCrsrName);
                // The data set returned here is passed straight back to the caller.
                objDataSet = objDatabase.ExecuteDataSet(objCommand);
            }
            finally
            {
                // Disposal runs whether the query succeeded or threw.
                if (objCommand != null)
                    objCommand.Dispose();
            }
            return objDataSet;
        }

        /// <summary>
        /// Saves all setup values for the user's firm and year. It returns null when every step
        /// succeeds and the exception message when any step fails. Firm number and financial year
        /// come from CurrUserObj, not from the arguments. Description, when given, is parsed into
        /// entries that are written after the main save.
        /// </summary>
        public string SetSetupParameters(string CBackupDrive, string CRunDate, string CRunTime, string CHelpOn, string CCity, string CJurisdiction,
            string CContractBillHeader, string CTradeTimePrint, DateTime DFinancialStartDate, DateTime DFinancialEndDate, string CPrt80132,
            DateTime DLDStartDate, DateTime DLDEndDate, string CDosPrintout, string CFaYear, string CPangir, string CLastPage, string CFinStatement1,
            string CFinStatement2, string CFinStatement3, string CFinStatement4, string CFinStatement5, string CSpecial, string CASPEmail, string CNewVersion, string CFinStatement6,
            string CFinStatement7, string CFinStatement8, string CDMarkSame, string CRoundOffNetAmount, string CTurnOverBrokJV, string CExcludeAuction, string CContractGenerationAttend, string CHDFCepay, string CIgnoreProDR, string CMarginAcrossCompanies, string CHyperThreadedMode, string CWebsite,
            string CAllowSpecialJV, string CPoaStockAcrossCompanies, string CPartnerShipFirm, string CLDCdslBackOffice, string CLDNsdlBackOffice, string CBillAbove10000,
            string CDemStatement1, string CDemStatement2, string CDemStatement3, string CDemStatement4, string CProductSeperatzalriFenage, double NNbfcNetWorth, int NNbfcClientLimit, long NNbfcMinimumBalance, long NNbfcBreakupValue,
            string CNFDStartTime, string CNFDEndTime, DateTime DGlobalStartDate, DateTime DGlobalEndDate, string CAsianSegmentAccount, string CChangeMasterAcctPosting, string CMaintainScripwiseCharges, string CEmailId, string CInstitutionBrokerCode, string CSTPPathForFT,
            string CSTPPathForNsdl, string CStpPathForNseIT, string CCountryNname, int NAllowMultiLogin, int NAllowSingleSession, int NAllowSingleSignOn, int NSMSProvider, string CAsianFOSegmentAccount, string CAsianCurSegmentAccount,
            string CKraCompanyCode, string CMarStatement1, string CMarStatement2, string CMarStatement3, string CMarStatement4, string CMarStatement5,
            string COmgeoBrokerAcronym, string CSTPPathForDerFT, string CSTPPathForDerNsdl, string CSTPPathForDerNseIT, string CSTPPathForOmgeoCash,
            string CSTPPathForOmgeoDer, string COmgeoMachineID, string CNsdlKRACompanyCode, string CDotExKRACompanyCode, string CPathForCams, string Description, string Ccinnumber,
            string CDelRequestEndTime,  string CChequePath, string CNeftPath, string CTransferPath, string cFicode, string cRegioncode, string cBranchcode, string cIpvorgcode,
            string cEmpCode ,Double NSEBIMTFNETWORTH , int naspuniqueid , string CIGNOREPANVERIFICATION , string strPledgeRequestTime , string strPledgeReqendTime )
        {
            // Stays null unless the catch block stores a message, so null is the success signal
            // callers test.
            string retVal = null;
            string sQry = string.Empty;
            DbCommand objCommand =null;
            DataSet objDataSet = new DataSet();
            
            try
            {
                // This is the option number logged whenever naspuniqueid is not 2046.
                int opt = 6;
                string COption = "Update Set Up Parameters";
                // The two branches log different page names and option numbers. Logging runs
                // inside the try, so if it throws, the message is returned and the save below
                // never runs.
                if (naspuniqueid == 2046)
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("Contract_Setup.aspx", "Update Set Up Parameters", naspuniqueid, "NAS_001", "", "", 0, true);
                else
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("2/13/2.17", COption, opt, "NAS_001", "", "", 0, true);

                // All values go through named parameters of this stored procedure, so the names
                // below must match the procedure's parameter names.
                objCommand = objDatabase.GetStoredProcCommand("DELETE/NEW/UPDATE[new_ld_asp_setup_nse.update_aspset]");
                // The firm number is taken from the current user, so only the logged-in firm's
                // setup is written.
                objDatabase.AddInParameter(objCommand, "FIRM_NO", DbType.String, CurrUserObj.FirmNumber);
                // These values are passed exactly as given, including null.
                objDatabase.AddInParameter(objCommand, "BACKUP_DRIVE_PATH", DbType.String, CBackupDrive);
                objDatabase.AddInParameter(objCommand, "SYSTEM_AUTORUN_DATE", DbType.String, CRunDate);
                objDatabase.AddInParameter(objCommand, "SYSTEM_AUTORUN_TIME", DbType.String, CRunTime);
                objDatabase.AddInParameter(objCommand, "HTML_HELP_PATH", DbType.String, CHelpOn);
                // Null, empty or whitespace-only text is sent as an empty string. The same rule
                // holds for every parameter below that is written with IsNullOrWhiteSpace.
                objDatabase.AddInParameter(objCommand, "LD_CITY", DbType.String, string.IsNullOrWhiteSpace(CCity) ? "" : CCity);
                objDatabase.AddInParameter(objCommand, "JURISDICTION", DbType.String, string.IsNullOrWhiteSpace(CJurisdiction) ? "" : CJurisdiction);
                objDatabase.AddInParameter(objCommand, "CONTRACT_BILL_HEADER", DbType.String, string.IsNullOrWhiteSpace(CContractBillHeader) ? "" : CContractBillHeader);
                // Flag strings such as this one are passed unchanged, with no replacement for
                // null.
                objDatabase.AddInParameter(objCommand, "INCLUDE_TRADE_TIME_ON_CONTRACT", DbType.String, CTradeTimePrint);
                // Date parameters are non-nullable DateTime values, so a value is always sent; a
                // date the caller leaves at its default arrives as DateTime.MinValue.
                objDatabase.AddInParameter(objCommand, "PFA_START_DATE", DbType.DateTime, DFinancialStartDate);
                objDatabase.AddInParameter(objCommand, "PFA_END_DATE", DbType.DateTime, DFinancialEndDate);
                objDatabase.AddInParameter(objCommand, "PRT_PATH_1_8_1_3_2", DbType.String, CPrt80132);
                objDatabase.AddInParameter(objCommand, "LD_START_DATE", DbType.DateTime, DLDStartDate);
                objDatabase.AddInParameter(objCommand, "LD_END_DATE", DbType.DateTime, DLDEndDate);
                objDatabase.AddInParameter(objCommand, "PRINTOUT_PRINTER_PATH", DbType.String, CDosPrintout);
                // The financial year sent is always the current user's, the same one
                // GetSetupParameters filters on.
                objDatabase.AddInParameter(objCommand, "FINANCIAL_YEAR", DbType.String, CurrUserObj.FinancialYear);
                objDatabase.AddInParameter(objCommand, "ST_PANGIR", DbType.String, string.IsNullOrWhiteSpace(CPangir) ? "" : CPangir);
                objDatabase.AddInParameter(objCommand, "LASTPAGE", DbType.String, CLastPage);
                objDatabase.AddInParameter(objCommand, "FINSTATEMENT_1", DbType.String, string.IsNullOrWhiteSpace(CFinStatement1) ? "" : CFinStatement1);
                objDatabase.AddInParameter(objCommand, "FINSTATEMENT_2", DbType.String, string.IsNullOrWhiteSpace(CFinStatement2) ? "" : CFinStatement2);
                objDatabase.AddInParameter(objCommand, "FINSTATEMENT_3", DbType.String, string.IsNullOrWhiteSpace(CFinStatement3) ? "" : CFinStatement3);
                objDatabase.AddInParameter(objCommand, "FINSTATEMENT_4", DbType.String, string.IsNullOrWhiteSpace(CFinStatement4) ? "" : CFinStatement4);
                objDatabase.AddInParameter(objCommand, "FINSTATEMENT_5", DbType.String, string.IsNullOrWhiteSpace(CFinStatement5) ? "" : CFinStatement5);
                objDatabase.AddInParameter(objCommand, "SPECIALARRANGEMENT", DbType.String, CSpecial);
                objDatabase.AddInParameter(objCommand, "ASP_EMAIL_ID", DbType.String, string.IsNullOrWhiteSpace(CASPEmail) ? "" : CASPEmail);
                objDatabase.AddInParameter(objCommand, "VERSION", DbType.String, CNewVersion);
                objDatabase.AddInParameter(objCommand, "FINSTATEMENT_6", DbType.String, string.IsNullOrWhiteSpace(CFinStatement6) ? "" : CFinStatement6);
                objDatabase.AddInParameter(objCommand, "FINSTATEMENT_7", DbType.String, string.IsNullOrWhiteSpace(CFinStatement7) ? "" : CFinStatement7);
                objDatabase.AddInParameter(objCommand, "FINSTATEMENT_8", DbType.String, string.IsNullOrWhiteSpace(CFinStatement8) ? "" : CFinStatement8);
                objDatabase.AddInParameter(objCommand, "DISPLAYASSAME", DbType.String, CDMarkSame);
                objDatabase.AddInParameter(objCommand, "ROUNDOFFSAUDAAMT", DbType.String, CRoundOffNetAmount);
                objDatabase.AddInParameter(objCommand, "TURNOVERBROKJV", DbType.String, CTurnOverBrokJV);
                objDatabase.AddInParameter(objCommand, "EXCLUDEAUCTION", DbType.String, CExcludeAuction);
                objDatabase.AddInParameter(objCommand, "CONTRACTEXECREPORT", DbType.String, CContractGenerationAttend);
                objDatabase.AddInParameter(objCommand, "HDFCEPAY", DbType.String, string.IsNullOrWhiteSpace(CHDFCepay) ? "" : CHDFCepay);
                objDatabase.AddInParameter(objCommand, "GENERATEDEBITFORPRODR", DbType.String, CIgnoreProDR);
                objDatabase.AddInParameter(objCommand, "MARGINACROSSCOMPANIES", DbType.String, CMarginAcrossCompanies);
                objDatabase.AddInParameter(objCommand, "HYPERTHREADEDMODE", DbType.String, CHyperThreadedMode);
                objDatabase.AddInParameter(objCommand, "WEBSITE", DbType.String, string.IsNullOrWhiteSpace(CWebsite) ? "" : CWebsite);
                objDatabase.AddInParameter(objCommand, "ALLOW_JV", DbType.String, CAllowSpecialJV);
                objDatabase.AddInParameter(objCommand, "POA_STOCK_ACROSS_COMPANIES", DbType.String, CPoaStockAcrossCompanies);
                objDatabase.AddInParameter(objCommand, "PARTNERSFIRM", DbType.String, CPartnerShipFirm);
                objDatabase.AddInParameter(objCommand, "CDSL_BACK_OFFICE_USED", DbType.String, CLDCdslBackOffice);
                objDatabase.AddInParameter(objCommand, "NSDL_BACK_OFFICE_USED", DbType.String, CLDNsdlBackOffice);
                objDatabase.AddInParameter(objCommand, "BILL_ABOVE_10000", DbType.String, CBillAbove10000);
                objDatabase.AddInParameter(objCommand, "ASP_DEMAT_STATEMENT_CAPTION_1", DbType.String, string.IsNullOrWhiteSpace(CDemStatement1) ? "" : CDemStatement1);
                objDatabase.AddInParameter(objCommand, "ASP_DEMAT_STATEMENT_CAPTION_2", DbType.String, string.IsNullOrWhiteSpace(CDemStatement2) ? "" : CDemStatement2);
                objDatabase.AddInParameter(objCommand, "ASP_DEMAT_STATEMENT_CAPTION_3", DbType.String, string.IsNullOrWhiteSpace(CDemStatement3) ? "" : CDemStatement3);
                objDatabase.AddInParameter(objCommand, "SEPERATE_NET_SR_BRKS_ALL_PRODUCTS", DbType.String, CProductSeperatzalriFenage);
                // The NBFC limits and values are sent as numeric parameters with no substitution,
                // so zero is sent as zero.
                objDatabase.AddInParameter(objCommand, "NBFCNETWPRTH", DbType.Int64, NNbfcNetWorth);
                objDatabase.AddInParameter(objCommand, "NBFCCLIENTLIMIT", DbType.Int32, NNbfcClientLimit);
                objDatabase.AddInParameter(objCommand, "NBFCMININIMUMBALANCE", DbType.Int64, NNbfcMinimumBalance);
                objDatabase.AddInParameter(objCommand, "NBFCBERAKUPVALUE", DbType.Int64, NNbfcBreakupValue);
                // These two time fields test IsNullOrEmpty instead of IsNullOrWhiteSpace, so text
                // made only of spaces is sent unchanged.
                objDatabase.AddInParameter(objCommand, "NFDSTARTTIME", DbType.String, string.IsNullOrEmpty(CNFDStartTime) ? "" : CNFDStartTime);
                objDatabase.AddInParameter(objCommand, "NFDENDTIME", DbType.String, string.IsNullOrEmpty(CNFDEndTime) ? "" : CNFDEndTime);
                objDatabase.AddInParameter(objCommand, "GLOBAL_START_DATE", DbType.DateTime, DGlobalStartDate);
                objDatabase.AddInParameter(objCommand, "GLOBAL_END_DATE", DbType.DateTime, DGlobalEndDate);
                objDatabase.AddInParameter(objCommand, "TRANSFER_TO_ASIANET", DbType.String, string.IsNullOrWhiteSpace(CAsianSegmentAccount) ? "" : CAsianSegmentAccount);
                objDatabase.AddInParameter(objCommand, "CHANGE_MASTERACCT_POSTING", DbType.String, CChangeMasterAcctPosting);
                objDatabase.AddInParameter(objCommand, "MAINTAIN_SCRIPWISE_CHARGES", DbType.String, CMaintainScripwiseCharges);
                objDatabase.AddInParameter(objCommand, "EMAIL_ID", DbType.String, string.IsNullOrWhiteSpace(CEmailId) ? "" : CEmailId);
                objDatabase.AddInParameter(objCommand, "INST_BROKERCODE", DbType.String, string.IsNullOrWhiteSpace(CInstitutionBrokerCode) ? "" : CInstitutionBrokerCode);
                objDatabase.AddInParameter(objCommand, "STP_PATH_FOR_FT", DbType.String, string.IsNullOrWhiteSpace(CSTPPathForFT) ? "" : CSTPPathForFT);
                objDatabase.AddInParameter(objCommand, "STP_PATH_FOR_NSDL", DbType.String, string.IsNullOrWhiteSpace(CSTPPathForNsdl) ? "" : CSTPPathForNsdl);
                objDatabase.AddInParameter(objCommand, "STP_PATH_FOR_NSEIT", DbType.String, string.IsNullOrWhiteSpace(CStpPathForNseIT) ? "" : CStpPathForNseIT);
                // The country name is always the fixed text "INDIA", whatever the caller passes.
                objDatabase.AddInParameter(objCommand, "COUNTRYNAME", DbType.String, "INDIA");
                // The login and SMS settings are integers sent as Int32 exactly as given.
                objDatabase.AddInParameter(objCommand, "ALLOW_MULTI_LOGIN", DbType.Int32, NAllowMultiLogin);
                objDatabase.AddInParameter(objCommand, "ALLOW_SINGLE_SESSION", DbType.Int32, NAllowSingleSession);
                objDatabase.AddInParameter(objCommand, "ALLOW_SINGLE_SIGNON", DbType.Int32, NAllowSingleSignOn);
                objDatabase.AddInParameter(objCommand, "SELECT_SMS_PROVIDER", DbType.Int32, NSMSProvider);
                objDatabase.AddInParameter(objCommand, "ASIANFOSEGMENTACCOUNT", DbType.String, string.IsNullOrWhiteSpace(CAsianFOSegmentAccount) ? "" : CAsianFOSegmentAccount);
                objDatabase.AddInParameter(objCommand, "ASIANCURSEGMENTACCOUNT", DbType.String, string.IsNullOrWhiteSpace(CAsianCurSegmentAccount) ? "" : CAsianCurSegmentAccount);
                objDatabase.AddInParameter(objCommand, "KRA_COMPANYCODE", DbType.String, string.IsNullOrWhiteSpace(CKraCompanyCode) ? "" : CKraCompanyCode);
                objDatabase.AddInParameter(objCommand, "MAR_STATEMENT_1", DbType.String, string.IsNullOrWhiteSpace(CMarStatement1) ? "" : CMarStatement1);
                objDatabase.AddInParameter(objCommand, "MAR_STATEMENT_2", DbType.String, string.IsNullOrWhiteSpace(CMarStatement2) ? "" : CMarStatement2);
                objDatabase.AddInParameter(objCommand, "MAR_STATEMENT_3", DbType.String, string.IsNullOrWhiteSpace(CMarStatement3) ? "" : CMarStatement3);
                objDatabase.AddInParameter(objCommand, "MAR_STATEMENT_4", DbType.String, string.IsNullOrWhiteSpace(CMarStatement4) ? "" : CMarStatement4);
                objDatabase.AddInParameter(objCommand, "MAR_STATEMENT_5", DbType.String, string.IsNullOrWhiteSpace(CMarStatement5) ? "" : CMarStatement5);
                objDatabase.AddInParameter(objCommand, "OMGEOBROKERACRONYM", DbType.String, string.IsNullOrWhiteSpace(COmgeoBrokerAcronym) ? "" : COmgeoBrokerAcronym);
                objDatabase.AddInParameter(objCommand, "STP_PATH_FOR_DERFT", DbType.String, string.IsNullOrWhiteSpace(CSTPPathForDerFT) ? "" : CSTPPathForDerFT);
                objDatabase.AddInParameter(objCommand, "STP_PATH_FOR_DERNSDL", DbType.String, string.IsNullOrWhiteSpace(CSTPPathForDerNsdl) ? "" : CSTPPathForDerNsdl);
                objDatabase.AddInParameter(objCommand, "STP_PATH_FOR_DERNSEIT", DbType.String, string.IsNullOrWhiteSpace(CSTPPathForDerNseIT) ? "" : CSTPPathForDerNseIT);
                objDatabase.AddInParameter(objCommand, "STP_PATH_FOR_OMGEOCASH", DbType.String, string.IsNullOrWhiteSpace(CSTPPathForOmgeoCash) ? "" : CSTPPathForOmgeoCash);
                objDatabase.AddInParameter(objCommand, "STP_PATH_FOR_OMGEODER", DbType.String, string.IsNullOrWhiteSpace(CSTPPathForOmgeoDer) ? "" : CSTPPathForOmgeoDer);
                objDatabase.AddInParameter(objCommand, "OMGEO_MACHINE_ID", DbType.String, string.IsNullOrWhiteSpace(COmgeoMachineID) ? "" : COmgeoMachineID);
                objDatabase.AddInParameter(objCommand, "NSDLKRACOMPANYCODE", DbType.String, string.IsNullOrWhiteSpace(CNsdlKRACompanyCode) ? "" : CNsdlKRACompanyCode);
                objDatabase.AddInParameter(objCommand, "DOTEXKRACOMPANYCODE", DbType.String, string.IsNullOrWhiteSpace(CDotExKRACompanyCode) ? "" : CDotExKRACompanyCode);
                objDatabase.AddInParameter(objCommand, "CAMSPATH", DbType.String, string.IsNullOrWhiteSpace(CPathForCams) ? "" : CPathForCams);
                objDatabase.AddInParameter(objCommand, "CINNUMBER", DbType.String, string.IsNullOrWhiteSpace(Ccinnumber) ? "" : Ccinnumber);
                objDatabase.AddInParameter(objCommand, "DELREQ_ENDTIME", DbType.String, string.IsNullOrWhiteSpace(CDelRequestEndTime) ? "" : CDelRequestEndTime);
                objDatabase.AddInParameter(objCommand, "CHEQUEPATH", DbType.String, string.IsNullOrWhiteSpace(CChequePath) ? "" : CChequePath);
                objDatabase.AddInParameter(objCommand, "NEFTPATH", DbType.String, string.IsNullOrWhiteSpace(CNeftPath) ? "" : CNeftPath);
                objDatabase.AddInParameter(objCommand, "TRANSFERPATH", DbType.String, string.IsNullOrWhiteSpace(CTransferPath) ? "" : CTransferPath);
                objDatabase.AddInParameter(objCommand, "ASPFICODE", DbType.String, string.IsNullOrWhiteSpace(cFicode) ? "" : cFicode);
                objDatabase.AddInParameter(objCommand, "ASPREGIONCODE", DbType.String, string.IsNullOrWhiteSpace(cRegioncode) ? "" : cRegioncode);
                objDatabase.AddInParameter(objCommand, "ASPBRANCHCODE", DbType.String, string.IsNullOrWhiteSpace(cBranchcode) ? "" : cBranchcode);
                objDatabase.AddInParameter(objCommand, "ASPIPVERCODE", DbType.String, string.IsNullOrWhiteSpace(cIpvorgcode) ? "" : cIpvorgcode);
                objDatabase.AddInParameter(objCommand, "ASPEMPCODE", DbType.String, string.IsNullOrWhiteSpace(cEmpCode) ? "" : cEmpCode);
                // DISPLAYASNET is filled from CDemStatement4, with the empty-string rule applied.
                objDatabase.AddInParameter(objCommand, "DISPLAYASNET", DbType.String, string.IsNullOrWhiteSpace(CDemStatement4) ? "" : CDemStatement4);
                objDatabase.AddInParameter(objCommand, "NSEBIMTFNETWPRTH", DbType.Double, NSEBIMTFNETWORTH);
                // CIGNOREPANVERIFICATION is passed unchanged, so a null argument goes through as
                // null.
                objDatabase.AddInParameter(objCommand, "NSEPANVER", DbType.String, CIGNOREPANVERIFICATION);
                objDatabase.AddInParameter(objCommand, "PLEDGEREQ_STARTTIME", DbType.String, string.IsNullOrWhiteSpace(strPledgeRequestTime) ? "" : strPledgeRequestTime);
                objDatabase.AddInParameter(objCommand, "PLEDGEREQ_ENDTIME", DbType.String, string.IsNullOrWhiteSpace(strPledgeReqendTime) ? "" : strPledgeReqendTime);

                // The stored procedure runs before any description entry, so a later description
                // failure does not undo the setup save.
                int rowsAffected = objDatabase.ExecuteNonQuery(objCommand);

                // A null or empty Description skips the description updates entirely.
                if (!string.IsNullOrEmpty(Description))
                { 
                
                    // Description holds entries, each closed by '|', whose fields are separated by
                    // '~'. The loop stops at Length - 2 because the closing '|' leaves an empty
                    // last piece. For example, "4~Stamp~SD|9~Levy~LV|" splits into three pieces
                    // and makes two calls. Without a closing '|' a single entry gives one piece
                    // and the loop bound is -1, so nothing is written.
                    string[] values = Description.Split('|');
                    for (int i = 0; i <= values.Length - 2; i++)
                    {
                        string[] RowDesc = values[i].Split('~');
                        // The first field must parse as a whole number under the invariant
                        // culture. Text such as "4a" throws FormatException, which the catch turns
                        // into the returned message after earlier entries have already been
                        // written.
                        long nCounter = long.Parse(RowDesc[0], NumberStyles.Integer, CultureInfo.InvariantCulture);
                        sQry = string.Empty;
                        // Builds an anonymous PL/SQL block that calls UPDATE_DESCRIPTION with the
                        // third field, the second field and the counter, in that order. Each
                        // single quote in a field is doubled so it stays inside its literal; for
                        // example, it's becomes 'it''s'. An entry with fewer than three fields
                        // throws IndexOutOfRangeException here.
                        sQry = "BEGIN " + "NEW_LD_ASP_SETUP_NSE" + ".UPDATE_DESCRIPTION('" + RowDesc[2].Replace("'", "''") + "','" + RowDesc[1].Replace("'", "''") + "',"  + nCounter.ToString(CultureInfo.InvariantCulture) + ",out_rec); end;";

                        // objCommand points to the new command on each pass, so the finally block
                        // disposes only the last command it holds.
                        objCommand = objDatabase.GetSqlStringCommand(sQry);
                        // A cursor parameter named from Globals is attached to each block, as on
                        // the read commands.
                        DBHelper.AddCursor(ref objCommand, Globals.sAspCrsrName);
                        rowsAffected = objDatabase.ExecuteNonQuery(objCommand);

                    }
                }
            }
            catch (Exception ex)
            {
                // Every exception is caught and its message returned. Nothing is rethrown, and
                // work already done by earlier commands stays in place.
                retVal = ex.Message;
            }
            finally
            {
                if (objCommand != null)
                    objCommand.Dispose();
            }
            return retVal;
        }

        /// <summary>
        /// Returns the 26 drive letters "A:" to "Z:" in alphabetical order, in a single string
        /// column named "1". The table is built in memory with no database call.
        /// </summary>
        public DataTable CreateDriveTable()
        {
            DataTable dtContractInfrom = new DataTable();
            dtContractInfrom.Columns.Add("1", typeof(string));
            DataRow _DataRow1 = dtContractInfrom.Rows.Add("A:");
            DataRow _DataRow2 = dtContractInfrom.Rows.Add("B:");
            dtContractInfrom.Rows.Add("C:");
            dtContractInfrom.Rows.Add("D:");
            DataRow _DataRow4 = dtContractInfrom.Rows.Add("E:");
            DataRow _DataRow5 = dtContractInfrom.Rows.Add("F:");
            DataRow _DataRow6 = dtContractInfrom.Rows.Add("G:");
            DataRow _DataRow7 = dtContractInfrom.Rows.Add("H:");
            dtContractInfrom.Rows.Add("I:");
            DataRow _DataRow8 = dtContractInfrom.Rows.Add("J:");
            DataRow _DataRow9 = dtContractInfrom.Rows.Add("K:");
            DataRow _DataRow10 = dtContractInfrom.Rows.Add("L:");
            DataRow _DataRow11 = dtContractInfrom.Rows.Add("M:");
            DataRow _DataRow12 = dtContractInfrom.Rows.Add("N:");
            DataRow _DataRow13 = dtContractInfrom.Rows.Add("O:");
            DataRow _DataRow14 = dtContractInfrom.Rows.Add("P:");
            dtContractInfrom.Rows.Add("Q:");
            DataRow _DataRow15 = dtContractInfrom.Rows.Add("R:");
            DataRow _DataRow16 = dtContractInfrom.Rows.Add("S:");
            DataRow _DataRow17 = dtContractInfrom.Rows.Add("T:");
            DataRow _DataRow18 = dtContractInfrom.Rows.Add("U:");
            DataRow _DataRow19 = dtContractInfrom.Rows.Add("V:");
            DataRow _DataRow20 = dtContractInfrom.Rows.Add("W:");
            DataRow _DataRow21 = dtContractInfrom.Rows.Add("X:");
            DataRow _DataRow22 = dtContractInfrom.Rows.Add("Y:");
            DataRow _DataRow23 = dtContractInfrom.Rows.Add("Z:");
            return dtContractInfrom;
        }

        /// <summary>
        /// Returns three fixed sender strings in a single string column named "1", with no database
        /// call.
        /// </summary>
        public DataTable CreateASPEmailSender()
        {
            DataTable dtContractInfrom = new DataTable();
            dtContractInfrom.Columns.Add("1", typeof(string));
            DataRow _DataRow1 = dtContractInfrom.Rows.Add("asp@mailsender.example");
            DataRow _DataRow2 = dtContractInfrom.Rows.Add("support@mailsender.example");
            dtContractInfrom.Rows.Add("XX@DEMONSTRATION.0008");
            return dtContractInfrom;
        }

        /// <summary>
        /// Reads LDPASSWD rows for branch code 'NAS_00' whose GRACE_EXPIRE_DAYS is above zero,
        /// ordered by USER_WSNAME. Three login names given by CHR codes are left out.
        /// </summary>
        public DataSet CreateDescription()
        {
            DataSet objDataSet = new DataSet();
            DbCommand objCommand = null;
            string sQry = string.Empty;
            try
            {
                // The column list is fixed, and callers read these names from the first table of
                // the result.
                sQry = "SELECT COUNTER,BRANCHCODE,USER_LOGIN_NAME,USER_WSNAME,USER_LOGIN_PASSWORD,REDUCE_DATE,EXPIRY_DAYS,CHANGE_PASSWORD_DATE,GRACE_EXPIRE_DAYS,GRACE_LOGINS,USAGE_DAYS,FILE_PATH,QP_ADMIN,";
                sQry += " LOGIN_WITHOUT,REMARK,MODIFIED_BY,MODIFIED_DATE";
                sQry += " FROM LDPASSWD WHERE BRANCHCODE='NAS_00' AND USER_LOGIN_NAME  NOT IN(CHR(155),CHR(134),CHR(146)) AND GRACE_EXPIRE_DAYS>0";
                sQry += " ORDER BY USER_WSNAME";

                // One cursor parameter named from Globals is added for this single statement.
                objCommand = objDatabase.GetSqlStringCommand(sQry);
                DBHelper.AddCursor(ref objCommand, Globals.sAspCrsrName);
                // There is no catch, so a failed query reaches the caller after the command is
                // disposed.
                objDataSet = objDatabase.ExecuteDataSet(objCommand);
            }
            finally
            {
                if (objCommand != null)

                    objCommand.Dispose();
            }
            return objDataSet;
        }


    }
}
