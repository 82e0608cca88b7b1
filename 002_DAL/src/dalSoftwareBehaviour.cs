/*
 * Loads and saves a firm's software behaviour options held in MyFirmSoftwareBehaviour, together
 * with its port records in FirmPortDetails, through the Enterprise Library Database abstraction.
 * The constructor stores the user, resolves the Database from it and initialises the shared
 * connection. Both methods then read FirmNumber and FinancialYear from that user.
 * GetSoftwareBehaviour joins a fixed column list to a filter chosen by its flags and returns the
 * DataSet produced through two named cursors. SetSoftwareBehaviour logs an option-history entry
 * and then sends every option as an input parameter to spInsertSoftwareBehaviour. It returns null
 * on success or the exception message on failure.
 */
using System;
using System.Linq;
using DAL;
using System.Data;
using System.Data.SqlClient;
using SwiftTrail = Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;


namespace DAL
{
    /// <summary>
    /// Derives from DalDispose; each instance is bound to one user and to the Database resolved for
    /// that user at construction. Replacing CurrUserObj later changes the firm and year put into
    /// commands, but the same Database is kept.
    /// </summary>
    public class dalSoftwareBehaviour:DalDispose
    {
        /// <summary>
        /// Set once in the constructor; every command in both methods is created and executed
        /// against it.
        /// </summary>
        SwiftTrail.Database mLogDb;
        /// <summary>
        /// Hidden from debugger variable windows; the CurrUserObj property below still exposes the
        /// same object.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Model.modUser mpCurrUserObj;
        /// <summary>
        /// Passed to DBConnection.Initconnection in the constructor and not read elsewhere here.
        /// </summary>
        Ldcommon.ldclasslibrary objCon = null;

        /// <summary>
        /// CurrUserObj is assigned first, because GetDatabase and Initconnection both read it
        /// through the property. The message Initconnection returns is kept only in a local.
        /// </summary>
        public dalSoftwareBehaviour(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
            mLogDb = DBHelper.GetDatabase(CurrUserObj);
            objCon = new Ldcommon.ldclasslibrary();
            string strMessage = DBConnection.Initconnection(CurrUserObj, objCon, "");
        }

        public Model.modUser CurrUserObj
        {
            get { return this.mpCurrUserObj; }
            set { this.mpCurrUserObj = value; }
        }

