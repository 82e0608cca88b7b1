/*
 * Answers the dashboard's reads by running stored procedures against one database, chosen from the
 * current user when the object is built. Every public method only forwards a procedure name and
 * its arguments, as alternating parameter-name and value pairs, to the private Table and Set
 * helpers, which hand them to dalProcedure. Set either binds a count of cursors named RESULT1,
 * RESULT2 and so on, leaving table names as they come back, or binds the given cursor names and
 * renames the returned tables to match. The overloads taking out vError catch any exception,
 * report its message and return an empty result; the others let exceptions reach the caller.
 */
using System;
using System.Data;
using Model;

namespace DAL
{
    /// <summary>
    /// The client dashboard: the back-office client list, images and notes, the NBFC control
    /// sheet, the depository views of a client (NSDL and CDSL: DP details, financial years,
    /// holding and closing dates, holding, transactions, ledger, instructions, fees, slip books)
    /// and the client's miscellaneous income, ledger breakup, SMS / e-mail registers and IVR log.
    /// Each read runs one stored procedure of the firm; the reads that report through vError put
    /// a failure's message there and answer an empty result.
    /// </summary>
    public class dalDashBoard
    {
        /// <summary>
        /// Resolved once in the constructor and shared by every read of this instance, so all calls
        /// go to the same database.
        /// </summary>
        private Microsoft.Practices.EnterpriseLibrary.Data.Database moDatabase;
        /// <summary>
        /// Kept only to resolve the database; no read passes the user to a procedure.
        /// </summary>
        private modUser CurrUserObj;

        /// <summary>
        /// The database follows the user given here, so reading for another user's database needs a
        /// new instance.
        /// </summary>
        public dalDashBoard(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            // The field is assigned on the line above, so this call gets the caller's user; with
            // the two lines swapped it would be passed null.
            moDatabase = DBHelper.GetDatabase(CurrUserObj);
        }

        /// <summary>
        /// The NSDL licence is validated by the depository's licence service, which this
        /// installation cannot reach: the check always refuses, with a message that says so.
        /// </summary>
        public static bool CheckNsdlLicense(modUser vLogin, out string vError)
        {
            vError = "NSDL licence service is not reachable; the licence could not be validated.";
            return false;
        }

        #region Back office
        /// <summary>
        /// This overload of Table has no vError, so a database failure surfaces as an exception
        /// rather than an empty table.
        /// </summary>
        public DataTable GetClientListTable(int nAngleSelection, string cOrderCriteria, string cMainString, string cSubString)
        {
            return Table("USP_DASH_CLIENTLIST", "INANGLESELECTION", nAngleSelection, "ICORDERCRITERIA", cOrderCriteria, "ICMAINSTRING", cMainString, "ICSUBSTRING", cSubString);
        }

        /// <summary>
        /// Binds one cursor, RESULT1; the returned table keeps whatever name dalProcedure gives it,
        /// since the counted overload of Set renames nothing.
        /// </summary>
        public DataSet GetClientImages(string vClientCode, int vFirmNo, string vDpBoid, string vSoftwareType)
        {
            return Set("USP_DASH_CLIENTIMAGES", 1, "ICCLIENTCODE", vClientCode, "INFIRMNO", vFirmNo, "ICDPBOID", vDpBoid, "ICSOFTWARETYPE", vSoftwareType);
        }

        public DataSet GetClientNotes(string vClientCode, string vSoftwareType)
        {
            return Set("USP_DASH_CLIENTNOTES", 1, "ICCLIENTCODE", vClientCode, "ICSOFTWARETYPE", vSoftwareType);
        }

        /// <summary>The NBFC control sheet of a client: nDelivery picks the delivery report or the smart position.</summary>
        public DataTable Nbfcctrl(int tnClearbalance, int tnClearstocks, string tcFirmFilter, DateTime tdPoadate, int nDelivery, DateTime tdFinancedate, DateTime tdMarketdate, int tnTransfermodeclearance, string tcClientcode)
        {
            // The nine values go in the procedure's order; two DateTime and several int arguments
            // sit side by side, so a swap between same-typed arguments compiles and goes
            // unnoticed.
            return Table("USP_DASH_NBFCCTRL", "INCLEARBALANCE", tnClearbalance, "INCLEARSTOCKS", tnClearstocks, "ICFIRMFILTER", tcFirmFilter, "IDPOADATE", tdPoadate,
                "INDELIVERY", nDelivery, "IDFINANCEDATE", tdFinancedate, "IDMARKETDATE", tdMarketdate, "INTRANSFERMODECLEARANCE", tnTransfermodeclearance, "ICCLIENTCODE", tcClientcode);
        }

