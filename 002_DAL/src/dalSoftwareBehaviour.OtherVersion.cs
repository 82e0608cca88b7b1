/*
 * Reads and writes per-firm configuration settings through the Enterprise Library Database
 * abstraction, using Oracle-style SQL. The constructor resolves a Database for the given user and
 * initialises the shared connection. Both public methods then use that user's FirmNumber and
 * FinancialYear. GetSoftwareBehaviour builds SQL text by concatenation, registers two cursor
 * outputs and returns the DataSet it gets back. SetSoftwareBehaviour first writes an
 * option-history entry and then passes every setting as an input parameter to a stored procedure.
 * It reports failure as a returned message string rather than as an exception.
 */
using System;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    /// <summary>
    /// One instance is tied to the user given at construction, because the Database is resolved
    /// once from that user. Setting CurrUserObj later changes the firm and year written into
    /// commands, but it does not change the Database.
    /// </summary>
    public class dalSoftwareBehaviour
    {
        /// <summary>
        /// Set once in the constructor; every command built by this class is created and executed
        /// against it.
        /// </summary>
        private Database database;
        private modUser currUserObj;
        /// <summary>
        /// Created in the constructor and handed to DBConnection.Initconnection; no method below
        /// reads it again.
        /// </summary>
        Ldcommon.ldclasslibrary ldcommon = null;

        /// <summary>
        /// CurrUserObj must be assigned first, because GetDatabase and Initconnection both read it
        /// through the property.
        /// </summary>
        public dalSoftwareBehaviour(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
            this.database = DBHelper.GetDatabase(CurrUserObj);
            ldcommon = new Ldcommon.ldclasslibrary();
            DBConnection.Initconnection(CurrUserObj, ldcommon, "");
        }

        /// <summary>
        /// Supplies the firm number and financial year that both methods embed in their commands.
        /// </summary>
        public modUser CurrUserObj
        {
            get { return currUserObj; }
            set { currUserObj = value; }
        }
        /// <summary>
        /// Builds one SQL text from the flags, attaches two cursor outputs and returns the
        /// resulting DataSet. AllRecords takes precedence over RecordNum. When AllRecords is false,
        /// a null RecordNum limits the statement to one row and a value n limits it to n rows.
        /// Count is only ever set to zero. Nothing is caught here: the command is disposed in
        /// finally and any database error reaches the caller.
        /// </summary>
        public DataSet GetSoftwareBehaviour(int? RecordNum, bool AllRecords, out int Count)
        {

            DataSet dataSet = new DataSet();
            DbCommand dbCommand = null;
            // Assigned before the try so the out parameter is set on every path, as the compiler
            // requires.
            Count = 0;
            string searchCriteria = string.Empty;

            try
            {
                // The base text ends with the XA_Type = 'N' condition, so each branch below
                // appends its further conditions starting with ' and'.
                searchCriteria = "select" + " ";
                searchCriteria += " * From INT_CUSTOMCONFIG" + " ";
                searchCriteria += "Where" + " ";
                searchCriteria += " *" + " ";

                searchCriteria += "From INT_CUSTOMCONFIG";
                searchCriteria += "where" + " ";
                searchCriteria += "XA_Type = 'N'";

                if (AllRecords)
                {
                    // When its first argument is NULL, nvl falls back to comp_num itself, so the
                    // condition compares the column with itself and the firm filter no longer
                    // narrows the rows.
                    searchCriteria = searchCriteria + " and comp_num = nvl(" + CurrUserObj.FirmNumber + ",comp_num)";
                    // Two fragments are handed to QueryCreator; the second repeats the firm
                    // condition and adds ordering by ac_party_code, then ac_full_name.
                    string[] strFilter = { searchCriteria, " and comp_num = nvl(" + CurrUserObj.FirmNumber + ",comp_num) order by ac_party_code,ac_full_name" };
                    searchCriteria = DBHelper.QueryCreator(strFilter);
                }
                else
                {
                    if (!RecordNum.HasValue)
                    {
                        searchCriteria = searchCriteria + " and comp_num = nvl(" + CurrUserObj.FirmNumber + ",comp_num)";
                        // AllRecords is already false on this path, so the one-row limit is always
                        // added.
                        if (!AllRecords)
                        {
                            searchCriteria = searchCriteria + " and ROWNUM <= " + 1;
                        }
                        string[] strFilter = { searchCriteria, " and comp_num = nvl(" + CurrUserObj.FirmNumber + ",comp_num) order by ac_party_code,ac_full_name" };
                        searchCriteria = DBHelper.QueryCreator(strFilter);
                    }
                    else
                    {
                        // Example: RecordNum = 25 appends 'and ROWNUM <= 25', so at most 25 rows
                        // come back. This path skips QueryCreator and produces a single statement.
                        searchCriteria = searchCriteria + " and comp_num = nvl(" + CurrUserObj.FirmNumber + ",comp_num) and ROWNUM <= " + RecordNum;
                    }
                }

                // Both cursors are added on every path, including the single-statement RecordNum
                // path.
                dbCommand = database.GetSqlStringCommand(searchCriteria);
                DBHelper.AddCursor(ref dbCommand, "cursor1");
                DBHelper.AddCursor(ref dbCommand, "cursor2");

                dataSet = database.ExecuteDataSet(dbCommand);
            }
            finally
            {
                if (dbCommand != null) dbCommand.Dispose();
            }
            return dataSet;
        }
        /// <summary>
        /// Writes every setting for the user's firm and financial year through
        /// PRO_SQL_CUST_CONFIG_PARAM_UPD. Returns null on success and the exception message on any
        /// failure, so callers must check the string instead of catching an exception.
        /// </summary>
        public string SetSoftwareBehaviour(int PanCompulsory, int ThirdPartyCheque, int CheckDuplicateReceiptCheque, int CurrencyMinimum, int DerivativesMinimum, double IncDecMarketRate, double IncDecBrokerage, double IncDecNetrate, int HtmlPassword,
                        int TurnBrokMinimum, int UsePanAsPassword, int InstitutionRateUpdate, int DisAllowCashInstrate, int DisAllowFoInstrate, int FlashZeroBrokerage, int BseAutoCustodian, int RunTurnForInstitution,
                        int ClientExternalInterface, int RestrictAcctAccess, int ChkMakerReceiptAtho, int ChkMakerPaymentAtho, int StateStampCharges, int GraceOnRunning, double MaxBrokAllowed, int CheckerAllowDelete,
                        int DratLeastAvg, double ProMarkUp, int IncludeBF, int PanConfirmation, int InclGlobBrok, int FoAllowNegative, int GenerateClientCode, string FinanceDrColorIndicator, string FinanceCrColorIndicator,
                        int PanCategoryWise, int PrintReceiptVoucher, int PrintPaymentVoucher, int PrintJournalVoucher, int ChkMakerJournalAtho, int ExchangeLogoOptional, int GenerateFamilyCode, string HostName, string LoginUser,
                        string LoginPassword, int PortNumber, int SplitSpanMVM, int IgnorePostingOfCharges, int IgnoreFirmName, int KycNumberOfDays, int CCMCheckerMaker, int DaysBeforeValidity, int RunSepForMut, string SMTPServer,
                        string SMTPLoginName, string SMTPLoginPassword, int SMTPPortNumber, double UnrealizedCredit, int ContractAutoSequenceNumber, int UseInLDFTPTransfer, double GlobalBenToPoolChg, double OFFMarketChg, double IntSettleChg,
                        string PANVerifAddr, int Globalproductcharge, int Jvsegment, int nAllowOtherIncomeinmis, string HostName1, string LoginUser1, string LoginPassword1, int PortNumber1, int nTplus2ageing,
                        double nTdspercentage, DateTime dClientValidCutoffdate, int nCclposting, int nSPLCLICustodian)
        {
            string strError = null;
            string strQuery = string.Empty;
            DbCommand dbComm = null;
            DataSet dataSet = new DataSet();

            try
            {
                // The option-history entry is written before the procedure runs, so it is recorded
                // even when the update later fails. If OptionHistory itself throws, the update is
                // never attempted and that message is returned.
                int aDataAccessLayerID = 1658;
                string LogText = "Software Behaviour Insert/Update";
                dalLDClassLibrary OLDClass = new dalLDClassLibrary(CurrUserObj);
                OLDClass.OptionHistory("Add/Modify", LogText, aDataAccessLayerID, "", "", "", 0, true);

                dbComm = database.GetStoredProcCommand("PRO_SQL_CUST_CONFIG_PARAM_UPD");

                database.AddInParameter(dbComm, "cfv_comp_num", DbType.String, CurrUserObj.FirmNumber);
                // Takes the first four characters of FinancialYear. A shorter value throws
                // ArgumentOutOfRangeException, which the catch below turns into the returned
                // message. The substring is sent as DbType.Int32, so it has to convert to an
                // integer when the command runs.
                database.AddInParameter(dbComm, "cfv_conf_year", DbType.Int32, CurrUserObj.FinancialYear.Substring(0, 4));

                // Each C# argument is bound under the procedure parameter name shown, which often
                // differs from the argument name. For example, ThirdPartyCheque goes to
                // cfv_chq_deposit_own and DratLeastAvg to cfv_checker_all_deposit.
                database.AddInParameter(dbComm, "cfv_pan_compulsory", DbType.Int32, PanCompulsory);
                database.AddInParameter(dbComm, "cfv_chq_deposit_own", DbType.Int32, ThirdPartyCheque);
                database.AddInParameter(dbComm, "cfv_chk_duplicate", DbType.Int32, CheckDuplicateReceiptCheque);
                database.AddInParameter(dbComm, "cfv_crncy_round_digit", DbType.Int32, CurrencyMinimum);
                database.AddInParameter(dbComm, "cfv_fo_round_digit", DbType.Int32, DerivativesMinimum);
                database.AddInParameter(dbComm, "cfv_markt_rate_inc_dec", DbType.Double, IncDecMarketRate);
                database.AddInParameter(dbComm, "cfv_brok_rate_inc_dec", DbType.Double, IncDecBrokerage);
                database.AddInParameter(dbComm, "cfv_netrate_rate_inc_dec", DbType.Double, IncDecNetrate);
                database.AddInParameter(dbComm, "cfv_chk_password", DbType.Int32, HtmlPassword);
                database.AddInParameter(dbComm, "cfv_turnover_round_dig", DbType.Int32, TurnBrokMinimum);
                database.AddInParameter(dbComm, "cfv_pan_password", DbType.Int32, UsePanAsPassword);
                database.AddInParameter(dbComm, "cfv_chk_institution_rate", DbType.Int32, InstitutionRateUpdate);
                database.AddInParameter(dbComm, "cfv_block_instruments_rate", DbType.Int32, DisAllowCashInstrate);
                database.AddInParameter(dbComm, "cfv_block_fo_instruments_rate", DbType.Int32, DisAllowFoInstrate);
                database.AddInParameter(dbComm, "cfv_flash_zero", DbType.Int32, FlashZeroBrokerage);
                database.AddInParameter(dbComm, "cfv_bse_bm_cm_code", DbType.Int32, BseAutoCustodian);
                database.AddInParameter(dbComm, "cfv_allow_run_beyond_tt", DbType.Int32, RunTurnForInstitution);
                database.AddInParameter(dbComm, "cfv_client_ext_interface", DbType.Int32, ClientExternalInterface);
                database.AddInParameter(dbComm, "cfv_restrict_account", DbType.Int32, RestrictAcctAccess);
                database.AddInParameter(dbComm, "cfv_chk_maker_rec_athoriz", DbType.Int32, ChkMakerReceiptAtho);
                database.AddInParameter(dbComm, "cfv_chk_maker_pay_athoriz", DbType.Int32, ChkMakerPaymentAtho);
                database.AddInParameter(dbComm, "cfv_state_code_required", DbType.Int32, StateStampCharges);
                database.AddInParameter(dbComm, "cfv_grace_on_running", DbType.Int32, GraceOnRunning);
                database.AddInParameter(dbComm, "cfv_max_brok_allow", DbType.Double, MaxBrokAllowed);
                database.AddInParameter(dbComm, "cfv_checker_allow_delete", DbType.Int32, CheckerAllowDelete);
                database.AddInParameter(dbComm, "cfv_checker_all_deposit", DbType.Int32, DratLeastAvg);
                database.AddInParameter(dbComm, "cfv_pro_mark_up", DbType.Double, ProMarkUp);
                database.AddInParameter(dbComm, "cfv_incl_bfb_trd_foa", DbType.Int32, IncludeBF);
                database.AddInParameter(dbComm, "cfv_pan_confirmation", DbType.Int32, PanConfirmation);
                database.AddInParameter(dbComm, "cfv_incl_clublude_brk", DbType.Int32, InclGlobBrok);
                database.AddInParameter(dbComm, "cfv_fo_allow_negative", DbType.Int32, FoAllowNegative);
                database.AddInParameter(dbComm, "cfv_client_code_generate", DbType.Int32, GenerateClientCode);
                database.AddInParameter(dbComm, "cfv_fin_dr_hdr_color_ind", DbType.String, FinanceDrColorIndicator);
                database.AddInParameter(dbComm, "cfv_fin_cr_hdr_color_ind", DbType.String, FinanceCrColorIndicator);
                database.AddInParameter(dbComm, "cfv_print_heading_pan_cat", DbType.Int32, PanCategoryWise);
                database.AddInParameter(dbComm, "cfv_print_rv", DbType.Int32, PrintReceiptVoucher);
                database.AddInParameter(dbComm, "cfv_print_pv", DbType.Int32, PrintPaymentVoucher);
                database.AddInParameter(dbComm, "cfv_print_jv", DbType.Int32, PrintJournalVoucher);
                database.AddInParameter(dbComm, "cfv_chk_maker_jv_athoriz", DbType.Int32, ChkMakerJournalAtho);
                database.AddInParameter(dbComm, "cfv_excg_logo_optional", DbType.Int32, ExchangeLogoOptional);
                database.AddInParameter(dbComm, "cfv_client_family_generate", DbType.Int32, GenerateFamilyCode);
                // The host, user, password and port values, and the secondary set bound further
                // down, are passed through as given with no checks here.
                database.AddInParameter(dbComm, "cfv_hostname", DbType.String, HostName);
                database.AddInParameter(dbComm, "cfv_loginuser", DbType.String, LoginUser);
                database.AddInParameter(dbComm, "cfv_loginpassword", DbType.String, LoginPassword);
                database.AddInParameter(dbComm, "cfv_portnumber", DbType.Int32, PortNumber);
                database.AddInParameter(dbComm, "cfv_split_span_mvm", DbType.Int32, SplitSpanMVM);
                database.AddInParameter(dbComm, "cfv_ignore_posting_charges", DbType.Int32, IgnorePostingOfCharges);
                database.AddInParameter(dbComm, "cfv_ignore_firm_name", DbType.Int32, IgnoreFirmName);
                database.AddInParameter(dbComm, "cfv_kyc_number", DbType.Int32, KycNumberOfDays);
                database.AddInParameter(dbComm, "cfv_ccm_chk_maker", DbType.Int32, CCMCheckerMaker);
                database.AddInParameter(dbComm, "cfv_days_before_validity", DbType.Int32, DaysBeforeValidity);
                database.AddInParameter(dbComm, "cfv_run_sep_for_mut", DbType.Int32, RunSepForMut);
                database.AddInParameter(dbComm, "cfv_smtp_server", DbType.String, SMTPServer);
                database.AddInParameter(dbComm, "cfv_smtp_login_name", DbType.String, SMTPLoginName);
                database.AddInParameter(dbComm, "cfv_smtp_login_pass", DbType.String, SMTPLoginPassword);
                database.AddInParameter(dbComm, "cfv_smtp_port", DbType.Int32, SMTPPortNumber);
                database.AddInParameter(dbComm, "cfv_unrealized_credit", DbType.Double, UnrealizedCredit);
                database.AddInParameter(dbComm, "cfv_cont_auto_seq", DbType.Int32, ContractAutoSequenceNumber);
                database.AddInParameter(dbComm, "cfv_ftp_transfer_req", DbType.Int32, UseInLDFTPTransfer);
                database.AddInParameter(dbComm, "cfv_global_ben_to_pool", DbType.Double, GlobalBenToPoolChg);
                database.AddInParameter(dbComm, "cfv_off_market", DbType.Double, OFFMarketChg);
                database.AddInParameter(dbComm, "cfv_int_settle_chg", DbType.Double, IntSettleChg);
                database.AddInParameter(dbComm, "cfv_pan_verif_addr", DbType.String, PANVerifAddr);
                database.AddInParameter(dbComm, "cfv_global_product_chg", DbType.Int32, Globalproductcharge);
                database.AddInParameter(dbComm, "cfv_jv_segment_proc", DbType.Int32, Jvsegment);
                database.AddInParameter(dbComm, "cfv_allow_cash_fo_mis", DbType.Int32, nAllowOtherIncomeinmis);
                database.AddInParameter(dbComm, "cfv_hostname_sec", DbType.String, HostName1);
                database.AddInParameter(dbComm, "cfv_loginuser_sec", DbType.String, LoginUser1);
                database.AddInParameter(dbComm, "cfv_loginpassword_sec", DbType.String, LoginPassword1);
                database.AddInParameter(dbComm, "cfv_portnumber_sec", DbType.Int32, PortNumber1);
                database.AddInParameter(dbComm, "cfv_nse_tplus2_cli_ageing", DbType.Int32, nTplus2ageing);
                database.AddInParameter(dbComm, "cfv_Tds_percentage", DbType.Double, nTdspercentage);
                // The cut-off date is bound as DbType.DateTime. This name and the next are upper
                // case, unlike the lower-case cfv_ names before them.
                database.AddInParameter(dbComm, "CLIENT_VALID_CUTOFFDATE", DbType.DateTime, dClientValidCutoffdate);
                database.AddInParameter(dbComm, "CFV_NSE_CCL_POSTING", DbType.Int32, nCclposting);
                database.AddInParameter(dbComm, "cfv_Nse_Spl_Cli_Cust", DbType.Int32, nSPLCLICustodian);

                // The affected-row count is not inspected; success is judged only by the absence
                // of an exception.
                int nRowEffect = database.ExecuteNonQuery(dbComm);
            }
            catch (Exception ex)
            {
                // Only the message is kept; the exception type and stack trace do not reach the
                // caller.
                strError = ex.Message;
            }
            finally
            {
                // Runs on success and on failure alike, after any message has been captured.
                if (dbComm != null)
                {
                    dbComm.Dispose();
                }
            }
            return strError;
        }
    }
}