        /// <summary>
        /// Returns the firm's option rows and, unless a specific record is requested, its port
        /// rows. If AllRecords is true, it returns all option rows for the firm plus the port rows.
        /// Otherwise a null RecordNum returns at most one option row plus the port rows, and a
        /// RecordNum value returns only the matching option row. Count is set to zero and nothing
        /// else. There is no catch, so database errors reach the caller after the command is
        /// disposed.
        /// </summary>
        public DataSet GetSoftwareBehaviour(int? RecordNum, bool AllRecords, out int Count)
        {
            DataSet FirmDataSet = new DataSet();
            DbCommand sqlLogComm = null;
            // Set before the try so the out parameter is assigned even if the query throws.
            Count = 0;
            string strQuery = String.Empty;

            try
            {
                // The order of this column list fixes the column order of the first result table,
                // so any caller that reads columns by position depends on it.
                strQuery = "Select PanCompulsory, ThirdPartyCheque, CheckDuplicateReceiptCheque, CurrencyMinimum, DerivativesMinimum, IncDecMarketRate, IncDecBrokerage, "
                    + "IncDecNetrate, HtmlPassword, TurnBrokMinimum, UsePanAsPassword, InstitutionRateUpdate, DisAllowCashInstrate, DisAllowFoInstrate, FlashZeroBrokerage, BseAutoCustodian, "
                    + "RunTurnForInstitution, ClientExternalInterface, RestrictAcctAccess, ChkMakerReceiptAtho, ChkMakerPaymentAtho, StateStampCharges, GraceOnRunning, MaxBrokAllowed, "
                    + "CheckerAllowDelete, DratLeastAvg, ProMarkUp, IncludeBF, PanConfirmation, InclGlobBrok, FoAllowNegative, GenerateClientCode, FinanceDrColorIndicator, FinanceCrColorIndicator, "
                    + "PanCategoryWise, PrintReceiptVoucher, PrintPaymentVoucher, PrintJournalVoucher, ChkMakerJournalAtho, ExchangeLogoOptional, GenerateFamilyCode, HostName, LoginUser, LoginPassword, "
                    + "PortNumber, SplitSpanMVM, IgnorePostingOfCharges, IgnoreFirmName, KycNumberOfDays, CCMCheckerMaker, DaysBeforeValidity,RunSepForMut,SMTPServer,SMTPLoginName,SMTPLoginPassword,SMTPPortNumber "
                    + ",UnrealizedCredit,ContractAutoSequenceNumber, UseInLDFTPTransfer, GlobalBenToPoolChg, OFFMarketChg, IntSettleChg, PANVerifAddr, Globalproductcharge, Jvsegment, nAllowOtherIncomeinmis "
                    + ",HostName1, LoginUser1, LoginPassword1, PortNumber1, nTplus2AGEING, nTDSPercentage,DCLIENTVALIDCUTOFFDATE , NCCLPOSTING, NSPLCLICUSTODIAN, CQRCODEPROVIDER,NMULTIDPOTP, NMFSTTDISPLAY, NGLOBALSUBPOSTING, NRUNLOTFORINSTITUTION,ncoomclrcccashfo,nsameonlineintrabrok,NPROFEEONSUBBROK,NPRODUCTMTFPLEDGE,NDAYDUPLICATEUTRNO,NINTERESTSUBBROK, "
                    + "NONETOONEJV,NINSTSHORTCODEFIELD,NFASTPAYMENTIMPORT,NIGNOREBROKONZERORATE, NBILLTRIGGERDISABLE,NPROCFEEACROSS,NIGNOREZEROFINPOSTING,NORDERBROKACROSSTRAN,nDPCASPERCCVALUATION,NONESIDETIMEWISE,NBYPASSPANAPI,NVALIDATEAADHAAR";

                // Each branch appends the FROM clause, so the column list above is not a complete
                // statement until one of them runs.
                if (AllRecords)
                {
                    // FirmNumber is written into the SQL unquoted, so its text must form a valid
                    // literal for the FirmNumber column.
                    strQuery = strQuery + " from MyFirmSoftwareBehaviour Where FirmNumber = " + CurrUserObj.FirmNumber + "";
                    // QueryCreator receives the option query and then a FirmPortDetails query for
                    // the same firm. Their order matches the cursors added below: FirmDetails
                    // first, FirmPortDetails second.
                    strQuery = DBHelper.QueryCreator(new string[] { strQuery, " Select FirmNumber, FromYear, ToYear, SoftwareOptionType, Location, UsageType, PortNumber,COLLATERALPORTNUMBER from FirmPortDetails Where FirmNumber = " + CurrUserObj.FirmNumber + "" });
                }
                else if (!RecordNum.HasValue)
                {
                    strQuery = strQuery + " from MyFirmSoftwareBehaviour Where FirmNumber = " + CurrUserObj.FirmNumber + "";
                    // AllRecords is already false here, so the one-row limit is always applied.
                    if (!AllRecords)
                    {
                        // rownum <= 1 keeps at most one row; no ordering is applied, so the query
                        // does not pin down which row that is.
                        strQuery = strQuery + " and rownum <= " + 1.ToString();
                    }
                    strQuery = DBHelper.QueryCreator(new string[] { strQuery, " Select FirmNumber, FromYear, ToYear, SoftwareOptionType, Location, UsageType, PortNumber,COLLATERALPORTNUMBER from FirmPortDetails Where FirmNumber = " + CurrUserObj.FirmNumber + "" });
                }
                else
                {
                    // Example: RecordNum = 3 yields '... Where FirmNumber = <firm> and RecordNum =
                    // 3'. No port query is built on this path, but both cursors are still
                    // registered below.
                    strQuery = strQuery + " from MyFirmSoftwareBehaviour Where FirmNumber = " + CurrUserObj.FirmNumber + " and RecordNum = " + RecordNum.ToString();
                }

                sqlLogComm = mLogDb.GetSqlStringCommand(strQuery);
                // Cursor names are attached in the same order as the statements passed to
                // QueryCreator.
                DBHelper.AddCursor(ref sqlLogComm, "FirmDetails");
                DBHelper.AddCursor(ref sqlLogComm, "FirmPortDetails");
                // Replaces the empty DataSet created at the top. If execution throws, the method
                // leaves through finally without returning.
                FirmDataSet = mLogDb.ExecuteDataSet(sqlLogComm);
            }
            finally
            { if (sqlLogComm != null) sqlLogComm.Dispose(); }

            return FirmDataSet;
        }