        public DataSet GetClientInformation(string vClientCode, string Optype)
        {
            // Binds twelve cursors, RESULT1 through RESULT12, in that order.
            return Set("USP_DASH_CLIENTINFORMATION", 12, "ICCLIENTCODE", vClientCode, "ICOPTYPE", Optype);
        }

        public DataSet IVRLogDetails(DateTime tdStartDate, DateTime tdEndDate, string LDClientCode, string CDSLCode, string NSDLCode)
        {
            // Binds two cursors, RESULT1 and RESULT2.
            return Set("USP_DASH_IVRLOG", 2, "IDSTARTDATE", tdStartDate, "IDENDDATE", tdEndDate, "ICLDCLIENTCODE", LDClientCode, "ICCDSLCODE", CDSLCode, "ICNSDLCODE", NSDLCode);
        }
        #endregion

        #region Miscellaneous
        public DataTable getMiscDetails(string tcClientCode)
        {
            return Table("USP_DASH_MISCDETAILS", "ICCLIENTCODE", tcClientCode);
        }

        public DataTable getMiscIncome(string tcClientCode, DateTime tdStartDate, DateTime tdEndDate, string tcFirmFilter)
        {
            return Table("USP_DASH_MISCINCOME", "ICCLIENTCODE", tcClientCode, "IDSTARTDATE", tdStartDate, "IDENDDATE", tdEndDate, "ICFIRMFILTER", tcFirmFilter);
        }

        public DataSet getLedgerBraekup(string tcClientCode, DateTime tdStartDate, DateTime tdEndDate, string tcFirmFilter)
        {
            // Binds three cursors, RESULT1 to RESULT3; their tables are not renamed.
            return Set("USP_DASH_LEDGERBREAKUP", 3, "ICCLIENTCODE", tcClientCode, "IDSTARTDATE", tdStartDate, "IDENDDATE", tdEndDate, "ICFIRMFILTER", tcFirmFilter);
        }

        public DataTable getMiscTranProfitloss(MISCDetails vMiscDetails)
        {
            // Only the two dates and the firm filter are read from vMiscDetails; a null argument
            // throws NullReferenceException before the database is reached.
            return Table("USP_DASH_MISCTRANPROFITLOSS", "IDSTARTDATE", vMiscDetails.DFinStdate, "IDENDDATE", vMiscDetails.DFinEnddate, "ICFIRMFILTER", vMiscDetails.tcFirmFilter);
        }

        public DataTable getSmsRegister(DateTime tdStartDate, DateTime tdEndDate, string tcClientCode)
        {
            return Table("USP_DASH_SMSREGISTER", "IDSTARTDATE", tdStartDate, "IDENDDATE", tdEndDate, "ICCLIENTCODE", tcClientCode);
        }

        public DataTable getEmailRegister(int tnAngleselection, DateTime tdStartDate, DateTime tdEndDate, string tcClientCode, string tcFirmFilter)
        {
            return Table("USP_DASH_EMAILREGISTER", "INANGLESELECTION", tnAngleselection, "IDSTARTDATE", tdStartDate, "IDENDDATE", tdEndDate, "ICCLIENTCODE", tcClientCode, "ICFIRMFILTER", tcFirmFilter);
        }
        #endregion

        #region NSDL
        public DataTable getNSDLClientDetails(string Clientcode, out string vError)
        {
            // On failure vError holds the exception's message and the result is a new DataTable
            // with no columns or rows; on success vError is the empty string.
            return Table(out vError, "USP_DASH_NSDL_CLIENTDETAILS", "ICCLIENTCODE", Clientcode);
        }

        public DataTable GetFinancialDates(string Clientcode, out string vError)
        {
            return Table(out vError, "USP_DASH_NSDL_FINANCIALDATES", "ICCLIENTCODE", Clientcode);
        }

        public DataTable GetDPDetails(string Clientcode, out string vError)
        {
            return Table(out vError, "USP_DASH_NSDL_DPDETAILS", "ICCLIENTCODE", Clientcode);
        }

