/*
 * Fetches one client's master record from Oracle for a firm and an internal code, and returns it
 * as a DataTable whose column names are the SQL aliases. Both methods follow the same path. They
 * check the connection state and process bitness, build a fixed SELECT in a StringBuilder, bind
 * the firm number from the shared loldclasslibrary object and the internal code as named
 * parameters, fill through an adapter stored back on that object, and report through
 * gcErrormessage. The caller must open gcConn first. An empty result or a bitness refusal closes
 * it, success leaves it open, and the exception path does not close it.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Reflection;


namespace DAL
{
   /// <summary>
   /// Data access for client master details. Both methods report through the shared
   /// loldclasslibrary object (connection, firm number, user id, message) rather than by throwing.
   /// </summary>
   public partial class clsClientInformation
    {
        /// <summary>
        /// Returns the client row(s) for cInternalCode within loldclasslibrary.gcFirmnumber:
        /// account, contact, bank, fee, tax and personal columns, plus the latest sub-broker code
        /// per mapping company. It requires an open connection in gcConn and a 64-bit process on a
        /// 64-bit OS. On any failure it returns null and leaves the reason in gcErrormessage.
        /// Exceptions are logged and not rethrown.
        /// </summary>
        public DataTable getremissierdetails(string tcClientCode, string tcbranchcode, string cInternalCode,Ldcommon.ldclasslibrary loldclasslibrary)
        {
            // This check comes first. Nothing is closed here because there is no open connection
            // to release.
            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                // gcConn is read outside the try block, so a null gcConn raises
                // NullReferenceException to the caller instead of being logged. Any state other
                // than Open, including Connecting or Broken, is refused with this message.
                loldclasslibrary.gcErrormessage = "Database Connection Not Opened";
                return null;

            }
            // A 32-bit process on a 64-bit OS is refused, and the already open connection is
            // closed before returning. A 32-bit process on a 32-bit OS passes this check.
            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                // The message is fixed text, and no error log entry is written on this path,
                // unlike the catch block. Only gcErrormessage records the refusal, so a caller has
                // to read it to tell this case from the others that also return null.
                loldclasslibrary.gcErrormessage = "To connect to Oracle Contoso DB Server 32 bit Connections are not supported.Contact Manage Nxt Helpdesk.";
                if(loldclasslibrary.gcConn.State ==ConnectionState.Open)
                {
                    // After this Close the caller must reopen gcConn before calling either method
                    // again, or the first guard rejects the call.
                    loldclasslibrary.gcConn.Close();
                }
               
                return null;
                
            }
 
 
            string lcDbSchema = string.Empty;
            
            // Declared outside the try block so that the catch can pass the statement text, even a
            // partly built one, to the error log.
            StringBuilder lcSqlStatement = new StringBuilder();    

            DataSet lods= new DataSet();
            // The table starts with no columns. Fill creates one column per select item, named by
            // its alias, and adds one row per result row. The table is new on every call, so rows
            // from an earlier call are never mixed in.
            DataTable loclientdetails = new DataTable();

            // Everything that can throw once the guards pass sits inside this try, from building
            // the statement to Fill. Database errors therefore come back as a null return plus a
            // logged message, not as exceptions.
            try
            {
                // Each Append adds one or more select items, with the source column first and its
                // alias second. The alias, not the source name, becomes the DataTable column name,
                // so renaming an alias changes what callers must read. The \n characters act as
                // whitespace between fragments and also show up as line breaks in the SQL text
                // written to the error log.
                lcSqlStatement.Append("SELECT A.EASIEST_DEPOSITORY_CODE CH_CLIENT_CODE\n");
                lcSqlStatement.Append(", A.EASIEST_BRANCH_CODE CH_BRANCH_CODE\n");
                lcSqlStatement.Append(", A.EASIEST_DEPOSITORY_TYPE CH_DP_TYPE\n");
                // This is the only select item taken from B. The WHERE clause requires
                // B.EASIEADD_INT_CODE to equal :pInternalCode, so every returned row holds the
                // passed cInternalCode in CH_INTERNAL_CODE.
                lcSqlStatement.Append(", B.EASIEADD_INT_CODE CH_INTERNAL_CODE \n");
                lcSqlStatement.Append(", A.EASIEST_DEPOSITORY_DP_ID CH_DP_ID \n");
                lcSqlStatement.Append(", A.EASIEST_DEPOSITORY_CLIENT_ID CH_CLIENT_ID\n");
                lcSqlStatement.Append(", A.EASIEST_DEPOSITORY_POA_FLAG AF_POA_FLAG \n");
                lcSqlStatement.Append(", A.EASIEST_DEPOSITORY_DUIS_ID CH_UIN \n");
                lcSqlStatement.Append(", A.EASIEST_DEPOSITORY_NAME CI_ACCOUNT_NAME \n");
                // The three address lines come back as separate columns. AC_CLI_ADD3, selected
                // near the end, is a different source column with its own alias.
                lcSqlStatement.Append(", A.EASIEST_ADDR_ADDRESS1 AF_CONTACT_ADDRESS1 \n");
                lcSqlStatement.Append(", A.EASIEST_ADDR_ADDRESS2 AF_CONTACT_ADDRESS2\n");
                lcSqlStatement.Append(", A.EASIEST_ADDR_ADDRESS3 AF_CONTACT_ADDRESS3 \n");
                lcSqlStatement.Append(", A.EASIEST_COUNTRY_CODE I_COUNTRY_CODE\n");
                lcSqlStatement.Append(", A.EASIEST_STATE_CODE AF_STATE_CODE\n");
                lcSqlStatement.Append(", A.EASIEST_ADDR_CITY AC_BILL_CITY \n");
                lcSqlStatement.Append(", A.EASIEST_CITY_CODE AC_CITY_CODE \n");
                lcSqlStatement.Append(", A.EASIEST_ADDR_PIN AF_ZIP_CODE \n");
                lcSqlStatement.Append(", A.EASIEST_PAN_NO AC_PAN_NO\n");
                lcSqlStatement.Append(", A.EASIEST_CIN_NO AC_CIN_NO \n");
                lcSqlStatement.Append(", A.EASIEST_TAX_DEDUCTION_AT_SOURCE AC_TAX_DEDUCTION_AT_SOURCE \n");
                lcSqlStatement.Append(", A.EASIEST_EXEMPTION_NUMBER_U_S_195 AC_EXEMPTION_NUMBER_US_195 \n");
                lcSqlStatement.Append(", A.EASIEST_MOBILE_NO AC_MOBILE_NO \n");
                lcSqlStatement.Append(", A.EASIEST_OFFICE_PHONE1 AC_OFFICE_PHONE1 \n");
                lcSqlStatement.Append(", A.EASIEST_RESIDENCE_PHONE1 AC_RESIDENCE_PHONE1 \n");
                lcSqlStatement.Append(", A.EASIEST_FAX_NO AC_FAX_NO\n");
                lcSqlStatement.Append(", A.EASIEST_E_MAIL_ID AC_E_MAIL_ID \n");
                lcSqlStatement.Append(", A.EASIEST_COMPANY_CATEGORY CH_COMPANY_CATEGORY\n");
                lcSqlStatement.Append(", A.EASIEST_SEBI_CATEGORY CH_SEBI_CATEGORY\n");
                lcSqlStatement.Append(", A.EASIEST_RESIDENT_STATUS AC_RESIDENT_STATUS \n");
                // C_REMISER_CODE is read from A's own column, while AF_RTA_CODE near the end comes
                // from the mapping table. The two come from independent sources, so one row can
                // carry different values in each.
                lcSqlStatement.Append(", A.EASIEST_REMISIER_CODE C_REMISER_CODE\n");
                lcSqlStatement.Append(", A.EASIEST_END_UNAPPROVED_VALIDATION ES_END_UNAPPROVED_VALIDATION\n");
                lcSqlStatement.Append(", A.EASIEST_BILL_END_FREQ CI_BILL_END_FREQ\n");
                lcSqlStatement.Append(", A.EASIEST_BILL_CYCLE_DATE CL_BILL_CYCLE_DATE\n");
                lcSqlStatement.Append(", A.EASIEST_ECS_TAX_FLAG AF_ECS_TAX_FLAG\n");
                lcSqlStatement.Append(", A.EASIEST_TAX_VATHLD_OVERALL_GEN1 AF_VATHLD_OVERALL_GEN1\n");
                lcSqlStatement.Append(", A.EASIEST_SVCTX_ADMIN_OVERALL_GEN4 AF_SVCTX_ADMIN_OVERALL_GEN4\n");
                lcSqlStatement.Append(", A.EASIEST_SVCTXH_EDU_OVERALL_GEN5 CE_SVCTXH_EDU_OVERALL_GEN5 \n");
                lcSqlStatement.Append(", A.EASIEST_DAILY_STATEMENT_BY_EMAIL AG_DAILY_STATEMENT_BY_EMAIL \n");
                // The bank details pass through with only their names changed. The query does no
                // formatting or checking of them.
                lcSqlStatement.Append(", A.EASIEST_BANK_NAME AC_BANK_NAME \n");
                lcSqlStatement.Append(", A.EASIEST_BANK_BRANCH AC_BANK_BRANCH\n");
                lcSqlStatement.Append(", A.EASIEST_BANK_BRANCH_CODE AC_BANK_BRANCH_CODE\n");
                lcSqlStatement.Append(", A.EASIEST_BANK_ACCOUNT AC_BANK_ACCOUNT \n");
                lcSqlStatement.Append(", A.EASIEST_ACCOUNT_TYPE AC_ACCOUNT_TYPE \n");
                // The four L1COMM slab levels come as numbered groups: SLAB1_AMT to SLAB4_AMT
                // here, then SLAB1_ACT to SLAB4_ACT, then the maximum amount. All are returned as
                // stored.
                lcSqlStatement.Append(", A.EASIEST_L1COMM_INC_FLAG AF_L1COMM_INC_FLAG \n");
                lcSqlStatement.Append(", A.EASIEST_L1COMM_INC_PERIOD AC_L1COMM_INC_PERIOD \n");
                lcSqlStatement.Append(", A.EASIEST_L1COMM_SLAB1_AMT AC_L1COMM_SLAB1_AMT \n");
                lcSqlStatement.Append(", A.EASIEST_L1COMM_SLAB2_AMT AC_L1COMM_SLAB2_AMT \n");
                lcSqlStatement.Append(", A.EASIEST_L1COMM_SLAB3_AMT AC_L1COMM_SLAB3_AMT\n");
                lcSqlStatement.Append(", A.EASIEST_L1COMM_SLAB4_AMT AC_L1COMM_SLAB4_AMT \n");
                lcSqlStatement.Append(", A.EASIEST_L1COMM_SLAB1_ACT AC_L1COMM_SLAB1_ACT \n");
                lcSqlStatement.Append(", A.EASIEST_L1COMM_SLAB2_ACT AC_L1COMM_SLAB2_ACT \n");
                lcSqlStatement.Append(", A.EASIEST_L1COMM_SLAB3_ACT AC_L1COMM_SLAB3_ACT \n");
                lcSqlStatement.Append(", A.EASIEST_L1COMM_SLAB4_ACT AC_L1COMM_SLAB4_ACT \n");
                lcSqlStatement.Append(", A.EASIEST_L1COMM_MAX_AMT AC_L1COMM_MAX_AMT \n");
                lcSqlStatement.Append(", A.EASIEST_L1FEE_GRACE_PERIOD AC_L1FEE_GRACE_PERIOD \n");
                lcSqlStatement.Append(", A.EASIEST_L1ANNUAL_MAINT_CHARGE AC_ANNUAL_MAINT_CHARGE \n");
                lcSqlStatement.Append(", A.EASIEST_L1ACAT_FEE AC_ACAT_FEE \n");
                lcSqlStatement.Append(", A.EASIEST_L1DEMAT_DEBIT_FEE AC_DMAT_DEBIT_FEE \n");
                lcSqlStatement.Append(", A.EASIEST_L1REMAT_FEE AC_REMAT_FEE \n");
                lcSqlStatement.Append(", A.EASIEST_L1DEMAT_CREDIT_FEE AC_DMAT_CREDIT_FEE \n");
                lcSqlStatement.Append(", A.EASIEST_L1DEMAT_REJECT_FEE AC_DMAT_REJECT_FEE\n");
                lcSqlStatement.Append(", A.EASIEST_L1DEMAT_INV_FEE AC_DMAT_INV_FEE\n");
                lcSqlStatement.Append(", A.EASIEST_L1ATIP_INVESTOR_CHRG AC_ATIP_INVESTOR_CHRG \n");
                lcSqlStatement.Append(", A.EASIEST_L1GST_ON_RMS AC_GST_ON_RMS \n");
                // The alias is spelled ACL1PAYOUT_PROCESS_FREQ, while the matching L2 column later
                // is AC_L2PAYOUT_PROCESS_FREQ. Code that reads these columns must use the aliases
                // exactly as they are written here.
                lcSqlStatement.Append(", A.EASIEST_L1PAYOUT_PROCESS_FREQ ACL1PAYOUT_PROCESS_FREQ \n");
                lcSqlStatement.Append(", A.EASIEST_L1DPIN_CHARGEABLE AC_DPIN_CHARGEABLE \n");
                lcSqlStatement.Append(", A.EASIEST_L1DPIN_AMOUNT AC_DPIN_AMOUNT \n");
                lcSqlStatement.Append(", A.EASIEST_L1POA_FEE AC_POA_FEE \n");
                lcSqlStatement.Append(", A.EASIEST_RUIN_FEE AC_RUIN_FEE \n");
                lcSqlStatement.Append(", A.EASIEST_L1RUIN_GENERATION_FEE AC_RUIN_GENERATION_FEE\n");
                // AC_DEPOSITORY_CHARGE_METHOD is selected here from
                // EASIEST_DEPOSITORY_CHARGE_METHOD. It is selected again, with the same alias,
                // further down.
                lcSqlStatement.Append(", A.EASIEST_DEPOSITORY_CHARGE_METHOD AC_DEPOSITORY_CHARGE_METHOD\n");
                lcSqlStatement.Append(", A.EASIEST_BCOM_INDEMINITY_AMOUNT AC_BCOM_INDEMINITY_AMOUNT\n");
                lcSqlStatement.Append(", A.EASIEST_EMAIL_NOTIFY_DEALINGS E_ALLTRSFLAG\n");
                lcSqlStatement.Append(", A.EASIEST_ALL_TRXN_SHORT_MSG_FALG SMS_ALLTRSFLAG\n");
                lcSqlStatement.Append(", A.EASIEST_UNAPPROVED_VALIDATION UNAPPROVED_DEBIT_FREEZ_CHECK\n");
                lcSqlStatement.Append(", A.EASIEST_ACCOUNT_FREEZE_TILL_DT ACCOUNT_FREEZE_TILL_DATE\n");
                lcSqlStatement.Append(", A.EASIEST_EFFECTIVE_DATA_ENTRY AC_EFFECTIVE_DATA_ENTRY\n");
                // Two select items share this fragment, separated by the comma inside the string.
                // If the line is split, exactly one comma must stay between them.
                lcSqlStatement.Append(", A.EASIEST_OPEN_DATE  OPEN_DATE ,A.EASIEST_CHECK_UINNO_DUPLICATE AC_CHECK_UINNO_DUPLICATE\n");
                lcSqlStatement.Append(", A.EASIEST_VALIDATE_MOBILE_EMAIL AC_VALIDATE_MOBILE_EMAIL\n");
                lcSqlStatement.Append(", A.EASIEST_STATUS  DI_STATUS,A.EASIEST_DEACTIVATED_DATE  AC_DEACTIVATED_DATE\n");
                lcSqlStatement.Append(", A.EASIEST_DEACTIVATED_BY AC_DEACTIVATED_BY,A.EASIEST_GL_INTERFACE AC_GL_INTERFACE\n");
                lcSqlStatement.Append(", A.EASIEST_COST_CENTER_NO AC_COST_CENTER_NO,A.EASIEST_CHK_DUPLICATE_IN_PAN AC_CHK_DUPLICATE_IN_PAN\n");
                // In Oracle an empty string literal is NULL, so these placeholder columns exist in
                // the table by name but hold DBNull in every row.
                lcSqlStatement.Append(", '' AS AC_PRUDEBTAILID,'' AS RPTTIMEH, '' AS RPTTIMEM, '' AS RPTTIMEID, '' AS RPTFREQ\n");
                lcSqlStatement.Append(", A.EASIEST_HOLD_MSG_FLAG AH_HOLD_MSG_FLAG, A.EASIEST_MSG_DEACT_FLAG AC_MSG_DEACT_FLAG\n");
                // This is the second select item with the alias AC_DEPOSITORY_CHARGE_METHOD. When
                // Fill meets a column name already in the table, it adds the later one under a
                // numbered name, here AC_DEPOSITORY_CHARGE_METHOD1, holding the same value as the
                // first.
                lcSqlStatement.Append(", A.EASIEST_DEPOSITORY_CHARGE_METHOD AC_DEPOSITORY_CHARGE_METHOD \n");
                lcSqlStatement.Append(", A.EASIEST_DEPOSITORY_CHARGE_IN_ADVANCE AC_DEPOSITORY_CHARGE_IN_ADVANCE\n");
                lcSqlStatement.Append(", A.EASIEST_PROFLRD_MONTH_CHG AC_PROFLRD_MONTH_CHG\n");
                lcSqlStatement.Append(", A.EASIEST_PROFLRD_1197_ON_BK11 AC_PROFLRD_1197_ON_BK11\n");
                lcSqlStatement.Append(", A.EASIEST_L1DEMAT_CREDIT_NSDL_RPT_FEE AC_DMAT_CREDIT_NSDL_RPT_FEE\n");
                // The L2 columns begin here. The L1 and L2 fee columns sit side by side in the
                // same row, not in separate rows.
                lcSqlStatement.Append(", A.EASIEST_L2COMM_INC_PERIOD AC_L2COMM_INC_PERIOD\n");
                lcSqlStatement.Append(", A.EASIEST_L2ANNUAL_MAINT_CHARGE AC_L2ANNUAL_MAINT_CHARGE\n");
                lcSqlStatement.Append(", A.EASIEST_L2DMAT_DEBIT_FEE AC_L2DMAT_DEBIT_FEE\n");
                lcSqlStatement.Append(", A.EASIEST_L2DMAT_REJECT_FEE AC_L2DMAT_REJECT_FEE\n");
                lcSqlStatement.Append(", A.EASIEST_L2ACAT_FEE AC_L2ACAT_FEE\n");
                lcSqlStatement.Append(", A.EASIEST_L2GST_ON_RMS AC_L2GST_ON_RMS\n");
                lcSqlStatement.Append(", A.EASIEST_L2PAYOUT_PROCESS_FREQ AC_L2PAYOUT_PROCESS_FREQ\n");
                lcSqlStatement.Append(", A.EASIEST_L2RUIN_GENERATION_FEE AC_L2RUIN_GENERATION_FEE\n");
                lcSqlStatement.Append(", A.EASIEST_REMIT_SINGLE_SKIPPED AC_REMIT_SINGLE_SKIPPED\n");
                lcSqlStatement.Append(", A.EASIEST_MAX_ALLOWED_AMOUNT AC_MAX_ALLOWED_AMOUNT\n");
                lcSqlStatement.Append(", A.EASIEST_CREATION_TIME DI_CREATION_TIME \n");
                lcSqlStatement.Append(", A.EASIEST_DEPOSITORY_CHARGE_ON_FOLIO_LEVEL AC_DEPOSITORY_CHARGE_ON_FOLIO_LEVEL\n");
                lcSqlStatement.Append(", A.EASIEST_PROFLRD_TIME_MODEL AC_PROFLRD_TIME_MODEL\n");
                lcSqlStatement.Append(", A.EASIEST_PROFLRD_ALTER_SCRIP AC_PROFLRD_ALTER_SCRIP\n");
                lcSqlStatement.Append(", A.EASIEST_L1DEMAT_CA_FEE AC_DEMAT_CA_FEE,  A.EASIEST_REMARKS AC_REMARKS\n");
                lcSqlStatement.Append(", A.EASIEST_ACTIVATE_ON_CLOSING_BAL AC_ACTIVATE_ON_CLOSING_BAL\n");
                // These are two more constant-NULL columns: CL_BRANCHCODEID is written without the
                // AS keyword and CI_CONTACT_PERSON with it. Oracle accepts both alias forms, and
                // the resulting column names are the same.
                lcSqlStatement.Append(", '' CL_BRANCHCODEID, '' AS CI_CONTACT_PERSON\n");
                lcSqlStatement.Append(", A.EASIEST_TRANSACTION_TYPE AC_TRANSACTION_TYPE,  A.EASIEST_BANK_AC_TYPE AC_BANK_AC_TYPE\n");
                lcSqlStatement.Append(", A.EASIEST_OCCUPATION_CODE AC_OCCUPATION_CODE,  A.EASIEST_WHEN_TO_SETTLE AC_WHEN_TO_SETTLE\n");
                lcSqlStatement.Append(", A.EASIEST_STAMP_DUTY AC_STAMP_DUTY ,  A.EASIEST_L1VAL_CODE AC_L1VAL_CODE\n");
                lcSqlStatement.Append(", A.EASIEST_L2VAL_CODE AC_L2VAL_CODE ,  A.EASIEST_L3VAL_CODE AC_L3VAL_CODE\n");
                lcSqlStatement.Append(", A.EASIEST_L1FEE_CODE AC_L1FEE_CODE, A.EASIEST_L2FEE_CODE AC_L2FEE_CODE \n");
                lcSqlStatement.Append(", A.EASIEST_L3FEE_CODE AC_L3FEE_CODE , A.EASIEST_L1GST_CATEGORY AC_L1GST_CATEGORY\n");
                lcSqlStatement.Append(", A.EASIEST_L2GST_CATEGORY AC_L2GST_CATEGORY , A.EACPINST_L3GST_CATEGORY AC_L3GST_CATEGORY\n");
                lcSqlStatement.Append(", A.EASIEST_EMAIL_NOTIFY_MARGINS AC_EMAIL_NOTIFY_MARGINS , A.EASIEST_FEE_CALC_FLAG AC_FEE_CALC_FLAG\n");
                lcSqlStatement.Append(", A.EASIEST_RUIN_FEE_ACTIVATION AC_RUIN_FEE_ACTIVATION , A.EASIEST_STOP_BILLING AC_STOP_BILLING\n");
                // Only SUPP1, SUPP2 and SUPP13 through SUPP25 of the ENHANCE_SUPP series are
                // selected, and each keeps its number in the alias.
                lcSqlStatement.Append(", A.EASIEST_ENHANCE_SUPP1 AC_ENHANCE_SUPP1 , A.EASIEST_ENHANCE_SUPP2 AC_ENHANCE_SUPP2\n");
                lcSqlStatement.Append(", A.EASIEST_ENHANCE_SUPP13 AC_ENHANCE_SUPP13, A.EASIEST_ENHANCE_SUPP14 AC_ENHANCE_SUPP14\n");
                lcSqlStatement.Append(", A.EASIEST_ENHANCE_SUPP15 AC_ENHANCE_SUPP15, A.EASIEST_ENHANCE_SUPP16 AC_ENHANCE_SUPP16\n");
                lcSqlStatement.Append(", A.EASIEST_ENHANCE_SUPP17 AC_ENHANCE_SUPP17, A.EASIEST_ENHANCE_SUPP18 AC_ENHANCE_SUPP18\n");
                lcSqlStatement.Append(", A.EASIEST_ENHANCE_SUPP19 AC_ENHANCE_SUPP19, A.EASIEST_ENHANCE_SUPP20 AC_ENHANCE_SUPP20\n");
                lcSqlStatement.Append(", A.EASIEST_ENHANCE_SUPP21 AC_ENHANCE_SUPP21, A.EASIEST_ENHANCE_SUPP22 AC_ENHANCE_SUPP22\n");
                lcSqlStatement.Append(", A.EASIEST_ENHANCE_SUPP23 AC_ENHANCE_SUPP23, A.EASIEST_ENHANCE_SUPP24 AC_ENHANCE_SUPP24\n");
                lcSqlStatement.Append(", A.EASIEST_ENHANCE_SUPP25 AC_ENHANCE_SUPP25\n");
                lcSqlStatement.Append(", A.EASIEST_L1DEMAT_ASLA_DEBIT_FEE AC_L1DEMAT_ASLA_DEBIT_FEE\n");
                lcSqlStatement.Append(", A.EASIEST_IMPLICIT_DROP_PER AC_IMPLICIT_DROP_PER, A.EASIEST_CREDIT_RATING_AGENCY AC_CREDIT_RATING_AGENCY\n");
                // The introducer columns (client code, type, DP type, DP id and client id) are
                // read from the same A row as the client's own details, not through a second
                // lookup.
                lcSqlStatement.Append(", A.EASIEST_INTRODUCER_CLIENT_CODE AC_INTRODUCER_CLIENT_CODE, A.EASIEST_INTRODUCER_TYPE AC_INTRODUCER_TYPE\n");
                lcSqlStatement.Append(", A.EASIEST_INTRODUCER_DP_TYPE AC_INTRODUCER_DP_TYPE\n");
                lcSqlStatement.Append(", A.EASIEST_INTRODUCER_DP_ID AC_INTRODUCER_DP_ID, A.EASIEST_INTRODUCER_CLIENT_ID AC_INTRODUCER_CLIENT_ID\n");
                // IDTMFLAG and INVSTMTFLAG are constant-NULL placeholders like the earlier ones,
                // so callers that read them always get DBNull.
                lcSqlStatement.Append(", A.EASIEST_DEFAULT_LEDGER_NAME AC_DEFAULT_LEDGER_NAME, '' AS IDTMFLAG,   '' AS INVSTMTFLAG\n");
                lcSqlStatement.Append(", A.EASIEST_UNAPPROVED_DEBIT_FREEZE AC_UNAPPROVED_DEBIT_FREEZE\n");
                // The tax residence and birth details follow. Like the rest of A's columns, they
                // are returned as stored, with no conversion in the query.
                lcSqlStatement.Append(", A.EASIEST_TAX_STATUS AC_TAX_STATUS, A.EASIEST_TAX_RESIDENT_COUNTRY AC_TAX_RESIDENT_COUNTRY\n");
                lcSqlStatement.Append(", A.EASIEST_PLACE_OF_BIRTH AC_PLACE_OF_BIRTH, A.EASIEST_COUNTRY_OF_BIRTH AC_COUNTRY_OF_BIRTH\n");
                lcSqlStatement.Append(", A.EASIEST_STATE_OF_BIRTH AC_STATE_OF_BIRTH, A.EASIEST_DATE_INFORMATION_RECIEVED AC_DATE_INFORMATION_RECIEVED \n");
                lcSqlStatement.Append(", A.EASIEST_OTHER_NAME AC_OTHER_NAME, A.EASIEST_DATE_OF_BIRTH AC_DATE_OF_BIRTH\n");
                lcSqlStatement.Append(", A.EASIEST_SPOUSE_NAME AC_SPOUSE_NAME, A.EASIEST_FATHER_NAME AC_FATHER_NAME\n");
                lcSqlStatement.Append(", A.EASIEST_OR_CO_APPLICANT_NAME AC_OR_CO_APPLICANT_NAME, A.EASIEST_NAME_OF_GUARDIAN AC_NAME_OF_GUARDIAN\n");
                lcSqlStatement.Append(", A.EASIEST_INCOME_RANGE AC_INCOME_RANGE, A.EASIEST_NET_WORTH_AS_ON_DATE AC_NET_WORTH_AS_ON_DATE\n");
                // The second item here repeats both the alias and the source column of the item
                // just before it. The DataTable therefore carries the same value twice, the second
                // copy under AC_NET_WORTH_AS_ON_DATE1.
                lcSqlStatement.Append(", A.EASIEST_MOTHERS_MAIDEN_NAME AC_MOTHERS_MAIDEN_NAME, A.EASIEST_NET_WORTH_AS_ON_DATE AC_NET_WORTH_AS_ON_DATE\n");
                lcSqlStatement.Append(", A.EASIEST_CKYC_NO AC_CKYC_NO, A.EASIEST_KYC_VERIFICATION_PROOF AC_KYC_VERIFICATION_PROOF\n");
                lcSqlStatement.Append(", A.EASIEST_EXECUTED_ON AC_EXECUTED_ON, A.EASIEST_EXECUTED_AT AC_EXECUTED_AT\n");
                lcSqlStatement.Append(", A.EASIEST_EXECUTED_BY AC_EXECUTED_BY, A.EASIEST_LIVE_PHOTO AC_LIVE_PHOTO\n");
                lcSqlStatement.Append(", A.EASIEST_LIVE_ID_PROOF AC_LIVE_ID_PROOF, A.EASIEST_POST_OFFICE_BOX_NUMBER AC_POST_OFFICE_BOX_NUMBER\n");
                // AZ_ANGEL_CODE and AZ_UPDATE_FLAG have no source column behind them, so they are
                // always NULL.
                lcSqlStatement.Append(", '' AZ_ANGEL_CODE, '' AZ_UPDATE_FLAG \n");
                lcSqlStatement.Append(", A.EASIEST_CLI_ADD3 AC_CLI_ADD3 \n");
                // AF_RTA_CODE is NULL when the client has no mapping row, because the mapping
                // table is left-joined.
                lcSqlStatement.Append(", mref.remremcode AF_RTA_CODE ");
                // The fragments are joined with no separator, so each one needs leading or
                // trailing whitespace. Without it, an alias runs into the next keyword.
                lcSqlStatement.Append("FROM EASIEST_MST_DEMAT_HOLDING_COMMON A WITH (NOLOCK)");
                // B is joined to A by a comma, so the A-to-B pairing is made only by the (+)
                // conditions at the end of the WHERE clause.
                lcSqlStatement.Append(", EASIEST_MST_DEMAT_ADDITIONAL B WITH (NOLOCK)");
                // The ANSI LEFT OUTER JOIN binds tighter than the comma, so it attaches to B alone
                // and its ON clause may refer to b but not to A. Identifiers appear in mixed case
                // here, and Oracle folds unquoted names to upper case, so MREF and mref are the
                // same alias.
                lcSqlStatement.Append(" left OUTER JOIN EASIEST_MST_DP_REMISIER_MAPPING MREF WITH (NOLOCK) on MREF.REMCLTCODE=b.easieadd_int_code\n");
                // Only mapping rows whose fromdate equals the latest fromdate within the same
                // remcompany_code are joined. With mapping rows (company K1, d1), (K1, d2) and
                // (K2, d3), where d1 < d2, the rows for d2 and d3 are kept, so the client comes
                // back as two rows. Two rows that share the latest fromdate under one company are
                // also both kept.
                lcSqlStatement.Append(" and MREF.fromdate IN (SELECT max(fromdate) FROM EASIEST_MST_DP_REMISIER_MAPPING WITH (NOLOCK) WHERE remcompany_code = MREF.remcompany_code and REMCLTCODE=b.easieadd_int_code)\n");
                // The firm number comes from loldclasslibrary.gcFirmnumber, not from a parameter
                // of this method. The firm scope is therefore whatever the shared object holds
                // when the parameter is created.
                lcSqlStatement.Append("WHERE  A.EASIEST_FIRM_NO = :pFirmNo ");
                // This filter is on a column of B, so only A rows with a matching B row reach the
                // result, even though B is marked as the optional side below.
                lcSqlStatement.Append(" AND  B.EASIEADD_INT_CODE = :pInternalCode ");
                // The (+) markers put B on the optional side of the A-to-B match on depository
                // code and firm number.
                lcSqlStatement.Append("AND A.EASIEST_DEPOSITORY_CODE = B.EASIEADD_DEPOSITORY_CODE(+) ");
                // Both the depository code and the firm number must match for an A row to pair
                // with a B row, so a B row from another firm is never paired.
                lcSqlStatement.Append("AND A.EASIEST_FIRM_NO = B.EASIEADD_FIRM_NO(+) ");

                // The statement text is fixed. The only caller-supplied values enter as the bind
                // parameters below, never as part of the SQL string. The adapter uses the shared
                // connection in whatever state the guards left it, which is open.
                OracleDataAdapter loAdapter = new OracleDataAdapter(lcSqlStatement.ToString(), loldclasslibrary.gcConn);
                // ODP.NET binds by position unless BindByName is set. With it, :pFirmNo and
                // :pInternalCode are matched to the parameters below by name, whatever order they
                // are added in.
                loAdapter.SelectCommand.BindByName = true;
                // A null firm number or internal code is bound as DBNull.Value rather than left
                // unbound, so the query still runs and then returns no rows.
                loAdapter.SelectCommand.Parameters.Add("pFirmNo", (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value);
                // cInternalCode is bound as passed, with no trimming or case change applied in
                // this method.
                loAdapter.SelectCommand.Parameters.Add("pInternalCode", (object)cInternalCode ?? DBNull.Value);
                // The adapter stays on loldclasslibrary.moDataadapter after the call and replaces
                // whatever was stored there before.
                loldclasslibrary.moDataadapter = loAdapter;
                // Fill leaves an already open connection open, so on success the caller still
                // holds an open connection in gcConn.
                int TotalCount = loldclasslibrary.moDataadapter.Fill(loclientdetails);
                lods.Tables.Add(loclientdetails);


                // An empty result counts as a failure here: the connection is closed and null is
                // returned. The success path leaves the connection open. A null firm number or
                // internal code always ends here, because a comparison with NULL matches no row.
                if (loclientdetails.Rows.Count == 0)
                {
                    // The State check guards Close. Even if the connection is no longer open, this
                    // branch still sets the message and returns null.
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    // This text does not tell an unknown internal code apart from a wrong firm
                    // number, because both produce zero rows.
                    loldclasslibrary.gcErrormessage = "Error in Fetching data";
                    return null;
                }
                

                // The success path also writes to gcErrormessage, for example "Records Retrived
                // :1" for one row. Only the return value tells success from failure.
                loldclasslibrary.gcErrormessage = "Records Retrived :" + loclientdetails.Rows.Count.ToString();


                // The caller owns the still-open connection from here and decides when to close
                // it. The table can hold more than one row when the client is mapped under several
                // companies.
                return loclientdetails;


            }
            catch (Exception ex)
            {
                // LineNumber stays 0 unless the stack trace ends in ":line N", which needs line
                // information to be present in the trace.
                int LineNumber = 0;
                // $ anchors at the end of the whole trace, so only a ':line N' at the very end can
                // pass this test. A trace without line information leaves LineNumber at 0.
                if (Regex.IsMatch(ex.StackTrace, @":line \d+$") == true)
                {
                    // This second test repeats the match and rejects only a match found at the
                    // very start of the trace.
                    if (Regex.Match(ex.StackTrace, @":line \d+$").Index > 0)
                    {
                        LineNumber = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf(@":line", 0) + 6));
                    }
                }


                // The message reads "Error in  function <exception message>", then a new line,
                // then " at function getremissierdetails in line number <n>".
                loldclasslibrary.gcErrormessage = "Error in  function " + ex.Message + Environment.NewLine + " at function " + MethodBase.GetCurrentMethod().Name + " in line number " + LineNumber;
                // The log entry carries the method name, stack trace, the message just built, firm
                // number, user id and the SQL text. The connection is not closed on this path.
                loldclasslibrary.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loldclasslibrary.gcErrormessage,
                loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid, lcSqlStatement.ToString());
                // This null matches the two guard paths and the empty-result path. The return
                // value alone does not show which one occurred; gcErrormessage tells them apart.
                return null;
            }
        }
        /// <summary>
        /// Same contract and same result columns as getremissierdetails. The query text differs
        /// only in line breaks and spacing, so a column or join change made in one method is not
        /// picked up by the other.
        /// </summary>
        public DataTable getremissier1details(string tcClientCode, string tcbranchcode, string cInternalCode,Ldcommon.ldclasslibrary loldclasslibrary)
        {
            // The guard order is the same as in getremissierdetails: connection state first, then
            // bitness, each returning null before any SQL is built.
            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Database Connection Not Opened";
                return null;

            }
            // A 32-bit process on a 64-bit OS is refused here too, and the caller's open
            // connection is closed before returning.
            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "To connect to Oracle Contoso DB Server 32 bit Connections are not supported.Contact Manage Nxt Helpdesk.";
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    // After this Close the caller must reopen gcConn before any further call,
                    // because the state guard above rejects a closed connection.
                    loldclasslibrary.gcConn.Close();
                }

                return null;

            }


            string lcDbSchema = string.Empty;
            StringBuilder lcSqlStatement = new StringBuilder();

            DataSet lods =new DataSet();
            // A fresh table is made on each call. Fill gives it one column per alias, including
            // the numbered copies for repeated aliases.
            DataTable loclientdetails = new DataTable();

            // Statement building, binding and Fill all sit inside this try, so any Oracle error
            // becomes a null return with a logged message.
            try
            {
                // The column order in the returned table follows this select list. Code that reads
                // columns by index depends on this method and getremissierdetails keeping the same
                // order.
                lcSqlStatement.Append("SELECT A.EASIEST_DEPOSITORY_CODE CH_CLIENT_CODE\n");
                lcSqlStatement.Append(", A.EASIEST_BRANCH_CODE CH_BRANCH_CODE\n");
                lcSqlStatement.Append(", A.EASIEST_DEPOSITORY_TYPE CH_DP_TYPE\n");
                // CH_INTERNAL_CODE is taken from B and, because of the WHERE filter, always equals
                // cInternalCode.
                lcSqlStatement.Append(", B.EASIEADD_INT_CODE CH_INTERNAL_CODE\n");
                lcSqlStatement.Append(", A.EASIEST_DEPOSITORY_DP_ID CH_DP_ID\n");
                lcSqlStatement.Append(", A.EASIEST_DEPOSITORY_CLIENT_ID  CH_CLIENT_ID\n");
                lcSqlStatement.Append(", A.EASIEST_DEPOSITORY_POA_FLAG AF_POA_FLAG\n");
                lcSqlStatement.Append(", A.EASIEST_DEPOSITORY_DUIS_ID  CH_UIN\n");
                lcSqlStatement.Append(", A.EASIEST_DEPOSITORY_NAME CI_ACCOUNT_NAME\n");
                lcSqlStatement.Append(", A.EASIEST_ADDR_ADDRESS1 AF_CONTACT_ADDRESS1\n");
                lcSqlStatement.Append(", A.EASIEST_ADDR_ADDRESS2 AF_CONTACT_ADDRESS2\n");
                lcSqlStatement.Append(", A.EASIEST_ADDR_ADDRESS3 AF_CONTACT_ADDRESS3\n"); 
                lcSqlStatement.Append(", A.EASIEST_COUNTRY_CODE I_COUNTRY_CODE\n");
                lcSqlStatement.Append(", A.EASIEST_STATE_CODE AF_STATE_CODE\n");
                lcSqlStatement.Append(", A.EASIEST_ADDR_CITY AC_BILL_CITY\n");
                lcSqlStatement.Append(", A.EASIEST_CITY_CODE AC_CITY_CODE\n");
                lcSqlStatement.Append(", A.EASIEST_ADDR_PIN AF_ZIP_CODE\n");
                lcSqlStatement.Append(", A.EASIEST_PAN_NO AC_PAN_NO\n");
                lcSqlStatement.Append(", A.EASIEST_CIN_NO AC_CIN_NO\n");
                lcSqlStatement.Append(", A.EASIEST_TAX_DEDUCTION_AT_SOURCE AC_TAX_DEDUCTION_AT_SOURCE\n");
                lcSqlStatement.Append(", A.EASIEST_EXEMPTION_NUMBER_U_S_195 AC_EXEMPTION_NUMBER_US_195\n");
                lcSqlStatement.Append(", A.EASIEST_MOBILE_NO AC_MOBILE_NO\n");
                lcSqlStatement.Append(", A.EASIEST_OFFICE_PHONE1 AC_OFFICE_PHONE1\n"); 
                lcSqlStatement.Append(", A.EASIEST_RESIDENCE_PHONE1 AC_RESIDENCE_PHONE1\n");
                lcSqlStatement.Append(", A.EASIEST_FAX_NO AC_FAX_NO\n");
                lcSqlStatement.Append(", A.EASIEST_E_MAIL_ID AC_E_MAIL_ID\n");
                lcSqlStatement.Append(", A.EASIEST_COMPANY_CATEGORY CH_COMPANY_CATEGORY\n"); 
                lcSqlStatement.Append(", A.EASIEST_SEBI_CATEGORY CH_SEBI_CATEGORY\n");
                lcSqlStatement.Append(", A.EASIEST_RESIDENT_STATUS AC_RESIDENT_STATUS \n");
                // C_REMISER_CODE comes from A, while the mapping table's code arrives separately
                // as AF_RTA_CODE.
                lcSqlStatement.Append(", A.EASIEST_REMISIER_CODE C_REMISER_CODE\n"); 
                lcSqlStatement.Append(", A.EASIEST_END_UNAPPROVED_VALIDATION ES_END_UNAPPROVED_VALIDATION\n");
                lcSqlStatement.Append(", A.EASIEST_BILL_END_FREQ CI_BILL_END_FREQ\n");
                lcSqlStatement.Append(", A.EASIEST_BILL_CYCLE_DATE CL_BILL_CYCLE_DATE\n");
                lcSqlStatement.Append(", A.EASIEST_ECS_TAX_FLAG AF_ECS_TAX_FLAG\n");
                lcSqlStatement.Append(", A.EASIEST_TAX_VATHLD_OVERALL_GEN1 AF_VATHLD_OVERALL_GEN1\n");
                lcSqlStatement.Append(", A.EASIEST_SVCTX_ADMIN_OVERALL_GEN4 AF_SVCTX_ADMIN_OVERALL_GEN4\n");
                lcSqlStatement.Append(", A.EASIEST_SVCTXH_EDU_OVERALL_GEN5 CE_SVCTXH_EDU_OVERALL_GEN5\n"); 
                lcSqlStatement.Append(", A.EASIEST_DAILY_STATEMENT_BY_EMAIL AG_DAILY_STATEMENT_BY_EMAIL\n");
                lcSqlStatement.Append(", A.EASIEST_BANK_NAME AC_BANK_NAME\n");
                lcSqlStatement.Append(", A.EASIEST_BANK_BRANCH AC_BANK_BRANCH\n");
                lcSqlStatement.Append(", A.EASIEST_BANK_BRANCH_CODE AC_BANK_BRANCH_CODE\n");
                lcSqlStatement.Append(", A.EASIEST_BANK_ACCOUNT AC_BANK_ACCOUNT\n");
                lcSqlStatement.Append(", A.EASIEST_ACCOUNT_TYPE AC_ACCOUNT_TYPE\n"); 
                lcSqlStatement.Append(", A.EASIEST_L1COMM_INC_FLAG AF_L1COMM_INC_FLAG\n");
                lcSqlStatement.Append(", A.EASIEST_L1COMM_INC_PERIOD AC_L1COMM_INC_PERIOD\n");
                lcSqlStatement.Append(", A.EASIEST_L1COMM_SLAB1_AMT AC_L1COMM_SLAB1_AMT\n");
                lcSqlStatement.Append(", A.EASIEST_L1COMM_SLAB2_AMT AC_L1COMM_SLAB2_AMT\n"); 
                lcSqlStatement.Append(", A.EASIEST_L1COMM_SLAB3_AMT AC_L1COMM_SLAB3_AMT\n");
                lcSqlStatement.Append(", A.EASIEST_L1COMM_SLAB4_AMT AC_L1COMM_SLAB4_AMT\n");
                lcSqlStatement.Append(", A.EASIEST_L1COMM_SLAB1_ACT AC_L1COMM_SLAB1_ACT\n");
                lcSqlStatement.Append(", A.EASIEST_L1COMM_SLAB2_ACT AC_L1COMM_SLAB2_ACT\n"); 
                lcSqlStatement.Append(", A.EASIEST_L1COMM_SLAB3_ACT AC_L1COMM_SLAB3_ACT\n");
                lcSqlStatement.Append(", A.EASIEST_L1COMM_SLAB4_ACT AC_L1COMM_SLAB4_ACT\n");
                lcSqlStatement.Append(", A.EASIEST_L1COMM_MAX_AMT AC_L1COMM_MAX_AMT\n");
                lcSqlStatement.Append(", A.EASIEST_L1FEE_GRACE_PERIOD AC_L1FEE_GRACE_PERIOD\n");
                // This alias drops the L1 from the source name (AC_ANNUAL_MAINT_CHARGE), while the
                // L2 counterpart keeps it (AC_L2ANNUAL_MAINT_CHARGE).
                lcSqlStatement.Append(", A.EASIEST_L1ANNUAL_MAINT_CHARGE AC_ANNUAL_MAINT_CHARGE\n");
                lcSqlStatement.Append(", A.EASIEST_L1ACAT_FEE AC_ACAT_FEE\n");
                lcSqlStatement.Append(", A.EASIEST_L1DEMAT_DEBIT_FEE AC_DMAT_DEBIT_FEE\n");
                lcSqlStatement.Append(", A.EASIEST_L1REMAT_FEE  AC_REMAT_FEE\n");
                lcSqlStatement.Append(", A.EASIEST_L1DEMAT_CREDIT_FEE AC_DMAT_CREDIT_FEE\n"); 
                lcSqlStatement.Append(", A.EASIEST_L1DEMAT_REJECT_FEE AC_DMAT_REJECT_FEE\n");
                lcSqlStatement.Append(", A.EASIEST_L1DEMAT_INV_FEE AC_DMAT_INV_FEE\n");
                lcSqlStatement.Append(", A.EASIEST_L1ATIP_INVESTOR_CHRG AC_ATIP_INVESTOR_CHRG\n"); 
                lcSqlStatement.Append(", A.EASIEST_L1GST_ON_RMS AC_GST_ON_RMS\n");
                lcSqlStatement.Append(", A.EASIEST_L1PAYOUT_PROCESS_FREQ ACL1PAYOUT_PROCESS_FREQ\n");
                lcSqlStatement.Append(", A.EASIEST_L1DPIN_CHARGEABLE AC_DPIN_CHARGEABLE\n");
                lcSqlStatement.Append(", A.EASIEST_L1DPIN_AMOUNT AC_DPIN_AMOUNT\n");
                lcSqlStatement.Append(", A.EASIEST_L1POA_FEE AC_POA_FEE\n");
                lcSqlStatement.Append(", A.EASIEST_RUIN_FEE AC_RUIN_FEE\n"); 
                // Extra spaces between a source column and its alias do not change the alias.
                lcSqlStatement.Append(", A.EASIEST_L1RUIN_GENERATION_FEE  AC_RUIN_GENERATION_FEE\n");
                lcSqlStatement.Append(", A.EASIEST_DEPOSITORY_CHARGE_METHOD AC_DEPOSITORY_CHARGE_METHOD\n");
                lcSqlStatement.Append(", A.EASIEST_BCOM_INDEMINITY_AMOUNT AC_BCOM_INDEMINITY_AMOUNT\n");
                lcSqlStatement.Append(", A.EASIEST_EMAIL_NOTIFY_DEALINGS E_ALLTRSFLAG\n");
                lcSqlStatement.Append(", A.EASIEST_ALL_TRXN_SHORT_MSG_FALG SMS_ALLTRSFLAG\n");
               
                lcSqlStatement.Append(", A.EASIEST_UNAPPROVED_VALIDATION UNAPPROVED_DEBIT_FREEZ_CHECK\n");
                lcSqlStatement.Append(", A.EASIEST_ACCOUNT_FREEZE_TILL_DT ACCOUNT_FREEZE_TILL_DATE\n");
                lcSqlStatement.Append(", A.EASIEST_EFFECTIVE_DATA_ENTRY AC_EFFECTIVE_DATA_ENTRY\n");
                lcSqlStatement.Append(", A.EASIEST_OPEN_DATE  OPEN_DATE,A.EASIEST_CHECK_UINNO_DUPLICATE AC_CHECK_UINNO_DUPLICATE\n");
                lcSqlStatement.Append(", A.EASIEST_VALIDATE_MOBILE_EMAIL AC_VALIDATE_MOBILE_EMAIL\n");
                lcSqlStatement.Append(", A.EASIEST_STATUS  DI_STATUS,A.EASIEST_DEACTIVATED_DATE  AC_DEACTIVATED_DATE\n");
                lcSqlStatement.Append(", A.EASIEST_DEACTIVATED_BY AC_DEACTIVATED_BY,A.EASIEST_GL_INTERFACE AC_GL_INTERFACE\n");
                lcSqlStatement.Append(", A.EASIEST_COST_CENTER_NO AC_COST_CENTER_NO,A.EASIEST_CHK_DUPLICATE_IN_PAN AC_CHK_DUPLICATE_IN_PAN\n");
                // The five placeholders that getremissierdetails puts on one line are split one
                // per fragment here, and each still returns DBNull.
                lcSqlStatement.Append(", '' AS AC_PRUDEBTAILID\n"); 
                lcSqlStatement.Append(", '' AS RPTTIMEH\n");
                lcSqlStatement.Append(", '' AS RPTTIMEM\n");
                lcSqlStatement.Append(", '' AS RPTTIMEID\n"); 
                lcSqlStatement.Append(", '' AS RPTFREQ\n");
                lcSqlStatement.Append(", A.EASIEST_HOLD_MSG_FLAG AH_HOLD_MSG_FLAG\n");
                lcSqlStatement.Append(", A.EASIEST_MSG_DEACT_FLAG AC_MSG_DEACT_FLAG\n");
                // This repeats AC_DEPOSITORY_CHARGE_METHOD, so Fill names the second column
                // AC_DEPOSITORY_CHARGE_METHOD1.
                lcSqlStatement.Append(", A.EASIEST_DEPOSITORY_CHARGE_METHOD AC_DEPOSITORY_CHARGE_METHOD\n"); 
                lcSqlStatement.Append(", A.EASIEST_DEPOSITORY_CHARGE_IN_ADVANCE AC_DEPOSITORY_CHARGE_IN_ADVANCE\n");
                lcSqlStatement.Append(", A.EASIEST_PROFLRD_MONTH_CHG AC_PROFLRD_MONTH_CHG\n");
                lcSqlStatement.Append(", A.EASIEST_PROFLRD_1197_ON_BK11 AC_PROFLRD_1197_ON_BK11\n");
                lcSqlStatement.Append(", A.EASIEST_L1DEMAT_CREDIT_NSDL_RPT_FEE AC_DMAT_CREDIT_NSDL_RPT_FEE\n");
                lcSqlStatement.Append(", A.EASIEST_L2COMM_INC_PERIOD AC_L2COMM_INC_PERIOD\n");
                lcSqlStatement.Append(", A.EASIEST_L2ANNUAL_MAINT_CHARGE AC_L2ANNUAL_MAINT_CHARGE\n"); 
                lcSqlStatement.Append(", A.EASIEST_L2DMAT_DEBIT_FEE AC_L2DMAT_DEBIT_FEE\n");
                lcSqlStatement.Append(", A.EASIEST_L2DMAT_REJECT_FEE AC_L2DMAT_REJECT_FEE\n");
                lcSqlStatement.Append(", A.EASIEST_L2ACAT_FEE AC_L2ACAT_FEE\n");
                lcSqlStatement.Append(", A.EASIEST_L2GST_ON_RMS AC_L2GST_ON_RMS\n"); 
                lcSqlStatement.Append(", A.EASIEST_L2PAYOUT_PROCESS_FREQ AC_L2PAYOUT_PROCESS_FREQ\n");
                lcSqlStatement.Append(", A.EASIEST_L2RUIN_GENERATION_FEE AC_L2RUIN_GENERATION_FEE\n");
                lcSqlStatement.Append(", A.EASIEST_REMIT_SINGLE_SKIPPED AC_REMIT_SINGLE_SKIPPED\n");
                lcSqlStatement.Append(", A.EASIEST_MAX_ALLOWED_AMOUNT AC_MAX_ALLOWED_AMOUNT\n");
                lcSqlStatement.Append(", A.EASIEST_CREATION_TIME DI_CREATION_TIME \n"); 
                lcSqlStatement.Append(", A.EASIEST_DEPOSITORY_CHARGE_ON_FOLIO_LEVEL AC_DEPOSITORY_CHARGE_ON_FOLIO_LEVEL\n");
                lcSqlStatement.Append(", A.EASIEST_PROFLRD_TIME_MODEL AC_PROFLRD_TIME_MODEL\n");
                lcSqlStatement.Append(", A.EASIEST_PROFLRD_ALTER_SCRIP AC_PROFLRD_ALTER_SCRIP\n");
                lcSqlStatement.Append(", A.EASIEST_L1DEMAT_CA_FEE AC_DEMAT_CA_FEE\n");
                lcSqlStatement.Append(", A.EASIEST_REMARKS AC_REMARKS\n"); 
                lcSqlStatement.Append(", A.EASIEST_ACTIVATE_ON_CLOSING_BAL AC_ACTIVATE_ON_CLOSING_BAL\n");
                // CL_BRANCHCODEID is written without the AS keyword while the next placeholder
                // uses it. Both are valid Oracle alias forms and give the same column name.
                lcSqlStatement.Append(", '' CL_BRANCHCODEID\n"); 
                lcSqlStatement.Append(", '' AS CI_CONTACT_PERSON\n");
                lcSqlStatement.Append(", A.EASIEST_TRANSACTION_TYPE AC_TRANSACTION_TYPE\n"); 
                lcSqlStatement.Append(", A.EASIEST_BANK_AC_TYPE AC_BANK_AC_TYPE\n");
                lcSqlStatement.Append(", A.EASIEST_OCCUPATION_CODE AC_OCCUPATION_CODE\n");
                lcSqlStatement.Append(", A.EASIEST_WHEN_TO_SETTLE AC_WHEN_TO_SETTLE\n"); 
                lcSqlStatement.Append(", A.EASIEST_STAMP_DUTY AC_STAMP_DUTY\n");
                lcSqlStatement.Append(", A.EASIEST_L1VAL_CODE AC_L1VAL_CODE\n");
                lcSqlStatement.Append(", A.EASIEST_L2VAL_CODE AC_L2VAL_CODE\n");
                lcSqlStatement.Append(", A.EASIEST_L3VAL_CODE AC_L3VAL_CODE\n"); 
                lcSqlStatement.Append(", A.EASIEST_L1FEE_CODE AC_L1FEE_CODE\n");
                lcSqlStatement.Append(", A.EASIEST_L2FEE_CODE AC_L2FEE_CODE\n");
                lcSqlStatement.Append(", A.EASIEST_L3FEE_CODE AC_L3FEE_CODE\n"); 
                lcSqlStatement.Append(", A.EASIEST_L1GST_CATEGORY AC_L1GST_CATEGORY\n");
                lcSqlStatement.Append(", A.EASIEST_L2GST_CATEGORY AC_L2GST_CATEGORY\n"); 
                lcSqlStatement.Append(", A.EACPINST_L3GST_CATEGORY AC_L3GST_CATEGORY\n");
                lcSqlStatement.Append(", A.EASIEST_EMAIL_NOTIFY_MARGINS AC_EMAIL_NOTIFY_MARGINS\n");
                lcSqlStatement.Append(", A.EASIEST_FEE_CALC_FLAG AC_FEE_CALC_FLAG\n");
                lcSqlStatement.Append(", A.EASIEST_RUIN_FEE_ACTIVATION AC_RUIN_FEE_ACTIVATION\n");
                lcSqlStatement.Append(", A.EASIEST_STOP_BILLING AC_STOP_BILLING\n"); 
                lcSqlStatement.Append(", A.EASIEST_ENHANCE_SUPP1 AC_ENHANCE_SUPP1\n");
                lcSqlStatement.Append(", A.EASIEST_ENHANCE_SUPP2 AC_ENHANCE_SUPP2\n"); 
                // The ENHANCE_SUPP series jumps from SUPP2 to SUPP13 here, matching the list in
                // getremissierdetails.
                lcSqlStatement.Append(", A.EASIEST_ENHANCE_SUPP13 AC_ENHANCE_SUPP13\n");
                lcSqlStatement.Append(", A.EASIEST_ENHANCE_SUPP14 AC_ENHANCE_SUPP14\n"); 
                lcSqlStatement.Append(", A.EASIEST_ENHANCE_SUPP15 AC_ENHANCE_SUPP15\n");
                lcSqlStatement.Append(", A.EASIEST_ENHANCE_SUPP16 AC_ENHANCE_SUPP16\n"); 
                lcSqlStatement.Append(", A.EASIEST_ENHANCE_SUPP17 AC_ENHANCE_SUPP17\n");
                lcSqlStatement.Append(", A.EASIEST_ENHANCE_SUPP18 AC_ENHANCE_SUPP18\n");
                lcSqlStatement.Append(", A.EASIEST_ENHANCE_SUPP19 AC_ENHANCE_SUPP19\n");
                lcSqlStatement.Append(", A.EASIEST_ENHANCE_SUPP20 AC_ENHANCE_SUPP20\n"); 
                lcSqlStatement.Append(", A.EASIEST_ENHANCE_SUPP21 AC_ENHANCE_SUPP21\n");
                lcSqlStatement.Append(", A.EASIEST_ENHANCE_SUPP22 AC_ENHANCE_SUPP22\n"); 
                lcSqlStatement.Append(", A.EASIEST_ENHANCE_SUPP23 AC_ENHANCE_SUPP23\n");
                lcSqlStatement.Append(", A.EASIEST_ENHANCE_SUPP24 AC_ENHANCE_SUPP24\n");
                lcSqlStatement.Append(", A.EASIEST_ENHANCE_SUPP25 AC_ENHANCE_SUPP25\n"); 
                lcSqlStatement.Append(", A.EASIEST_L1DEMAT_ASLA_DEBIT_FEE AC_L1DEMAT_ASLA_DEBIT_FEE\n"); 
                lcSqlStatement.Append(", A.EASIEST_IMPLICIT_DROP_PER AC_IMPLICIT_DROP_PER\n");
                lcSqlStatement.Append(", A.EASIEST_CREDIT_RATING_AGENCY AC_CREDIT_RATING_AGENCY\n"); 
                lcSqlStatement.Append(", A.EASIEST_INTRODUCER_CLIENT_CODE AC_INTRODUCER_CLIENT_CODE\n");
                lcSqlStatement.Append(", A.EASIEST_INTRODUCER_TYPE AC_INTRODUCER_TYPE\n");
                lcSqlStatement.Append(", A.EASIEST_INTRODUCER_DP_TYPE AC_INTRODUCER_DP_TYPE\n");
                // This fragment still holds two items, unlike most in this method, so the comma
                // between them must stay inside the string.
                lcSqlStatement.Append(", A.EASIEST_INTRODUCER_DP_ID AC_INTRODUCER_DP_ID, A.EASIEST_INTRODUCER_CLIENT_ID AC_INTRODUCER_CLIENT_ID\n");
             
                 
                lcSqlStatement.Append(", A.EASIEST_DEFAULT_LEDGER_NAME AC_DEFAULT_LEDGER_NAME\n");
                // Both flags are placeholders with no source column, so their values are always
                // DBNull.
                lcSqlStatement.Append(", '' AS IDTMFLAG,   '' AS INVSTMTFLAG\n"); 
                lcSqlStatement.Append(", A.EASIEST_UNAPPROVED_DEBIT_FREEZE AC_UNAPPROVED_DEBIT_FREEZE\n");
                lcSqlStatement.Append(", A.EASIEST_TAX_STATUS AC_TAX_STATUS\n");
                lcSqlStatement.Append(", A.EASIEST_TAX_RESIDENT_COUNTRY AC_TAX_RESIDENT_COUNTRY\n");
                lcSqlStatement.Append(", A.EASIEST_PLACE_OF_BIRTH AC_PLACE_OF_BIRTH\n"); 
                lcSqlStatement.Append(", A.EASIEST_COUNTRY_OF_BIRTH AC_COUNTRY_OF_BIRTH\n");

                lcSqlStatement.Append(", A.EASIEST_STATE_OF_BIRTH AC_STATE_OF_BIRTH \n");
                lcSqlStatement.Append(", A.EASIEST_DATE_INFORMATION_RECIEVED AC_DATE_INFORMATION_RECIEVED \n");
                // From here, pairs of items share fragments again. The spaces before the commas do
                // not affect parsing.
                lcSqlStatement.Append(", A.EASIEST_OTHER_NAME AC_OTHER_NAME , A.EASIEST_DATE_OF_BIRTH AC_DATE_OF_BIRTH \n");
                lcSqlStatement.Append(", A.EASIEST_SPOUSE_NAME AC_SPOUSE_NAME , A.EASIEST_FATHER_NAME AC_FATHER_NAME \n");
                lcSqlStatement.Append(", A.EASIEST_OR_CO_APPLICANT_NAME AC_OR_CO_APPLICANT_NAME , A.EASIEST_NAME_OF_GUARDIAN AC_NAME_OF_GUARDIAN\n");
                lcSqlStatement.Append(", A.EASIEST_INCOME_RANGE AC_INCOME_RANGE , A.EASIEST_NET_WORTH_AS_ON_DATE AC_NET_WORTH_AS_ON_DATE \n");
                // The second AC_NET_WORTH_AS_ON_DATE arrives as AC_NET_WORTH_AS_ON_DATE1, carrying
                // the same source value as the first.
                lcSqlStatement.Append(", A.EASIEST_MOTHERS_MAIDEN_NAME AC_MOTHERS_MAIDEN_NAME, A.EASIEST_NET_WORTH_AS_ON_DATE AC_NET_WORTH_AS_ON_DATE \n");
                lcSqlStatement.Append(", A.EASIEST_CKYC_NO AC_CKYC_NO , A.EASIEST_KYC_VERIFICATION_PROOF AC_KYC_VERIFICATION_PROOF \n");
                lcSqlStatement.Append(", A.EASIEST_EXECUTED_ON AC_EXECUTED_ON , A.EASIEST_EXECUTED_AT AC_EXECUTED_AT\n");
                lcSqlStatement.Append(", A.EASIEST_EXECUTED_BY AC_EXECUTED_BY , A.EASIEST_LIVE_PHOTO AC_LIVE_PHOTO \n");
                lcSqlStatement.Append(", A.EASIEST_LIVE_ID_PROOF AC_LIVE_ID_PROOF , A.EASIEST_POST_OFFICE_BOX_NUMBER AC_POST_OFFICE_BOX_NUMBER \n");



                // Unlike getremissierdetails, these placeholders carry the AS keyword, but the
                // resulting column names are the same.
                lcSqlStatement.Append(", '' AS AZ_ANGEL_CODE\n"); 
                lcSqlStatement.Append(", '' AS AZ_UPDATE_FLAG\n");
                lcSqlStatement.Append(", A.EASIEST_CLI_ADD3 AC_CLI_ADD3 \n");


                // This fragment has no trailing space. The leading space of the FROM fragment
                // keeps the alias and the keyword apart.
                lcSqlStatement.Append(",mref.remremcode AF_RTA_CODE");

                lcSqlStatement.Append(" FROM EASIEST_MST_DEMAT_HOLDING_COMMON A WITH (NOLOCK) ");
                // B is joined to A by a comma, so the A-to-B pairing is made only by the (+)
                // conditions at the end of the WHERE clause.
                lcSqlStatement.Append(",EASIEST_MST_DEMAT_ADDITIONAL B WITH (NOLOCK) ");
                // The LEFT OUTER JOIN attaches to B, the table just before it, so its ON clause
                // refers to b.easieadd_int_code rather than to any column of A.
                lcSqlStatement.Append("left OUTER JOIN EASIEST_MST_DP_REMISIER_MAPPING MREF WITH (NOLOCK) on MREF.REMCLTCODE=b.easieadd_int_code ");
                // The same latest-fromdate rule per remcompany_code as in getremissierdetails
                // applies, so a client mapped under two companies comes back as two rows.
                lcSqlStatement.Append("and MREF.fromdate IN (SELECT max(fromdate) FROM EASIEST_MST_DP_REMISIER_MAPPING WITH (NOLOCK) WHERE remcompany_code = MREF.remcompany_code and REMCLTCODE=b.easieadd_int_code) ");
                // The firm scope comes from the shared object's gcFirmnumber, read when the
                // parameter is created below.
                lcSqlStatement.Append("WHERE A.EASIEST_FIRM_NO = :pFirmNo ");
                     // Because this filters on a column of B, A rows without a matching B row are
                     // dropped despite the (+) markers that follow.
                     lcSqlStatement.Append(" AND  B.EASIEADD_INT_CODE = :pInternalCode ");
                                     // The depository code and the firm number together pair an A
                                     // row with a B row.
                                     lcSqlStatement.Append("AND A.EASIEST_DEPOSITORY_CODE = B.EASIEADD_DEPOSITORY_CODE(+) ");
                                     lcSqlStatement.Append("AND A.EASIEST_FIRM_NO = B.EASIEADD_FIRM_NO(+) "); 
                       
                  

                // Only the two bind parameters carry caller values, and the SQL text is the same
                // on every call.
                OracleDataAdapter loAdapter = new OracleDataAdapter(lcSqlStatement.ToString(), loldclasslibrary.gcConn);
                // Binding by name ties :pFirmNo and :pInternalCode to the parameters below
                // regardless of the order they are added in.
                loAdapter.SelectCommand.BindByName = true;
                // gcFirmnumber is read once, here, when the parameter is made. Changing it on the
                // shared object after this line does not affect the query.
                loAdapter.SelectCommand.Parameters.Add("pFirmNo", (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value);
                loAdapter.SelectCommand.Parameters.Add("pInternalCode", (object)cInternalCode ?? DBNull.Value);
                // Two statements share this line: the adapter is stored on moDataadapter, then
                // filled. Fill leaves the open connection open on success.
                loldclasslibrary.moDataadapter = loAdapter;int TotalCount = loldclasslibrary.moDataadapter.Fill(loclientdetails);
                lods.Tables.Add(loclientdetails);


                // As in getremissierdetails, zero rows closes the connection and returns null with
                // "Error in Fetching data".
                if (loclientdetails.Rows.Count ==0)
                {
                    // Closing here means that a lookup for an unknown client also ends the
                    // caller's connection.
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    // The text is the same as the empty-result message in getremissierdetails, so
                    // the message alone does not show which method ran.
                    loldclasslibrary.gcErrormessage = "Error in Fetching data";
                    return null;
                }
                

                // gcErrormessage carries the row count on success too, so callers must check the
                // return value for null.
                loldclasslibrary.gcErrormessage = "Records Retrived :" + loclientdetails.Rows.Count.ToString();


                // On return the caller holds an open connection, the filled table, and the adapter
                // from this call on moDataadapter.
                return loclientdetails;


            }
            catch (Exception ex)
            {
                // The line-number extraction is the same as in getremissierdetails, whose catch
                // block carries a worked example.
                int LineNumber = 0;
                if (Regex.IsMatch(ex.StackTrace, @":line \d+$") == true)
                {
                    if (Regex.Match(ex.StackTrace, @":line \d+$").Index > 0)
                    {
                        // This skips the six characters of ':line ' after the first occurrence and
                        // converts the remaining text to an int.
                        LineNumber = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf(@":line", 0) + 6));
                    }
                }


                // MethodBase reports getremissier1details here, which keeps log entries from the
                // two methods apart.
                loldclasslibrary.gcErrormessage = "Error in  function " + ex.Message + Environment.NewLine + " at function " + MethodBase.GetCurrentMethod().Name + " in line number " + LineNumber;
                // WriteToErrorLog receives the same six values as in getremissierdetails, with
                // this method's name in the first argument.
                loldclasslibrary.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loldclasslibrary.gcErrormessage,
                loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid, lcSqlStatement.ToString());
                // Every failure path returns null, and callers tell the causes apart through
                // gcErrormessage.
                return null;
            }
        }
    }
}