        /// <summary>
        /// Saves every option for the user's firm and financial year through
        /// spInsertSoftwareBehaviour. Returns null when the call completes and the exception
        /// message otherwise, so callers check the returned string rather than catch. All arguments
        /// are positional and many share the type int, so a swapped pair at a call site still
        /// compiles and silently writes values to the wrong options.
        /// </summary>
        public string SetSoftwareBehaviour(int PanCompulsory, int ThirdPartyCheque, int CheckDuplicateReceiptCheque,
            int CurrencyMinimum, int DerivativesMinimum, double IncDecMarketRate, double IncDecBrokerage, double IncDecNetrate,
            int HtmlPassword, int TurnBrokMinimum, int UsePanAsPassword, int InstitutionRateUpdate, int DisAllowCashInstrate,
            int DisAllowFoInstrate, int FlashZeroBrokerage, int BseAutoCustodian, int RunTurnForInstitution, int ClientExternalInterface,
            int RestrictAcctAccess, int ChkMakerReceiptAtho, int ChkMakerPaymentAtho, int StateStampCharges, int GraceOnRunning,
            double MaxBrokAllowed, int CheckerAllowDelete, int DratLeastAvg, double ProMarkUp, int IncludeBF, int PanConfirmation,
            int InclGlobBrok, int FoAllowNegative, int GenerateClientCode, string FinanceDrColorIndicator, string FinanceCrColorIndicator,
            int PanCategoryWise, int PrintReceiptVoucher, int PrintPaymentVoucher, int PrintJournalVoucher, int ChkMakerJournalAtho,
            int ExchangeLogoOptional, int GenerateFamilyCode, string HostName, string LoginUser, string LoginPassword, int PortNumber,
            int SplitSpanMVM, int IgnorePostingOfCharges, int IgnoreFirmName, int KycNumberOfDays, int CCMCheckerMaker, int DaysBeforeValidity,
            int RunSepForMut, string SMTPServer, string SMTPLoginName, string SMTPLoginPassword, int SMTPPortNumber, double UnrealizedCredit,
            int ContractAutoSequenceNumber, int UseInLDFTPTransfer, double GlobalBenToPoolChg, double OFFMarketChg, double IntSettleChg,
            string PANVerifAddr, int Globalproductcharge, int Jvsegment, int nAllowOtherIncomeinmis, string HostName1, string LoginUser1, string LoginPassword1, int PortNumber1, int nTplus2ageing, double nTdspercentage, DateTime dClientValidCutoffdate, int nCclposting, int nSPLCLICustodian, string Cqrcodeprovider,int nMultiDPOTP, int NMFSTTDISPLAY, int NGLOBALSUBPOSTING, int NRUNLOTFORINSTITUTION, int NCOOMCLRCCCASHFO, int NSAMEONLINEINTRABROK, int NPROFEEONSUBBROK, int NPRODUCTMTFPLEDGE, int NDAYDUPLICATEUTRNO, int NINTERESTSUBBROK, int NONETOONEJV, int NINSTSHORTCODEFIELD, int NFASTPAYMENTIMPORT, int NIGNOREBROKONZERORATE, int NBILLTRIGGERDISABLE, int NPROCFEEACROSS, int NIGNOREZEROFINPOSTING, int NORDERBROKACROSSTRAN, int NDPCASPERCCVALUATION, int NONESIDETIMEWISE)
        {
            string strRes = null;
            string strQry = string.Empty;
            DbCommand sqlLogComm = null;
            DataSet FirmDataSet = new DataSet();

            try
            {
                // History is written before the procedure runs, so an entry exists even when the
                // update fails. If OptionHistory throws, the procedure is never called and that
                // message is returned.
                int optionNumber = 1658;
                string changedetails = "Software Behaviour options updated";
                new dalLDClassLibrary(CurrUserObj).OptionHistory("MyFirmSoftwareBehaviour", changedetails, optionNumber, "Software Behaviour", "", "", 0, true, 1);

                sqlLogComm = mLogDb.GetStoredProcCommand("spInsertSoftwareBehaviour");
                mLogDb.AddInParameter(sqlLogComm, "FirmNumber", DbType.String, CurrUserObj.FirmNumber);
                // Takes the first four characters of FinancialYear and sends them as DbType.Int32.
                // A value shorter than four characters throws ArgumentOutOfRangeException, which
                // the catch turns into the returned message.
                mLogDb.AddInParameter(sqlLogComm, "Year", DbType.Int32, CurrUserObj.FinancialYear.Substring(0, 4));
                // Each argument is bound under the stored procedure's own parameter name, which
                // can differ from the C# name. For example, DerivativesMinimum is bound as
                // nINCDCSTANDARD and ContractAutoSequenceNumber as nGenerateAutoSequenceNumber.
                mLogDb.AddInParameter(sqlLogComm, "nPanCompulsory", DbType.Int32, PanCompulsory);
                mLogDb.AddInParameter(sqlLogComm, "nThirdPartyCheque", DbType.Int32, ThirdPartyCheque);
                mLogDb.AddInParameter(sqlLogComm, "nCheckDuplicateReceiptCheque", DbType.Int32, CheckDuplicateReceiptCheque);
                mLogDb.AddInParameter(sqlLogComm, "CurrencyMinimum", DbType.Int32, CurrencyMinimum);
                mLogDb.AddInParameter(sqlLogComm, "nINCDCSTANDARD", DbType.Int32, DerivativesMinimum);
                mLogDb.AddInParameter(sqlLogComm, "nIncDecMarketRate", DbType.Double, IncDecMarketRate);
                mLogDb.AddInParameter(sqlLogComm, "nIncDecBrokerage", DbType.Double, IncDecBrokerage);
                mLogDb.AddInParameter(sqlLogComm, "nIncDecNetrate", DbType.Double, IncDecNetrate);
                mLogDb.AddInParameter(sqlLogComm, "nHtmlPassword", DbType.Int32, HtmlPassword);
                mLogDb.AddInParameter(sqlLogComm, "nTurnBrokMinimum", DbType.Int32, TurnBrokMinimum);
                mLogDb.AddInParameter(sqlLogComm, "nUsePanAsPassword", DbType.Int32, UsePanAsPassword);
                mLogDb.AddInParameter(sqlLogComm, "nInstitutionRateUpdate", DbType.Int32, InstitutionRateUpdate);
                mLogDb.AddInParameter(sqlLogComm, "nDisAllowCashInstrate", DbType.Int32, DisAllowCashInstrate);
                mLogDb.AddInParameter(sqlLogComm, "nDisAllowFoInstrate", DbType.Int32, DisAllowFoInstrate);
                mLogDb.AddInParameter(sqlLogComm, "nFlashZeroBrokerage", DbType.Int32, FlashZeroBrokerage);
                mLogDb.AddInParameter(sqlLogComm, "nBseAutoCustodian", DbType.Int32, BseAutoCustodian);
                mLogDb.AddInParameter(sqlLogComm, "nRunTurnForInstitution", DbType.Int32, RunTurnForInstitution);
                mLogDb.AddInParameter(sqlLogComm, "nClientExternalInterface", DbType.Int32, ClientExternalInterface);
                mLogDb.AddInParameter(sqlLogComm, "nRestrictAcctAccess", DbType.Int32, RestrictAcctAccess);
                mLogDb.AddInParameter(sqlLogComm, "nChkMakerReceiptAtho", DbType.Int32, ChkMakerReceiptAtho);
                mLogDb.AddInParameter(sqlLogComm, "nChkMakerPaymentAtho", DbType.Int32, ChkMakerPaymentAtho);
                mLogDb.AddInParameter(sqlLogComm, "nStateStampCharges", DbType.Int32, StateStampCharges);
                mLogDb.AddInParameter(sqlLogComm, "nGraceOnRunning", DbType.Int32, GraceOnRunning);
                mLogDb.AddInParameter(sqlLogComm, "nMaxBrokAllowed", DbType.Double, MaxBrokAllowed);
                mLogDb.AddInParameter(sqlLogComm, "nCheckerAllowDelete", DbType.Int32, CheckerAllowDelete);
                mLogDb.AddInParameter(sqlLogComm, "nDratLeastAvg", DbType.Int32, DratLeastAvg);
                mLogDb.AddInParameter(sqlLogComm, "nProMarkUp", DbType.Double, ProMarkUp);
                mLogDb.AddInParameter(sqlLogComm, "nChkIncludeBF", DbType.Int32, IncludeBF);
                mLogDb.AddInParameter(sqlLogComm, "nPanConfirmation", DbType.Int32, PanConfirmation);
                mLogDb.AddInParameter(sqlLogComm, "nInclGlobBrok", DbType.Int32, InclGlobBrok);
                mLogDb.AddInParameter(sqlLogComm, "nFoAllowNegative", DbType.Int32, FoAllowNegative);
                mLogDb.AddInParameter(sqlLogComm, "nGenerateClientCode", DbType.Int32, GenerateClientCode);
                mLogDb.AddInParameter(sqlLogComm, "FinDrColorIndicator", DbType.String, FinanceDrColorIndicator);
                mLogDb.AddInParameter(sqlLogComm, "FinCrColorIndicator", DbType.String, FinanceCrColorIndicator);
                mLogDb.AddInParameter(sqlLogComm, "nChkPanCategoryWise", DbType.Int32, PanCategoryWise);
                mLogDb.AddInParameter(sqlLogComm, "nPrintReceiptVoucher", DbType.Int32, PrintReceiptVoucher);
                mLogDb.AddInParameter(sqlLogComm, "nPrintPaymentVoucher", DbType.Int32, PrintPaymentVoucher);
                mLogDb.AddInParameter(sqlLogComm, "nPrintJournalVoucher", DbType.Int32, PrintJournalVoucher);
                mLogDb.AddInParameter(sqlLogComm, "nChkMakerJournalAtho", DbType.Int32, ChkMakerJournalAtho);
                mLogDb.AddInParameter(sqlLogComm, "nExchangeLogoOptional", DbType.Int32, ExchangeLogoOptional);
                mLogDb.AddInParameter(sqlLogComm, "nGenerateFamilyCode", DbType.Int32, GenerateFamilyCode);
                // The primary FTP host, user, password and port are bound here, and a second set
                // follows under the names ending in 1. None of them is checked before sending.
                mLogDb.AddInParameter(sqlLogComm, "FTPHostName", DbType.String, HostName);
                mLogDb.AddInParameter(sqlLogComm, "FTPLoginUser", DbType.String, LoginUser);
                mLogDb.AddInParameter(sqlLogComm, "FTPLoginPassword", DbType.String, LoginPassword);
                mLogDb.AddInParameter(sqlLogComm, "FTPPortNumber", DbType.Int32, PortNumber);
                mLogDb.AddInParameter(sqlLogComm, "nSplitSpanMVM", DbType.Int32, SplitSpanMVM);
                mLogDb.AddInParameter(sqlLogComm, "nIgnorePostingOfCharges", DbType.Int32, IgnorePostingOfCharges);
                mLogDb.AddInParameter(sqlLogComm, "nIgnoreFirmName", DbType.Int32, IgnoreFirmName);
                mLogDb.AddInParameter(sqlLogComm, "nKycNumberOfDays", DbType.Int32, KycNumberOfDays);
                mLogDb.AddInParameter(sqlLogComm, "nCCMCheckerMaker", DbType.Int32, CCMCheckerMaker);
               mLogDb.AddInParameter(sqlLogComm, "nDaysBeforeValidity", DbType.Int32, DaysBeforeValidity);
                mLogDb.AddInParameter(sqlLogComm, "nRunSepForMut", DbType.Int32, RunSepForMut);
                mLogDb.AddInParameter(sqlLogComm, "nSMTPServer", DbType.String, SMTPServer);
                mLogDb.AddInParameter(sqlLogComm, "nSMTPLoginName", DbType.String, SMTPLoginName);
                mLogDb.AddInParameter(sqlLogComm, "nSMTPLoginPassword", DbType.String, SMTPLoginPassword);
                mLogDb.AddInParameter(sqlLogComm, "nSMTPPortNumber", DbType.Int32, SMTPPortNumber);
                mLogDb.AddInParameter(sqlLogComm, "nUnrealizedCredit", DbType.Double, UnrealizedCredit);
                mLogDb.AddInParameter(sqlLogComm, "nGenerateAutoSequenceNumber", DbType.Int32, ContractAutoSequenceNumber);
                mLogDb.AddInParameter(sqlLogComm, "nUseInLDFTPTransfer", DbType.Int32, UseInLDFTPTransfer);
                mLogDb.AddInParameter(sqlLogComm, "nGlobalBenToPoolCharge", DbType.Double, GlobalBenToPoolChg);
                mLogDb.AddInParameter(sqlLogComm, "nOFFMarketCharges", DbType.Double, OFFMarketChg);
                mLogDb.AddInParameter(sqlLogComm, "nIntSettlementCharg", DbType.Double, IntSettleChg);
                mLogDb.AddInParameter(sqlLogComm, "vPANVerifAddr", DbType.String, PANVerifAddr);
                mLogDb.AddInParameter(sqlLogComm, "nGlobalProductCharge", DbType.Int32, Globalproductcharge);
                mLogDb.AddInParameter(sqlLogComm, "JVSEGMENTPOSTINGNEEDED", DbType.Int32, Jvsegment);
                mLogDb.AddInParameter(sqlLogComm, "nAllowoOtherIncomeinmis", DbType.Int32, nAllowOtherIncomeinmis);
                mLogDb.AddInParameter(sqlLogComm, "vFTPHostName1", DbType.String, HostName1);
                mLogDb.AddInParameter(sqlLogComm, "vFTPLoginUser1", DbType.String, LoginUser1);
                mLogDb.AddInParameter(sqlLogComm, "vFTPLoginPassword1", DbType.String, LoginPassword1);
                mLogDb.AddInParameter(sqlLogComm, "nFTPPortNumber1", DbType.Int32, PortNumber1);
                mLogDb.AddInParameter(sqlLogComm, "nTplus2ageing", DbType.Int32, nTplus2ageing);
                mLogDb.AddInParameter(sqlLogComm, "nTdspercentage", DbType.Double, nTdspercentage);
                // Sent as DbType.DateTime, so the value goes to the procedure as passed, time of
                // day included.
                mLogDb.AddInParameter(sqlLogComm, "DCLIENTVALIDCUTOFFDATE", DbType.DateTime, dClientValidCutoffdate);
                mLogDb.AddInParameter(sqlLogComm, "nCCLPOSTING", DbType.Int32, nCclposting);
                mLogDb.AddInParameter(sqlLogComm, "nSPLCLICUSTODIAN", DbType.Int32, nSPLCLICustodian);
                // From here on, each parameter name equals a column name selected in
                // GetSoftwareBehaviour, which makes the read and write sides easy to match up.
                mLogDb.AddInParameter(sqlLogComm, "CQRCODEPROVIDER", DbType.String, Cqrcodeprovider);
                mLogDb.AddInParameter(sqlLogComm, "NMULTIDPOTP", DbType.Int32, nMultiDPOTP);
                mLogDb.AddInParameter(sqlLogComm, "NMFSTTDISPLAY", DbType.Int32, NMFSTTDISPLAY);
                mLogDb.AddInParameter(sqlLogComm, "NGLOBALSUBPOSTING", DbType.Int32, NGLOBALSUBPOSTING);
                mLogDb.AddInParameter(sqlLogComm, "NRUNLOTFORINSTITUTION", DbType.Int32, NRUNLOTFORINSTITUTION);
                mLogDb.AddInParameter(sqlLogComm, "NCOOMCLRCCCASHFO", DbType.Int32, NCOOMCLRCCCASHFO);
                mLogDb.AddInParameter(sqlLogComm, "NSAMEONLINEINTRABROK", DbType.Int32, NSAMEONLINEINTRABROK);
                mLogDb.AddInParameter(sqlLogComm, "NPROFEEONSUBBROK", DbType.Int32, NPROFEEONSUBBROK);
                mLogDb.AddInParameter(sqlLogComm, "NPRODUCTMTFPLEDGE", DbType.Int32, NPRODUCTMTFPLEDGE);
                mLogDb.AddInParameter(sqlLogComm, "NDAYDUPLICATEUTRNO", DbType.Int32, NDAYDUPLICATEUTRNO);
                mLogDb.AddInParameter(sqlLogComm, "NINTERESTSUBBROK", DbType.Int32, NINTERESTSUBBROK);
                mLogDb.AddInParameter(sqlLogComm, "NONETOONEJV", DbType.Int32, NONETOONEJV);
                mLogDb.AddInParameter(sqlLogComm, "NINSTSHORTCODEFIELD", DbType.Int32, NINSTSHORTCODEFIELD);
                mLogDb.AddInParameter(sqlLogComm, "NFASTPAYMENTIMPORT", DbType.Int32, NFASTPAYMENTIMPORT);
                mLogDb.AddInParameter(sqlLogComm, "NIGNOREBROKONZERORATE", DbType.Int32, NIGNOREBROKONZERORATE);
                mLogDb.AddInParameter(sqlLogComm, "NBILLTRIGGERDISABLE", DbType.Int32, NBILLTRIGGERDISABLE);
                mLogDb.AddInParameter(sqlLogComm, "NPROCFEEACROSS", DbType.Int32, NPROCFEEACROSS);
                mLogDb.AddInParameter(sqlLogComm, "NIGNOREZEROFINPOSTING", DbType.Int32, NIGNOREZEROFINPOSTING);
                mLogDb.AddInParameter(sqlLogComm, "NORDERBROKACROSSTRAN", DbType.Int32, NORDERBROKACROSSTRAN);
                mLogDb.AddInParameter(sqlLogComm, "NDPCASPERCCVALUATION", DbType.Int32, NDPCASPERCCVALUATION);
                mLogDb.AddInParameter(sqlLogComm, "NONESIDETIMEWISE", DbType.Int32, NONESIDETIMEWISE);

                // The affected-row count is not inspected; success means only that no exception
                // was thrown.
                int intResult = mLogDb.ExecuteNonQuery(sqlLogComm);
            }
            catch (Exception Ex)
            {
                // Only the message is returned; the exception type and stack trace do not reach
                // the caller.
                strRes = Ex.Message;
            }
            finally
            {
                // Disposes the command on both paths, after any message has been captured.
                if (sqlLogComm != null) sqlLogComm.Dispose();
            }

            return strRes;
        }
    }
}