        /// <summary>The last holding upload (LastUploadDate) of the depository.</summary>
        public DataTable GetHoldingDate(out string vError)
        {
            // Takes no parameters, so the procedure name is passed with an empty parameter array.
            return Table(out vError, "USP_DASH_NSDL_HOLDINGDATE");
        }

        public DataTable getNSDLReportNotes(int vModule, int vFirmNumber, out string vError)
        {
            return Table(out vError, "USP_DASH_NSDL_REPORTNOTES", "INMODULE", vModule, "INFIRMNUMBER", vFirmNumber);
        }

        public DataSet NSDLClientWiseHolding(DateTime p_HoldingDate, DateTime p_ClosingDate, bool p_IsClosingDate, bool p_EntireClient, string p_BranchCode, string p_FromFamilyCode, string p_ToFamilyCode, string p_GroupCode, string p_UDSClientId, string p_FromClientName, string p_ToClientName, string p_FromClientCode, string p_ToClientCode, long p_SortOrder, string p_FinYear, string p_FiredFrom, bool p_Ledgerbal, bool p_NoHolding, int vFirmNumber, string p_ReportOption, out string vError)
        {
            // One cursor, named DASHBOARD_HOLDING, and the first returned table is renamed to it;
            // the bool flags go to the procedure as bool values, with no conversion here.
            return Set(out vError, "USP_DASH_NSDL_HOLDING", new[] { "DASHBOARD_HOLDING" }, "IDHOLDINGDATE", p_HoldingDate, "IDCLOSINGDATE", p_ClosingDate, "INISCLOSINGDATE", p_IsClosingDate,
                "INENTIRECLIENT", p_EntireClient, "ICBRANCHCODE", p_BranchCode, "ICFROMFAMILYCODE", p_FromFamilyCode, "ICTOFAMILYCODE", p_ToFamilyCode,
                "ICGROUPCODE", p_GroupCode, "ICUDSCLIENTID", p_UDSClientId, "ICFROMCLIENTNAME", p_FromClientName, "ICTOCLIENTNAME", p_ToClientName,
                "ICFROMCLIENTCODE", p_FromClientCode, "ICTOCLIENTCODE", p_ToClientCode, "INSORTORDER", p_SortOrder, "ICFINYEAR", p_FinYear,
                "ICFIREDFROM", p_FiredFrom, "INLEDGERBAL", p_Ledgerbal, "INNOHOLDING", p_NoHolding, "INFIRMNUMBER", vFirmNumber, "ICREPORTOPTION", p_ReportOption);
        }

        /// <summary>
        /// The transactions of a client range, in the report's terms; the interface screen passes
        /// its own fields of the same types in the same places.
        /// </summary>
        public DataSet NSDLClientWiseTransaction(DateTime p_FromTransactionDate, DateTime p_ToTransactionDate, bool p_EntireClient, string p_BranchCode, string p_FromFamilyCode, string p_ToFamilyCode, string p_GroupCode, string p_UDSClientId, string p_FromClientName, string p_ToClientName, string p_FromClientCode, string p_ToClientCode, int p_SortOrder, string p_FinYear, string p_FiredFrom, bool p_IsLedgerBalance, bool p_UnBilledClient, bool p_OmitTransaction, string p_ReportOption, bool p_AllHolding, bool p_NSDLFormat, string p_IsinCode, bool p_IsBounce, DateTime p_BounceDateFrom, DateTime p_BounceDateTo, int vFirmNumber, out string vError)
        {
            // The single cursor and table are named IncomeExpense; p_SortOrder is an int here,
            // whereas the holding and ledger reads take a long.
            return Set(out vError, "USP_DASH_NSDL_TRANSACTION", new[] { "IncomeExpense" }, "IDFROMDATE", p_FromTransactionDate, "IDTODATE", p_ToTransactionDate, "INENTIRECLIENT", p_EntireClient,
                "ICBRANCHCODE", p_BranchCode, "ICFROMFAMILYCODE", p_FromFamilyCode, "ICTOFAMILYCODE", p_ToFamilyCode, "ICGROUPCODE", p_GroupCode,
                "ICUDSCLIENTID", p_UDSClientId, "ICFROMCLIENTNAME", p_FromClientName, "ICTOCLIENTNAME", p_ToClientName,
                "ICFROMCLIENTCODE", p_FromClientCode, "ICTOCLIENTCODE", p_ToClientCode, "INSORTORDER", p_SortOrder, "ICFINYEAR", p_FinYear, "ICFIREDFROM", p_FiredFrom,
                "INISLEDGERBALANCE", p_IsLedgerBalance, "INUNBILLEDCLIENT", p_UnBilledClient, "INOMITTRANSACTION", p_OmitTransaction, "ICREPORTOPTION", p_ReportOption,
                "INALLHOLDING", p_AllHolding, "INNSDLFORMAT", p_NSDLFormat, "ICISINCODE", p_IsinCode, "INISBOUNCE", p_IsBounce,
                "IDBOUNCEDATEFROM", p_BounceDateFrom, "IDBOUNCEDATETO", p_BounceDateTo, "INFIRMNUMBER", vFirmNumber);
        }

