/*
 * Serves the NSDL depository screens of the dashboard: client-wise transactions, ledger,
 * instructions and a combined client information view, each fetched through dalDashBoard and
 * turned into grid-row lists. The public clsZipFile methods return an empty compressed result when
 * no client code is given, run the NSDL licence check once and cache it on CurrUserObj, then call
 * a private loader that queries the DAL and converts the tables. Multi-grid results are packed as
 * ordered byte arrays through Compressor.AddCollection, so the receiver must unpack them in the
 * same order. The remaining methods fill combo boxes and lists from single DAL tables.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Model;
using DAL;
using System.Data;
using System.Reflection;
using System.Linq;

namespace BLL
{
    public partial class bllDashBoard : BllDisposable
    {
        /// <summary>
        /// Builds the compressed transaction and holding result for one client range, with most
        /// report options fixed to empty strings or false here instead of taken from the caller.
        /// </summary>
        public clsZipFile NSDLClientWiseTransaction(DateTime p_FromTransactionDate, DateTime p_ToTransactionDate, string p_FromClientCode, string p_ToClientCode, int p_SortOrder, string p_FinYear, bool p_HoldingLedgerbal, bool p_NoHolding, bool IsNSDL, int vFirmNumber, string vDp_ID, out string vError)
        {
            vError = string.Empty;
            bool IsBackUpdb = true;
            bool IsConsolidate = false;
            string FromTransactionDate = string.Empty;
            string ToTransactionDate = string.Empty;
            string FromClientCode = string.Empty;
            string ToClientCode = string.Empty;
            string SortOrder = string.Empty;
            string FinYear = string.Empty;
            string FromTransactionDateForNMSUsers = string.Empty;
            bool IsBrokerage = false;
            bool IsLedgerAmount = false;
            bool IsSalesERT = false;
            string PlantoDownload = CryptorEngine.Decrypt("8233a529507bb6995b18138eae7df68193c0feb0aabeb4079cc974278334604b", true);
            string Secret = CryptorEngine.Decrypt("4b4692ec1ad6184ba4487a3fc4a25a5b96b8bd23b4728a67949a2503a2e86af43d731f280b8c7a0087a6835555b9e577", true);   //key
            bool IsFSOptionUse = false;
            bool IsSheet = false;
            string letSharingLessTnx = "";
            bool exeFromDP = false;
            DateTime FromTransactionDateCurrentDay = DateTime.MinValue;
            DateTime FromTransactionDateCurrentbalanceSpolit = DateTime.MinValue;
            dalDashBoard dalObj = new dalDashBoard(CurrUserObj);
            List<ListContainer> CompressZipString = new List<ListContainer>();
            // A blank from-client code returns an empty compressed list before any licence check
            // or database work.
            if (string.IsNullOrWhiteSpace(p_FromClientCode)) return Compressor.Execute(CompressZipString, true, false);
            // The licence check runs only while the cached flag is false; once it is set true on
            // CurrUserObj, later calls for that user skip GetNsdlAuthention.
            if (!CurrUserObj.IsNsdlAuthoriseUser)
                CurrUserObj.IsNsdlAuthoriseUser = GetNsdlAuthention(p_FromClientCode, vDp_ID);

            // Arguments bind by position, so the empty FromClientCode and ToClientCode fill
            // p_ReportFor and p_ReportedFor, and Secret fills p_ReportType.
            CompressZipString = LoadClientWiseTransactions(p_FromTransactionDate, p_ToTransactionDate, IsConsolidate, FromTransactionDate, ToTransactionDate, FromTransactionDateForNMSUsers, SortOrder, FinYear, FromClientCode, ToClientCode, p_FromClientCode, p_ToClientCode, p_SortOrder, p_FinYear, Secret, IsLedgerAmount, IsBrokerage, IsSalesERT, PlantoDownload, IsBackUpdb, p_HoldingLedgerbal, p_NoHolding, exeFromDP, IsFSOptionUse, letSharingLessTnx, IsSheet, FromTransactionDateCurrentbalanceSpolit, FromTransactionDateCurrentDay, vFirmNumber, out vError);

            return Compressor.Execute(CompressZipString, true, false);
        }

        /// <summary>
        /// Returns two packed grids, holding first and transactions second. Holding uses a date
        /// range taken from the last upload date, while transactions use the caller's own range.
        /// </summary>
        List<ListContainer> LoadClientWiseTransactions(DateTime p_FromTransactionDate, DateTime p_ToTransactionDate, bool p_IsConsolidate, string p_FromTransactionDateText, string p_ToTransactionDateText, string p_FromTransactionDateForNMSUsers, string p_SortOrder, string p_FinYear, string p_ReportFor, string p_ReportedFor, string p_FromClientCode, string p_ToClientCode, int p_EnumSortOrder, string p_EnumFinancialYear, string p_ReportType, bool p_IsledgerAmount, bool p_IsBrokerage, bool p_IsSalesERT, string pPlantoDownload, bool p_Isbackup, bool p_HoldingLedgerbal, bool p_NoHolding, bool p_exeFromDP, bool p_IsFSOptionUse, string p_letSharingLessTnx, bool IsSheet, DateTime FromTransactionDateCurrentbalanceSpolit, DateTime FromTransactionDateCurrentDay, int vFirmNumber, out string vError)
        {
            vError = string.Empty;
            dalDashBoard dalObj = new dalDashBoard(CurrUserObj);
            List<ListContainer> CompressZipString = new List<ListContainer>();
            List<modGridDataSource> LstObjHolding = new List<modGridDataSource>();
            List<modGridDataSource> LstObjTransaction = new List<modGridDataSource>();
            // Records an option-history entry through dalLDClassLibrary before the queries run.
            new dalLDClassLibrary(CurrUserObj).OptionHistory("FrmInterface_ClickEvent btnReceivable ", 2775, string.Empty);

            DateTime FromTransactionDate, toTransacndate;
            // vError from this call is overwritten by the later DAL calls, so only the last error
            // reaches the caller.
            DataTable HoldingdtblERP = dalObj.GetHoldingDate(out vError);
            if (HoldingdtblERP != null && HoldingdtblERP.Rows.Count > 0)
            {
                // check whether null value returned or not.
                if (HoldingdtblERP.Columns.Contains("LastUploadDate") && !DBNull.Value.Equals(HoldingdtblERP.Rows[0]["LastUploadDate"]))
                {
                    // When the table has a non-null LastUploadDate, the caller's
                    // p_FromTransactionDate is not used for the holding query.
                    FromTransactionDate = Convert.ToDateTime(HoldingdtblERP.Rows[0]["LastUploadDate"]);
                }
                else
                {
                    FromTransactionDate = p_FromTransactionDate;
                }
            }
            else
            {
                // If holding date is null then always take from date.
                FromTransactionDate = p_FromTransactionDate;
            }
            // always reduce one day.
            toTransacndate = FromTransactionDate.AddDays(-1);

            // The trailing false is passed as the last positional argument of
            // FetchNsdlClientWiseHolding.
            LstObjHolding = FetchNsdlClientWiseHolding(FromTransactionDate, toTransacndate, p_Isbackup, p_IsConsolidate, p_FromTransactionDateText, p_ToTransactionDateText, p_FromTransactionDateForNMSUsers, p_SortOrder, p_FinYear, p_ReportFor, p_ReportedFor, p_FromClientCode, p_ToClientCode, p_EnumSortOrder, p_EnumFinancialYear, p_ReportType, p_HoldingLedgerbal, p_NoHolding, vFirmNumber, pPlantoDownload, out vError, false);

            // Uses the caller's p_FromTransactionDate and p_ToTransactionDate unchanged, not the
            // upload-derived dates.
            DataSet ds = dalObj.NSDLClientWiseTransaction(p_FromTransactionDate, p_ToTransactionDate, p_IsConsolidate, p_FromTransactionDateText, p_ToTransactionDateText, p_FromTransactionDateForNMSUsers, p_SortOrder, p_FinYear, p_ReportFor, p_ReportedFor, p_FromClientCode, p_ToClientCode, p_EnumSortOrder, p_EnumFinancialYear, p_ReportType, p_IsledgerAmount, p_IsBrokerage, p_IsSalesERT, pPlantoDownload, p_exeFromDP, p_IsFSOptionUse, p_letSharingLessTnx, IsSheet, FromTransactionDateCurrentbalanceSpolit, FromTransactionDateCurrentDay, vFirmNumber, out vError);
            // If the data set is null or has no IncomeExpense table, the transaction list stays
            // empty but is still packed as the second entry.
            if (ds != null && ds.Tables.Contains("IncomeExpense"))
                LstObjTransaction = ToGridRowsOne(ds.Tables["IncomeExpense"]);

            // The order of the byte arrays sets the order of the grids: index 0 holding, index 1
            // transactions.
            CompressZipString = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(LstObjHolding), Compressor.ExeByte(LstObjTransaction) });
            return CompressZipString;
        }

        /// <summary>
        /// Returns a single compressed ledger list. The decrypted ReportType is the only report
        /// option not left empty or false.
        /// </summary>
        public clsZipFile NSDLClientWiseLedger(DateTime p_FromTransactionDate, DateTime p_ToTransactionDate, string p_FromClientCode, string p_ToClientCode, long p_SortOrder, string p_FinancialYear, bool IsNSDL, int vFirmNumber, string vDp_ID, out string vError)
        {
            vError = string.Empty;
            bool IsConsolidate = false;
            string FromTransactionDate = string.Empty;
            string ToTransactionDate = string.Empty;
            string FromTransactionDateForNMSUsers = string.Empty;
            string FromClientCode = string.Empty;
            string ToClientCode = string.Empty;
            string SortOrder = string.Empty;
            string FinYear = string.Empty;
            string ReportType = CryptorEngine.Decrypt("4b4692ec1ad6184ba4487a3fc4a25a5b96b8bd23b4728a67949a2503a2e86af43d731f280b8c7a0087a6835555b9e577", true);//key
            List<modGridDataSource> LstObjCBAccountTransaction = new List<modGridDataSource>();
            // With no client code the result is an empty compressed list and no licence check
            // runs.
            if (string.IsNullOrWhiteSpace(p_FromClientCode)) return Compressor.Execute(LstObjCBAccountTransaction, true, false);
            if (!CurrUserObj.IsNsdlAuthoriseUser)
                CurrUserObj.IsNsdlAuthoriseUser = GetNsdlAuthention(p_FromClientCode, vDp_ID);
            // The empty FromClientCode and ToClientCode bind to p_ReportFor and p_ReportedFor by
            // position.
            LstObjCBAccountTransaction = LoadClientWiseLedger(p_FromTransactionDate, p_ToTransactionDate, IsConsolidate, FromTransactionDate, ToTransactionDate, FromTransactionDateForNMSUsers, SortOrder, FinYear, FromClientCode, ToClientCode, p_FromClientCode, p_ToClientCode, p_SortOrder, p_FinancialYear, ReportType, vFirmNumber, out vError);

            return Compressor.Execute(LstObjCBAccountTransaction, true, false);
        }

        /// <summary>
        /// Queries the ledger data set and converts its Summary table. Any other table in the set
        /// is ignored.
        /// </summary>
        List<modGridDataSource> LoadClientWiseLedger(DateTime p_FromTransactionDate, DateTime p_ToTransactionDate, bool p_IsConsolidate, string p_FromTransactionDateText, string p_ToTransactionDateText, string p_FromTransactionDateForNMSUsers, string p_SortOrder, string p_FinYear, string p_ReportFor, string p_ReportedFor, string p_FromClientCode, string p_ToClientCode, long p_EnumSortOrder, string p_EnumFinancialYear, string p_ReportType, int vFirmNumber, out string vError)
        {
            vError = string.Empty;
            List<modGridDataSource> LstObjCBAccountTransaction = new List<modGridDataSource>();
            new dalLDClassLibrary(CurrUserObj).OptionHistory("FrmInterface_ClickEvent btnReceivable ", 2775, string.Empty);
            DataSet ds = new dalDashBoard(CurrUserObj).NSDLClientWiseLedger(p_FromTransactionDate, p_ToTransactionDate, p_IsConsolidate, p_FromTransactionDateText, p_ToTransactionDateText, p_FromTransactionDateForNMSUsers, p_SortOrder, p_FinYear, p_ReportFor, p_ReportedFor, p_FromClientCode, p_ToClientCode, p_EnumSortOrder, p_EnumFinancialYear, p_ReportType, vFirmNumber, out vError);
            // A missing Summary table or a null data set gives an empty list rather than an error.
            if (ds != null && ds.Tables.Contains("Summary"))
                LstObjCBAccountTransaction = ToGridRowsTwo(ds.Tables["Summary"]);
            return LstObjCBAccountTransaction;
        }

        /// <summary>
        /// Returns the instruction list for one client. Status is fixed to 0, and branch and region
        /// codes are left empty.
        /// </summary>
        public clsZipFile NSDLClientInstructions(string p_ClientCode, DateTime p_FromInstructionDate, DateTime p_ToInstructionDate, int p_FormSlipNo, int p_ToSlipNo, string p_SettlementNo, int p_InstructionsType, string p_FinancialYear, bool IsNSDL, int vFirmNumber, string vDp_ID, out string vError)
        {
            vError = string.Empty;
            string Secret = CryptorEngine.Decrypt("4b4692ec1ad6184ba4487a3fc4a25a5b96b8bd23b4728a67949a2503a2e86af43d731f280b8c7a0087a6835555b9e577", true);   // key
            string FiredFrom = string.Empty;
            int InstructionsStatus = 0;
            string BranchCode = string.Empty;
            string RegionCode = string.Empty;
            List<modGridDataSource> LstObjCBAccountTransaction = new List<modGridDataSource>();
            // A blank client code returns an empty compressed list before authentication.
            if (string.IsNullOrWhiteSpace(p_ClientCode)) return Compressor.Execute(LstObjCBAccountTransaction, true, false);
            if (!CurrUserObj.IsNsdlAuthoriseUser)
                CurrUserObj.IsNsdlAuthoriseUser = GetNsdlAuthention(p_ClientCode, vDp_ID);
            // By position, Secret fills p_FiredFrom and the empty FiredFrom fills p_CalledFrom.
            LstObjCBAccountTransaction = NSDLClientInstructionsLists(p_ClientCode, p_FromInstructionDate, p_ToInstructionDate, p_FormSlipNo, p_ToSlipNo, p_SettlementNo, p_InstructionsType, p_FinancialYear, Secret, FiredFrom, InstructionsStatus, BranchCode, RegionCode, vFirmNumber, vDp_ID, out vError);
            return Compressor.Execute(LstObjCBAccountTransaction, true, false);
        }

        /// <summary>
        /// Public so it can be called without the compression wrapper. For that reason it repeats
        /// the cached licence check instead of relying on NSDLClientInstructions having done it.
        /// </summary>
        public List<modGridDataSource> NSDLClientInstructionsLists(string p_ClientCode, DateTime p_FromInstructionDate, DateTime p_ToInstructionDate, int p_FormSlipNo, int p_ToSlipNo, string p_SettlementNo, int p_InstructionsType, string p_FinancialYear, string p_FiredFrom, string p_CalledFrom, int p_InstructionsStatus, string p_BranchCode, string p_RegionCode, int vFirmNumber, string vDp_ID, out string vError)
        {

            vError = string.Empty;
            List<modGridDataSource> LstObjCBAccountTransaction = new List<modGridDataSource>();
            new dalLDClassLibrary(CurrUserObj).OptionHistory("FrmInterface_ClickEvent btnReceivable ", 2775, string.Empty);
            // When reached through NSDLClientInstructions, the flag may already be true and this
            // check is skipped.
            if (!CurrUserObj.IsNsdlAuthoriseUser)
                CurrUserObj.IsNsdlAuthoriseUser = GetNsdlAuthention(p_ClientCode, vDp_ID);
            DataTable dt = new dalDashBoard(CurrUserObj).NSDLClientInstructions(p_ClientCode, p_FromInstructionDate, p_ToInstructionDate, p_FormSlipNo, p_ToSlipNo, p_SettlementNo, p_InstructionsType, p_FinancialYear, p_FiredFrom, p_CalledFrom, p_InstructionsStatus, p_BranchCode, p_RegionCode, vFirmNumber, out vError);
            // A null table or one with no rows yields an empty list.
            if (dt != null && dt.Rows.Count > 0)  LstObjCBAccountTransaction = ToGridRowsThree(dt);
            return LstObjCBAccountTransaction;
        }

        /// <summary>
        /// Returns up to six packed grids for one client. The p_Is flags are passed to the DAL to
        /// choose which sections it fills.
        /// </summary>
        public clsZipFile NSDLClientInformation(string p_ClientCode, bool p_IsHolding, bool p_IsTransaction, bool p_IsLedgerBalance, bool p_IsInstruction, bool p_IsFees, bool p_IsSignature, bool p_IsDemat, bool p_IsRemat, string p_FinancialYear, bool IsNSDL, int vFirmNumber, string vDp_ID, bool vCDSLAllHolding, DateTime vCDSLFromDate, DateTime vCDSLToDate, out byte[] vSignature, out string vError)
        {
            vError = string.Empty;
            // vSignature is set to null here and not assigned again in this method.
            vSignature = null;
            string Secret = CryptorEngine.Decrypt("4b4692ec1ad6184ba4487a3fc4a25a5b96b8bd23b4728a67949a2503a2e86af43d731f280b8c7a0087a6835555b9e577", true);//key
            bool Isdp = false;
            List<ListContainer> LstObjCBAccountTransaction = new List<ListContainer>();
            if (string.IsNullOrWhiteSpace(p_ClientCode)) return Compressor.Execute(LstObjCBAccountTransaction, true, false);
            if (!CurrUserObj.IsNsdlAuthoriseUser)
                CurrUserObj.IsNsdlAuthoriseUser = GetNsdlAuthention(p_ClientCode, vDp_ID);

            // Secret binds to p_SecretKey and Isdp, which is always false here, binds to p_Isdp.
            LstObjCBAccountTransaction = LoadClientInformation(p_ClientCode, p_IsHolding, p_IsTransaction, p_IsLedgerBalance, p_IsInstruction, p_IsFees, p_IsSignature, p_IsDemat, p_IsRemat, p_FinancialYear, Secret, Isdp, vFirmNumber, out vError);
            return Compressor.Execute(LstObjCBAccountTransaction, true, false);
        }

        /// <summary>
        /// Converts each named table of the client information data set with its own converter and
        /// packs all six results in a fixed order.
        /// </summary>
        List<ListContainer> LoadClientInformation(string p_ClientCode, bool p_IsHolding, bool p_IsTransaction, bool p_IsLedgerBalance, bool p_IsInstruction, bool p_IsFees, bool p_IsSignature, bool p_IsDemat, bool p_IsRemat, string p_FinancialYear, string p_SecretKey, bool p_Isdp, int vFirmNumber, out string vError)
        {
            vError = string.Empty;

            List<ListContainer> pcZipStr = new List<ListContainer>();
            List<modGridDataSource> LstObjHoldingAll = new List<modGridDataSource>();
            List<modGridDataSource> LstObjTransactionAll = new List<modGridDataSource>();
            List<modGridDataSource> LstObjLedgerAll = new List<modGridDataSource>();
            List<modGridDataSource> LstObjFeeAll = new List<modGridDataSource>();
            List<modGridDataSource> LstObjInstractionsAll = new List<modGridDataSource>();
            List<modGridDataSource> LstObjSignatureAll = new List<modGridDataSource>();
            DataSet dsClienInformation = new dalDashBoard(CurrUserObj).NSDLClientInformation(p_ClientCode, p_IsHolding, p_IsTransaction, p_IsLedgerBalance, p_IsInstruction, p_IsFees, p_IsSignature, p_IsDemat, p_IsRemat, p_FinancialYear, p_SecretKey, vFirmNumber, out vError);
            // If the data set is null or empty, all six lists stay empty but are still packed, so
            // the receiver always gets six entries.
            if (dsClienInformation != null && dsClienInformation.Tables.Count > 0)
            {
                //Convert Data Table to List Container
                LstObjHoldingAll = ToSortedGridList(dsClienInformation.Tables["AllData"]);
                // DataSet.Tables[name] returns null for a missing name, so a section the DAL did
                // not fill reaches its converter as null.
                LstObjTransactionAll = ToGridRowsOne(dsClienInformation.Tables["IncomeExpense"]);
                LstObjLedgerAll = ToGridRowsTwo(dsClienInformation.Tables["Summary"]);
                LstObjFeeAll = ToGridRowsFour(dsClienInformation.Tables["Fee"]);
                LstObjInstractionsAll = ToGridRowsFive(dsClienInformation.Tables["Instruction"]);
                LstObjSignatureAll = ToGridRowsSix(dsClienInformation.Tables["Signature"]);
            }
            // Order is holding, transactions, ledger, fees, instructions, signature; the consumer
            // must read them by these indexes.
            pcZipStr = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(LstObjHoldingAll), Compressor.ExeByte(LstObjTransactionAll), Compressor.ExeByte(LstObjLedgerAll), Compressor.ExeByte(LstObjFeeAll), Compressor.ExeByte(LstObjInstractionsAll), Compressor.ExeByte(LstObjSignatureAll) });
            return pcZipStr;
        }
        /// <summary>
        /// Decides whether the DP may use NSDL data. A licence file for today counts as approval;
        /// otherwise the licence is checked with credentials from configuration. Errors are written
        /// to Error_Log.txt and never reach the caller.
        /// </summary>
        public bool GetNsdlAuthention(string vClientBoid, string vDpID)
        {
            bool isValidate = false; string errorMsg = string.Empty;
            modUser objLogin = new modUser();
            try
            {
                // Blank client BOID or DP id returns false at once, with no file check and no
                // logging.
                if (string.IsNullOrWhiteSpace(vClientBoid) || string.IsNullOrWhiteSpace(vDpID)) return false;
                // The name changes each day, so a licence file is accepted only on the date in its
                // name. A DP id of " AB12 " on a given day gives NSDL_yyyyMMdd_AB12_ND with that
                // day's digits.
                var vLicenceFileName = "NSDL_" + DateTime.Today.ToString("yyyyMMdd") + "_" + vDpID.Trim() + "_ND";
                // Invalid file-name characters in the DP id skip the file shortcut and fall
                // through to the remote check instead of failing File.Exists.
                if (vLicenceFileName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 && File.Exists(AppDomain.CurrentDomain.BaseDirectory + "\\" + vLicenceFileName)) return true;
                // If DataString is blank, CheckNsdlLicense is never called and the method returns
                // false with nothing logged.
                var DataString = bllBase.WebConfigVal(CurrUserObj, "DataString");
                if (!string.IsNullOrWhiteSpace(DataString))
                {
                    // UserName is read from configuration twice, once to test it and once to
                    // assign it. A blank value leaves objLogin.UserName unset.
                    if (!string.IsNullOrWhiteSpace(Convert.ToString(bllBase.WebConfigVal(CurrUserObj, "UserName")))) objLogin.UserName = Convert.ToString(bllBase.WebConfigVal(CurrUserObj, "UserName"));
                    if (!string.IsNullOrWhiteSpace(Convert.ToString(bllBase.WebConfigVal(CurrUserObj, "Password")))) objLogin.Password = Convert.ToString(bllBase.WebConfigVal(CurrUserObj, "Password"));
                    // The client BOID is sent in the BranchID field of the login object.
                    objLogin.DataString = DataString; objLogin.BranchID = vClientBoid;
                    // Throwing here lands in the catch, so missing credentials are only logged and
                    // the method returns false.
                    if (string.IsNullOrWhiteSpace(objLogin.UserName) || string.IsNullOrWhiteSpace(objLogin.Password)) throw new Exception("NSDL License Username or Password Is empty");
                    isValidate = dalDashBoard.CheckNsdlLicense(objLogin, out errorMsg);
                }
                // Only messages longer than two characters that do not start with "NE" are treated
                // as failures. The throw only sends the message to the log, and isValidate keeps
                // whatever CheckNsdlLicense returned.
                if (!string.IsNullOrWhiteSpace(errorMsg) && errorMsg.Length > 2 && errorMsg.Substring(0, 2) != "NE") throw new Exception("Failed to validate through NSDL \n" + errorMsg);
            }
            catch (Exception ex)
            {
                // Two entries are appended per failure: the exception message with its stack
                // trace, then the login user name and data string used.
                File.AppendAllText(bllBase.getDownloadPath() + "\\Error_Log.txt", Environment.NewLine + "\n" + "Error Method Name :" + MethodBase.GetCurrentMethod().Name + "-" + ex.Message + "-" + ex.StackTrace);
                File.AppendAllText(bllBase.getDownloadPath() + "\\Error_Log.txt", Environment.NewLine + "\n" + "Error Method Name :" + MethodBase.GetCurrentMethod().Name + "-" + "NSDLUserName :" + objLogin.UserName + "-" + "NSDLDatastring :" + objLogin.DataString);
            }
            // Any exception after CheckNsdlLicense returned still yields that result. An exception
            // before it yields false.
            return isValidate;
        }
        /// <summary>
        /// Gives an empty list, never null, when the DAL returns no table or no rows.
        /// </summary>
        public List<modFillComboBox> GetFinancialDates(string Clientcode, out string vError)
        {
            DataTable dt = null;
            List<modFillComboBox> lstFill = new List<modFillComboBox>();
            dt = new dalDashBoard(CurrUserObj).GetFinancialDates(Clientcode, out vError);
            // Rows are mapped by ToFinancialDateItems, which reads the Text, Value, Items and
            // ShortName columns.
            if (dt != null && dt.Rows.Count > 0) lstFill = ToFinancialDateItems(dt);
            return lstFill;
        }
        public List<modReportBase> GetDPDetails(string Clientcode, out string vError)
        {
            DataTable dt = null;
            List<modReportBase> lstFill = new List<modReportBase>();
            dt = new dalDashBoard(CurrUserObj).GetDPDetails(Clientcode, out vError);
            // Rows are converted by ToReportBaseList with its second argument set to true.
            if (dt != null && dt.Rows.Count > 0) lstFill = ToReportBaseList(dt, true);
            return lstFill;
        }
        /// <summary>
        /// Calls the same DAL method that LoadClientWiseTransactions uses to find LastUploadDate,
        /// but returns the rows as a list.
        /// </summary>
        public List<modGridDataSource> GetHoldingDate(out string vError)
        {
            DataTable dt = null;
            List<modGridDataSource> lstFill = new List<modGridDataSource>();
            dt = new dalDashBoard(CurrUserObj).GetHoldingDate(out vError);
            if (dt != null && dt.Rows.Count > 0) lstFill = ToHoldingDateList(dt);
            return lstFill;
        }
        /// <summary>
        /// Maps each row to a combo item by column name. A missing column throws, and a DBNull
        /// value becomes an empty string through ToString.
        /// </summary>
        private List<modFillComboBox> ToFinancialDateItems(DataTable table)
        {
            List<modFillComboBox> collection = new List<modFillComboBox>();
            // The condition is true only when the table is non-null and has at least one row;
            // otherwise the empty list is returned.
            if (!(table == null || (table != null && table.Rows.Count == 0)))
                collection = (from DataRow row in table.Rows select new modFillComboBox { Text = row["Text"].ToString(), Value = row["Value"].ToString(), Items = row["Items"].ToString(), ShortName = row["ShortName"].ToString() }).ToList(); // This must be within parentheses.
            return collection;
        }
    }
}