        /// <summary>The ledger of a client range, in the report's terms; as for the transactions, the screen's fields go in the same places.</summary>
        public DataSet NSDLClientWiseLedger(DateTime p_FromTransactionDate, DateTime p_ToTransactionDate, bool p_EntireClient, string p_BranchCode, string p_FromFamilyCode, string p_ToFamilyCode, string p_GroupCode, string p_UDSClientId, string p_FromClientName, string p_ToClientName, string p_FromClientCode, string p_ToClientCode, long p_SortOrder, string p_FinancialYear, string p_FiredFrom, int vFirmNumber, out string vError)
        {
            // The one cursor and table are named Summary, the same name the ledger-balance table
            // of NSDLClientInformation gets.
            return Set(out vError, "USP_DASH_NSDL_LEDGER", new[] { "Summary" }, "IDFROMDATE", p_FromTransactionDate, "IDTODATE", p_ToTransactionDate, "INENTIRECLIENT", p_EntireClient,
                "ICBRANCHCODE", p_BranchCode, "ICFROMFAMILYCODE", p_FromFamilyCode, "ICTOFAMILYCODE", p_ToFamilyCode, "ICGROUPCODE", p_GroupCode,
                "ICUDSCLIENTID", p_UDSClientId, "ICFROMCLIENTNAME", p_FromClientName, "ICTOCLIENTNAME", p_ToClientName,
                "ICFROMCLIENTCODE", p_FromClientCode, "ICTOCLIENTCODE", p_ToClientCode, "INSORTORDER", p_SortOrder, "ICFINANCIALYEAR", p_FinancialYear,
                "ICFIREDFROM", p_FiredFrom, "INFIRMNUMBER", vFirmNumber);
        }

        public DataTable NSDLClientInstructions(string p_ClientCode, DateTime p_FromInstructionDate, DateTime p_ToInstructionDate, int p_FormSlipNo, int p_ToSlipNo, string p_SettlementNo, int p_InstructionsType, string p_FinancialYear, string p_FiredFrom, string p_CalledFrom, int p_InstructionsStatus, string p_BranchCode, string p_RegionCode, int vFirmNumber, out string vError)
        {
            // A plain table read with vError; the slip numbers and the status and type codes are
            // ints, passed as given.
            return Table(out vError, "USP_DASH_NSDL_INSTRUCTIONS", "ICCLIENTCODE", p_ClientCode, "IDFROMDATE", p_FromInstructionDate, "IDTODATE", p_ToInstructionDate,
                "INFROMSLIPNO", p_FormSlipNo, "INTOSLIPNO", p_ToSlipNo, "ICSETTLEMENTNO", p_SettlementNo, "ININSTRUCTIONSTYPE", p_InstructionsType,
                "ICFINANCIALYEAR", p_FinancialYear, "ICFIREDFROM", p_FiredFrom, "ICCALLEDFROM", p_CalledFrom, "ININSTRUCTIONSSTATUS", p_InstructionsStatus,
                "ICBRANCHCODE", p_BranchCode, "ICREGIONCODE", p_RegionCode, "INFIRMNUMBER", vFirmNumber);
        }

        /// <summary>The parts of a client's depository account the flags ask for, one table a part.</summary>
        public DataSet NSDLClientInformation(string p_ClientCode, bool p_IsHolding, bool p_IsTransaction, bool p_IsLedgerBalance, bool p_IsInstruction, bool p_IsFees, bool p_IsSignature, bool p_IsDemat, bool p_IsRemat, string p_FinancialYear, string p_SecretKey, int vFirmNumber, out string vError)
        {
            // Six cursor names are bound; if fewer tables come back, only that many are renamed,
            // for example four tables take AllData, IncomeExpense, Summary and Fee.
            return Set(out vError, "USP_DASH_NSDL_CLIENTINFORMATION", new[] { "AllData", "IncomeExpense", "Summary", "Fee", "Instruction", "Signature" }, "ICCLIENTCODE", p_ClientCode, "INISHOLDING", p_IsHolding, "INISTRANSACTION", p_IsTransaction,
                "INISLEDGERBALANCE", p_IsLedgerBalance, "INISINSTRUCTION", p_IsInstruction, "INISFEES", p_IsFees, "INISSIGNATURE", p_IsSignature,
                "INISDEMAT", p_IsDemat, "INISREMAT", p_IsRemat, "ICFINANCIALYEAR", p_FinancialYear, "ICSECRETKEY", p_SecretKey, "INFIRMNUMBER", vFirmNumber);
        }
        #endregion

        #region CDSL
        /// <summary>The client behind a BO id: cClientName, ncommodity, cBranchID.</summary>
        public DataTable getCDSLClientDetails(string vClientBoid, string cLDClientcode)
        {
            // No vError here: like all the CDSL reads, a failure throws to the caller.
            return Table("USP_DASH_CDSL_CLIENTDETAILS", "ICCLIENTBOID", vClientBoid, "ICLDCLIENTCODE", cLDClientcode);
        }

        public DataTable GetCDSLFinancialDates()
        {
            return Table("USP_DASH_CDSL_FINANCIALDATES");
        }

        public DataTable GetCDSLDPDetails(string vClientBoid, string cLDClientcode)
        {
            return Table("USP_DASH_CDSL_DPDETAILS", "ICCLIENTBOID", vClientBoid, "ICLDCLIENTCODE", cLDClientcode);
        }

        public DataTable GetCDSLHoldingDate(int p_nfirmnumber, string p_cClientCode)
        {
            return Table("USP_DASH_CDSL_HOLDINGDATE", "INFIRMNUMBER", p_nfirmnumber, "ICCLIENTCODE", p_cClientCode);
        }

        /// <summary>The closing date of the depository (CLSINGDATE).</summary>
        public DataTable GetCDSLClosingDate()
        {
            return Table("USP_DASH_CDSL_CLOSINGDATE");
        }

        /// <summary>The closing date as the newer procedure names it (CLOSING_DATE).</summary>
        public DataTable GetCDSLClosingDate22()
        {
            // Differs from GetCDSLClosingDate only in the procedure it runs.
            return Table("USP_DASH_CDSL_CLOSINGDATE22");
        }

        public DataSet GetCDSLHolding(int vFirmNumber, string vClientCode, DateTime vHoldingDate, DateTime vClosingDate, string vFinancialYear, string p_cBoidMultiple)
        {
            // One cursor named CDSLHolding, whose table takes the same name.
            return Set("USP_DASH_CDSL_HOLDING", new[] { "CDSLHolding" }, "INFIRMNUMBER", vFirmNumber, "ICCLIENTCODE", vClientCode, "IDHOLDINGDATE", vHoldingDate, "IDCLOSINGDATE", vClosingDate,
                "ICFINANCIALYEAR", vFinancialYear, "ICBOIDMULTIPLE", p_cBoidMultiple);
        }

        public DataSet GetCDSLTransaction(int vFirmNumber, string vClientCode, DateTime vFromDate, DateTime vToDate, string vFinancialYear, bool vAllHolding)
        {
            // The cursor and table are named TransInfo; vAllHolding goes to the procedure as a
            // bool.
            return Set("USP_DASH_CDSL_TRANSACTION", new[] { "TransInfo" }, "INFIRMNUMBER", vFirmNumber, "ICCLIENTCODE", vClientCode, "IDFROMDATE", vFromDate, "IDTODATE", vToDate,
                "ICFINANCIALYEAR", vFinancialYear, "INALLHOLDING", vAllHolding);
        }

        public DataTable GetCDSLSlipBookDetails(int vFirmNumber, string vClientCode)
        {
            return Table("USP_DASH_CDSL_SLIPBOOK", "INFIRMNUMBER", vFirmNumber, "ICCLIENTCODE", vClientCode);
        }

        public DataSet GetCDSLFinancialStatement(int vFirmNumber, string vClientCode, DateTime vFromDate, DateTime vToDate, string vFinancialYear)
        {
            // A single cursor and table named AO.
            return Set("USP_DASH_CDSL_FINANCIALSTATEMENT", new[] { "AO" }, "INFIRMNUMBER", vFirmNumber, "ICCLIENTCODE", vClientCode, "IDFROMDATE", vFromDate, "IDTODATE", vToDate,
                "ICFINANCIALYEAR", vFinancialYear);
        }

        public DataSet GetCDSLClientInformation(int vFirmNumber, string vClientCode, DateTime vFromDate, DateTime vToDate, string vFinancialYear)
        {
            // Five cursors, BO, BO1, BO2, Signature and AO1, each naming its table in that order.
            return Set("USP_DASH_CDSL_CLIENTINFORMATION", new[] { "BO", "BO1", "BO2", "Signature", "AO1" }, "INFIRMNUMBER", vFirmNumber, "ICCLIENTCODE", vClientCode, "IDFROMDATE", vFromDate, "IDTODATE", vToDate,
                "ICFINANCIALYEAR", vFinancialYear);
        }

        public DataSet GetCDSLFeesDetails(string vClientCode, string vFinancialYear, int vFirmNumber)
        {
            // Uses the counted overload: one cursor RESULT1 and no renaming, unlike the other CDSL
            // set reads.
            return Set("USP_DASH_CDSL_FEES", 1, "ICCLIENTCODE", vClientCode, "ICFINANCIALYEAR", vFinancialYear, "INFIRMNUMBER", vFirmNumber);
        }
        #endregion

        /// <summary>
        /// The private database picked in the constructor is always the one passed to dalProcedure.
        /// </summary>
        private DataTable Table(string vProcedure, params object[] vParameters)
        {
            return dalProcedure.Table(moDatabase, vProcedure, vParameters);
        }

        /// <summary>
        /// Builds the cursor names from the count: 3 gives RESULT1, RESULT2 and RESULT3, and 0
        /// gives an empty array; a negative count throws OverflowException when the array is
        /// created.
        /// </summary>
        private DataSet Set(string vProcedure, int vTables, params object[] vParameters)
        {
            string[] lcCursors = new string[vTables];
            // Adds 1 to i so that the names start at RESULT1, not RESULT0.
            for (int i = 0; i < vTables; i++)
                lcCursors[i] = "RESULT" + (i + 1);
            return dalProcedure.Query(moDatabase, vProcedure, lcCursors, vParameters);
        }

        /// <summary>The result sets on cursors of the given names, each table named as its cursor, as the screen reads them.</summary>
        private DataSet Set(string vProcedure, string[] vTables, params object[] vParameters)
        {
            // The same strings are used as cursor names for the procedure and, below, as the table
            // names.
            DataSet ds = dalProcedure.Query(moDatabase, vProcedure, vTables, vParameters);
            // Both bounds are checked: extra names are ignored when fewer tables return, and extra
            // tables keep the names dalProcedure gave them.
            for (int i = 0; i < vTables.Length && i < ds.Tables.Count; i++)
                ds.Tables[i].TableName = vTables[i];
            return ds;
        }

        /// <summary>
        /// Wraps the renaming overload so that any exception becomes a message in vError and an
        /// empty DataSet with no tables.
        /// </summary>
        private DataSet Set(out string vError, string vProcedure, string[] vTables, params object[] vParameters)
        {
            // Set before the try so that a successful read reports the empty string; an out
            // parameter must be assigned on every path anyway.
            vError = string.Empty;
            try
            {
                // Delegates to the renaming overload, so tables are named on success just as in
                // the throwing reads.
                return Set(vProcedure, vTables, vParameters);
            }
            catch (Exception Ex)
            {
                // Only the exception's message is kept; its type and stack are dropped.
                vError = Ex.Message;
                return new DataSet();
            }
        }

        /// <summary>
        /// Works like the DataSet variant: any exception from the plain Table helper is caught
        /// here.
        /// </summary>
        private DataTable Table(out string vError, string vProcedure, params object[] vParameters)
        {
            vError = string.Empty;
            try
            {
                return Table(vProcedure, vParameters);
            }
            catch (Exception Ex)
            {
                // Callers get a new DataTable without columns, so a caller that checks only the
                // row count sees no data, and vError holds the message.
                vError = Ex.Message;
                return new DataTable();
            }
        }
    }
}
