/*
 * Reads client data for the current firm and saves edited client address, banking and depository
 * details. The constructor stores the user and then opens the Database from it. Each read method
 * builds Oracle SQL text, creates a command, adds cursor parameters through DBHelper, fills a
 * DataSet and disposes the command in a finally block. GetAddClientBill and GetClientAddress
 * inline the user's firm number. GetClientAddress and GetAddressDetails write an option-history
 * entry through dalLDClassLibrary before touching data. The read methods let exceptions reach the
 * caller, while GetAddressDetails returns either "SUCCESS" or the exception message.
 */
namespace DAL
{
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Data.SqlClient;
    using System.Diagnostics;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using Model;
    using Ldcommon;

    /// <summary>
    /// This class implements the data access layer logic for client additional address modification.
    /// </summary>
    public class dalCliaddmodification : DalDispose
    {
        /// <summary>
        /// Stores the LudBusiness database reference
        /// </summary>
        private Database vLudProcessingDB;
        /// <summary>
        /// Stores the UServerUserObj object
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser vUServerUserObj;
        private string vUStrErrorMsg;
        ldclasslibrary vLdClassLibrary = null;
        /// <summary>
        /// To initialize the local variables.
        /// </summary>
        /// <param name="vCurrUserObj">The user details</param>
        public dalCliaddmodification(modUser vCurrUserObj)
        {
          vLdClassLibrary = new ldclasslibrary();
            // CurrUserObj must be set before DBHelper.GetDatabase because the database is chosen
            // from this user. With the two lines swapped, the lookup would receive null, since the
            // backing field starts as null.
            CurrUserObj = vCurrUserObj;
            vLudProcessingDB = DBHelper.GetDatabase(CurrUserObj);
        } //End dalCliaddmodification()
        /// <summary>
        /// End a get/set on he user object property
        /// </summary>
        /// <value>To get/set the CurrUserObj object to be associated to the vUServerUserObj variable.</value>
        private modUser CurrUserObj
        {
            get
            {
                return this.vUServerUserObj;
            }

            set
            {
                this.vUServerUserObj = value;
            } //End set
        }

        /// <summary>
        /// Doubles the single quotes of a value placed inside a SQL string literal.
        /// </summary>
        /// <param name="vValue">The value</param>
        /// <returns>return result</returns>
        private static string EscapeSqlLiteral(string vValue)
        {
            // Null becomes an empty string, then each single quote is doubled, so a quote inside
            // the value stays part of the surrounding '...' literal. For example, AB'C becomes
            // AB''C.
            return (vValue ?? string.Empty).Replace("'", "''");
        }

        /// <summary>
        /// To Get Addclient Bill details
        /// </summary>
        /// <param name="ccliencode">client code</param>
        /// <returns>return result</returns>
        public DataSet GetAddClientBill(string ccliencode)
        {
            // Returns the billing, grouping, margin and settlement settings of one client from
            // mst_client, limited to the current user's firm. Initconnection runs before the try,
            // so if it fails there is no command to dispose. Query failures also propagate, after
            // the finally block disposes the command. A null or empty client code becomes '' in
            // the SQL, which Oracle compares as null, so the result table has no rows.
            DataSet vDataSet = new DataSet();
            DbCommand vDbCommandWrapper = null;
            string vUStrSqlQuery = string.Empty;
            ldclasslibrary vClassLibrary = new ldclasslibrary();
            DBConnection.Initconnection(CurrUserObj, vClassLibrary, "");
            try
            {
                #region QueryString
                vUStrSqlQuery = @"select mst_refno,MST_CLIENT1_CODE,MST_CLIENT_TYPE,MST_CLIENT_CATEGORY1,MST_CLIENT_CATEGORY2, " +
                                 "MST_CLIENT_CATEGORY3,MST_CLIENT_CATEGORY4,MST_CLIENT_CATEGORY5,MST_CLIENT_CATEGORY6, " +
                                 "MST_CLIENT_CATEGORY7,MST_CLIENT_CATEGORY8,MST_CLIENT_CATEGORY9,MST_ADDRESS_REQUIRED, " +
                                 "MST_BILLING_REQUIRED,MST_CLIENT_SEQUENCE_FREQ,MST_CLIENT_SEQUENCE,MST_BROUP_LINK, " +
                                 "MST_TAXZONE_CODE,MST_COMCLIENT_CLASS,MST_BRKSLAB_CODE,MST_STTSLAB_CODE,MST_CASHTRADE_YN, " +
                                 "MST_DERIVATIVETRADE_YN,MST_PRINTBROK_YN,MST_JEGENER_YN,MST_PRINTBOOK_YN,MST_INFOSERVICES_YN, " +
                                 "MST_MARGINTRADE_YN,MST_CALCMARGIN_YN,MST_CLIENT_BILLAMT,MST_CURRENCY_CODE,MST_CLIENT_BILLTAX, " +
                                 "MST_BILLCALC_AMOUNT,MST_BRANCH_CODE,MST_REMISIER_CODE,MST_SUBBROKER_CODE, " +
                                 "MST_DEPUTINGAGENT,Mst_Franchisee_Code,MST_TRADER,MST_TRADER_SPLITUP,MST_DAM_DEALER,MST_DAMD_SPLITUP, " +
                                 "MST_PENALCHG_READY,MST_PENALCHG_RETAIL,MST_PENALCHG_DERIVATIVES, " +
                                 "MST_AUTHORISED_PERSON,MST_COMPETITORBRK_CODE,MST_EXTERNALREF_NO,MST_GROUP_FLAG, " +
                                 "MST_GROUP_CODE,MST_GROUP_BROK_CODE,MST_GROUP_SUBBROK_CODE,MST_GROUP_CLIENT_BROK,MST_NEWS_FEED, " +
                                 "MST_DERIV_GROUP_CODE,MST_DERIV_GROUP_BROK,MST_DERIV_GROUP_SUBBROK,MST_DERIVGROUP_CLIENT_BROK, " +
                                 "MST_CASH_GROUP_CODE,MST_CASHGROUP_CLIENT_BROK,MST_BILLFOR_ZERO,MST_INSTRUMENT, " +
                                 "MST_DEPOSITORY_CODE,MST_PAYOUT_METHOD,MST_CLEARBANK_CODE,MST_DAYS_COVERED,MST_CASHLIMIT_AMOUNT, " +
                                 "MST_CONSIDERAS,MST_SPOT_MARGIN,MST_COLLECT_MARGIN,mst_Collect_MarginSL,MST_FINE_MARGIN_REQD, " +
                                 "MST_MTM_MARGIN_REQD,MST_INTERNAL_GROUPING_YN,MST_COLLATERAL_YN,MST_CHARGE_PAYMENT_LEVEL, " +
                                 "MST_ACC_COLLECTION_SINGLECLIENT,MST_ACC_COLLECTION_GROUPCLIENT, " +
                                 "MST_ACC_COLLECTION_BRANCH,MST_ACC_COLLECTION_REMISIER,MST_ACC_COLLECTION_SUBBROKER, " +
                                 "MST_ACC_COLLECTION_ALL,MST_OPENITEM_AGEINGSTART,MST_OPENITEM_RECONCILEFROM,MST_OPENITEM_RECONCILETO, " +
                                 "MST_OPENITEM_INTERVAL,MST_UNASSIGNEDRECEIPT_DAYS,MST_UNASSIGNEDPAYMENT_DAYS," +
                                 "MST_TURNOVER_SLAB1,MST_BROK_FREQUENCY_CODE,MST_BROK_SETTLMENT_ACTIVITY,MST_BILL_SETTLEMENT_acticity, " +
                                 "MST_BILL_PAY_FREQUENCY " +
                                 "from mst_client where MST_FIRM_NUMBER = " + CurrUserObj.FirmNumber;

                vUStrSqlQuery += " and MST_CLIENT1_CODE  = '" + EscapeSqlLiteral(ccliencode) + "'";
                #endregion


                vDbCommandWrapper = vLudProcessingDB.GetSqlStringCommand(vUStrSqlQuery);
                // Two unnamed cursor parameters are added through DBHelper before execution, as in
                // GetClientAddress.
                DBHelper.AddCursor(ref vDbCommandWrapper);
                DBHelper.AddCursor(ref vDbCommandWrapper);
                vDataSet = vLudProcessingDB.ExecuteDataSet(vDbCommandWrapper);
            }
            finally
            {
                if (vDbCommandWrapper != null) vDbCommandWrapper.Dispose();
            }

            return vDataSet;
        }

        /// <summary>
        /// To Get Clientaddress details
        /// </summary>
        /// <param name="vRecordnumber">Nullable</param>
        /// <param name="AllRecords">bool record</param>
        /// <param name="ccliencode">string clientcode</param>
        /// <param name="Count">count</param>
        /// <returns>return result</returns> 
        public DataSet GetClientAddress(int? vRecordnumber, Boolean AllRecords, string ccliencode, out int Count)
        {
            // Returns address, phone, state and depository-state columns for the current firm's
            // clients. When AllRecords is true it returns every client narrowed by the
            // login-operator filter; otherwise it returns the one client code given.
            DataSet vDataSet = new DataSet();
            DbCommand vDbCommandWrapper = null;
            string vUStrSqlQuery = string.Empty;

            ldclasslibrary vClassLibrary = new ldclasslibrary();
            DBConnection.Initconnection(CurrUserObj, vClassLibrary, "");
            try
            {
                // An out parameter must be assigned before a normal return; no later step changes
                // it.
                Count = 0;
                if (AllRecords)
                {
                    #region newqrystring
                    // MST_CLIENT is inner-joined to MST_STATE for the state name, so a client
                    // whose MST_STATE has no match there is left out. The left outer join adds
                    // depository details from a UNION of three firm-filtered sources:
                    // TABCDSL_CDSLDP joined to TABSDSDPOCODE, the VW_CDSL_DP_DETAILS view, and
                    // TABCDSL_NSDLDPMASTER. Clients without such a row still appear, with nulls in
                    // those columns. In a UNION the result column names come from the first
                    // SELECT, so aliases in later branches rename nothing.
                    vUStrSqlQuery = @"select MST_CLIENT_CODE Client_Code,MST_COMMON_NAME Common_Name,MST_ADDRESS1 Address1,MST_ADDRESS2 Address2,MST_ADDRESS3 Address3," +
                                    "  MST_POSTAL_CODE Postal_Code,ST_DESCRIPTION State,MST_PINCODE Pincode,MST_CITY City,Mst_Country Country,MST_COMM_PH1 Comm_Ph1,MST_COMM_PH2 Comm_Ph2," +
                                    "MST_COMM_PH3 Comm_Ph3,MST_XEROXRECEIPT_NO XeroxRe,MST_MOBILE MOBILE,ST_DESCRIPTION_nps,ST_DESCRIPTION_ifsc,MST_LEAD_CODE From MST_CLIENT Inner Join MST_STATE on MST_CLIENT.MST_STATE = ST_CODE" +
                                    "  left outer join (" +
                                    "select * from (" +
                                    "select TABSDSDPOCODE_DPID  As DPID_nps,TABSDSDPOCODE_DPAC  As DPAC_nps, m1.ST_CODENPS1 AS CLIENTSTATECODE_nps, m2.ST_DESCRIPTION ST_DESCRIPTION_nps , " +
                                    "m1.ST_DESCRIPTION ST_DESCRIPTION_nps1,  TABCDSL_FIRST_HOLDER_NAME AS CLIENTNAME, B1.TABSDSDPOCODE_FIRM_NUMBER From TABCDSL_CDSLDP TF Inner Join TABCDSL_IDENTIFY TI On TI.TABCDSL_DEMATACCT_NO=TF.TABCDSL_DEMATACCT_NO And TabCDsl_Common_Accttype='CDSL' " +
                                    "Inner Join MST_CLIENT MSTC ON MSTC.MST_FIRM_NUMBER=TF.TABCDSL_FIRM_NUMBER And MSTC.MST_CLIENT_CODE=TI.TABCDSL_CLIENT_CODE  " +
                                    "Inner Join TABSDSDPOCODE B1 On  TF.TABCDSL_DP_CODE=B1.TABSDSDPOCODE_DPID And TF.TABCDSL_DPAM_ID=B1.TABSDSDPOCODE_DPAC And TF.TABCDSL_DPAM_SBAC_NO=B1.TABSDSDPOCODE_DPSB And TF.TABCDSL_DP_CATEGORY=B1.TABSDSDPOCODE_DPCATEGORY " +
                                    "Inner Join ST_STATE m1  On B1.TABSDSDPOCODE_STATE = m1.ST_CODE Inner Join ST_STATE m2 On " +
                                    " cng_some_function(TABCDSL_BO_STATE_CODE,12)  =  m2.ST_CODENPS2 Where TF.TABCDSL_FIRM_NUMBER =" + CurrUserObj.FirmNumber + "  And TF.TABCDSL_SLIP_SERIAL_NO=1" +
                                    ""  +
                                    " union " +
                                    "select TAB_DPM_COLL_CODE As DPID_nps1,TABCDSL_DPAM_SBAC_NO  As DPid_nps1,ST_CODE As CLIENTSTATECODE_nps1, " +
                                    "ST_DESCRIPTION ST_DESCRIPTION_nps1,ST_DESCRIPTION ST_DESCRIPTION_nps11,TABCDSL_FIRST_HOLDER_NAME AS CLIENTNAME, TAB_FIRM_NUMBER From VW_CDSL_DP_DETAILS TF Inner Join TABCDSL_IDENTIFY TI On TI.TABCDSL_DEMATACCT_NO=TF.TABCDSL_DEMATACCT_NO " +
                                    "Inner Join MST_CLIENT MSTC ON MSTC.MST_FIRM_NUMBER=TF.TAB_FIRM_NUMBER And MSTC.MST_CLIENT_CODE=TI.TABCDSL_CLIENT_CODE  " +
                                    "Inner Join ST_STATE ST On  cng_some_function_nsdl(TABCDSL_BO_STATE_CODE,12)  =  ST.ST_CODENPS2 Where TF.TAB_FIRM_NUMBER =" + CurrUserObj.FirmNumber + "  " +
                                    " union " +
                                    "select TAB_DP_ID AS DPID_nps,TAB_CLIENT_ID  As DPid_nps2,ST_CODE As CLIENTSTATECODE_nps, " +
                                    "ST_DESCRIPTION As ST_DESCRIPTION_nps,ST_DESCRIPTION As ST_DESCRIPTION_nps11,TAB_DPNAME  AS CLIENTNAME,TAB_FIRM_NUMBER From TABCDSL_NSDLDPMASTER " +
                                    "Inner Join MST_CLIENT MSTC ON MSTC.MST_FIRM_NUMBER=TAB_FIRM_NUMBER And MSTC.MST_CLIENT_CODE=TAB_CLIENT_ID " +
                                    "Inner Join ST_STATE ST On  nsdl_some_function_nsdl(TAB_STATE_CODE,12)  =  ST.ST_CODENPS2 Where TAB_FIRM_NUMBER=" + CurrUserObj.FirmNumber +
                                    ")) Where DPAC_nps Is Not Null AND  RowNum = 1 And  (DPAC_nps Is Not Null) And DPID_nps Is Not Null " +
                                    "AND DPID_nps||'-'||DPAC_nps Not in(Select DISTINCT NPSDP_DPID||'-'||NPSDP_DPID_CL As DP_DETAIL1 From TABCDSL_NSDLDPCLID where NPSDP_CLIENT_BEN_STATUS='A')" +
                                    ") On MST_CLIENT.MST_CLIENT_CODE = CLIENT_CODE_DP_nps where MST_FIRM_NUMBER = " + CurrUserObj.FirmNumber;

                    // The login-operator filter text is appended right after the firm condition,
                    // with MSt_Client_Code and MST_BRANCH_CODE as its column arguments. This
                    // branch adds no client-code condition, so ccliencode is ignored here.
                    vUStrSqlQuery = vUStrSqlQuery + vClassLibrary.Loginoperatorfilter("MSt_Client_Code", "MST_BRANCH_CODE", 1, true);
                    #endregion

                }
                else
                {
                    #region QueryString
                    // Same statement as the AllRecords branch apart from one alias in the third
                    // union branch, which has no effect because names come from the first branch.
                    // The outer filter keeps union rows with both DPID and DPAC present and RowNum
                    // = 1, so Oracle returns at most one such row for the whole subquery. It also
                    // drops any DPID-DPAC pair, for example '10-20', found in TABCDSL_NSDLDPCLID
                    // with status 'A'.
                    vUStrSqlQuery = @"select MST_CLIENT_CODE Client_Code,MST_COMMON_NAME Common_Name,MST_ADDRESS1 Address1,MST_ADDRESS2 Address2,MST_ADDRESS3 Address3," +
                                    "  MST_POSTAL_CODE Postal_Code,ST_DESCRIPTION State,MST_PINCODE Pincode,MST_CITY City,Mst_Country Country,MST_COMM_PH1 Comm_Ph1,MST_COMM_PH2 Comm_Ph2," +
                                    "MST_COMM_PH3 Comm_Ph3,MST_XEROXRECEIPT_NO XeroxRe,MST_MOBILE MOBILE,ST_DESCRIPTION_nps,ST_DESCRIPTION_ifsc,MST_LEAD_CODE From MST_CLIENT Inner Join MST_STATE on MST_CLIENT.MST_STATE = ST_CODE" +
                                    "  left outer join (" +
                                    "select * from (" +
                                    "select TABSDSDPOCODE_DPID  As DPID_nps,TABSDSDPOCODE_DPAC  As DPAC_nps, m1.ST_CODENPS1 AS CLIENTSTATECODE_nps, m2.ST_DESCRIPTION ST_DESCRIPTION_nps , " +
                                    "m1.ST_DESCRIPTION ST_DESCRIPTION_nps1,  TABCDSL_FIRST_HOLDER_NAME AS CLIENTNAME, B1.TABSDSDPOCODE_FIRM_NUMBER From TABCDSL_CDSLDP TF Inner Join TABCDSL_IDENTIFY TI On TI.TABCDSL_DEMATACCT_NO=TF.TABCDSL_DEMATACCT_NO And TabCDsl_Common_Accttype='CDSL' " +
                                    "Inner Join MST_CLIENT MSTC ON MSTC.MST_FIRM_NUMBER=TF.TABCDSL_FIRM_NUMBER And MSTC.MST_CLIENT_CODE=TI.TABCDSL_CLIENT_CODE  " +
                                    "Inner Join TABSDSDPOCODE B1 On  TF.TABCDSL_DP_CODE=B1.TABSDSDPOCODE_DPID And TF.TABCDSL_DPAM_ID=B1.TABSDSDPOCODE_DPAC And TF.TABCDSL_DPAM_SBAC_NO=B1.TABSDSDPOCODE_DPSB And TF.TABCDSL_DP_CATEGORY=B1.TABSDSDPOCODE_DPCATEGORY " +
                                    "Inner Join ST_STATE m1  On B1.TABSDSDPOCODE_STATE = m1.ST_CODE Inner Join ST_STATE m2 On " +
                                    " cng_some_function(TABCDSL_BO_STATE_CODE,12)  =  m2.ST_CODENPS2 Where TF.TABCDSL_FIRM_NUMBER =" + CurrUserObj.FirmNumber + "  And TF.TABCDSL_SLIP_SERIAL_NO=1" +
                                    ""  +
                                    " union " +
                                    "select TAB_DPM_COLL_CODE As DPID_nps1,TABCDSL_DPAM_SBAC_NO  As DPid_nps1,ST_CODE As CLIENTSTATECODE_nps1, " +
                                    "ST_DESCRIPTION ST_DESCRIPTION_nps1,ST_DESCRIPTION ST_DESCRIPTION_nps11,TABCDSL_FIRST_HOLDER_NAME AS CLIENTNAME, TAB_FIRM_NUMBER From VW_CDSL_DP_DETAILS TF Inner Join TABCDSL_IDENTIFY TI On TI.TABCDSL_DEMATACCT_NO=TF.TABCDSL_DEMATACCT_NO " +
                                    "Inner Join MST_CLIENT MSTC ON MSTC.MST_FIRM_NUMBER=TF.TAB_FIRM_NUMBER And MSTC.MST_CLIENT_CODE=TI.TABCDSL_CLIENT_CODE  " +
                                    "Inner Join ST_STATE ST On  cng_some_function_nsdl(TABCDSL_BO_STATE_CODE,12)  =  ST.ST_CODENPS2 Where TF.TAB_FIRM_NUMBER =" + CurrUserObj.FirmNumber + "  " +
                                    " union " +
                                    "select TAB_DP_ID AS DPID_nps,TAB_CLIENT_ID  As DPid_nps1,ST_CODE As CLIENTSTATECODE_nps, " +
                                    "ST_DESCRIPTION As ST_DESCRIPTION_nps,ST_DESCRIPTION As ST_DESCRIPTION_nps11,TAB_DPNAME  AS CLIENTNAME,TAB_FIRM_NUMBER From TABCDSL_NSDLDPMASTER " +
                                    "Inner Join MST_CLIENT MSTC ON MSTC.MST_FIRM_NUMBER=TAB_FIRM_NUMBER And MSTC.MST_CLIENT_CODE=TAB_CLIENT_ID " +
                                    "Inner Join ST_STATE ST On  nsdl_some_function_nsdl(TAB_STATE_CODE,12)  =  ST.ST_CODENPS2 Where TAB_FIRM_NUMBER=" + CurrUserObj.FirmNumber +
                                    ")) Where DPAC_nps Is Not Null AND  RowNum = 1 And  (DPAC_nps Is Not Null) And DPID_nps Is Not Null " +
                                    "AND DPID_nps||'-'||DPAC_nps Not in(Select DISTINCT NPSDP_DPID||'-'||NPSDP_DPID_CL As DP_DETAIL1 From TABCDSL_NSDLDPCLID where NPSDP_CLIENT_BEN_STATUS='A')" +
                                    ") On MST_CLIENT.MST_CLIENT_CODE = CLIENT_CODE_DP_nps where MST_FIRM_NUMBER = " + CurrUserObj.FirmNumber;

                    #endregion

                    // Inside this else branch AllRecords is false, so the test is always true and
                    // the client-code condition is always added. A null code becomes '' and
                    // matches no client.
                    if ((!AllRecords) || (!string.IsNullOrEmpty(ccliencode)))
                        vUStrSqlQuery = vUStrSqlQuery + " and MST_CLIENT_CODE  = '" + EscapeSqlLiteral(ccliencode) + "'";
                }

                vDbCommandWrapper = vLudProcessingDB.GetSqlStringCommand(vUStrSqlQuery);
                DBHelper.AddCursor(ref vDbCommandWrapper);
                DBHelper.AddCursor(ref vDbCommandWrapper);

                String UserAction = "Search";
                Int16 VModule = 1381;

                // The search is recorded in option history before the query runs, so an entry
                // exists even when ExecuteDataSet then throws. Exceptions are not caught and reach
                // the caller after the finally block.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("Client Additional Address/Banking/Depository", UserAction, VModule, "0000", "", "", 0, true, 1);
                vDataSet = vLudProcessingDB.ExecuteDataSet(vDbCommandWrapper);
            }


            finally
            {
                if (vDbCommandWrapper != null) vDbCommandWrapper.Dispose();
            }
            return vDataSet;
        }
        /// <summary>
        /// To Get state lookup details
        /// </summary>
        /// <returns>return result</returns>
        public DataSet getstatelookup()
        {
            // Returns the code and name of states used by clients in ASAP_UCC_REGISTRATION, taken
            // either from their MST_CLIENT state or from a client state in MST_CLIENT_REG_HIS_GST.
            // UNION removes duplicate code-name pairs, and ORDER BY 1 sorts by state code.
            // Exceptions propagate after the command is disposed, and vDataSet is assigned only
            // when execution succeeds.
            DataSet vDataSet = null;
            DbCommand vUDbCommandWrapper = null;
            try
            {
                string innerQry = string.Empty;
                string outerQry_1 = string.Empty;
                string outerQry_2 = string.Empty;
                string outerQry_3 = string.Empty;
                string finalQry = string.Empty;
                #region onlineqry
                // Each piece stops mid-statement, with the firm-number comparisons left open after
                // 'AS_R_FIRM_NUMBER = '. The complete statement exists only once
                // DBHelper.QueryCreator combines the four pieces in argument order, so changing
                // where the text is split changes what that helper receives.
                innerQry = @"SELECT ST_CODE AS STATE_CODE,ST_DESCRIPTION AS STATE_NAME FROM ST_STATE WHERE ST_CODE IN ";
                innerQry += @"(SELECT DISTINCT(MST_STATE) FROM MST_CLIENT WHERE MST_CLIENT_CODE IN ";
                innerQry += @"(SELECT AS_R_CLIENT_CODE FROM ASAP_UCC_REGISTRATION WHERE AS_R_FIRM_NUMBER = ";
                outerQry_1 = @")";
                outerQry_2 = @")";
                outerQry_3 = @"UNION SELECT ST_CODE AS STATE_CODE,ST_DESCRIPTION AS STATE_NAME FROM ST_STATE WHERE ST_CODE IN ";
                // Keeps GST history rows whose CLIENT_SEQNO is -1 or equals that same row's
                // CLIENT_SEQNO_NSDL or CLIENT_SEQNO_CDSL column.
                outerQry_3 += @"(SELECT STATE_CODE_CLIENT AS STATE_CODE FROM MST_CLIENT_REG_HIS_GST WHERE CLIENT_SEQNO IN(-1, CLIENT_SEQNO_NSDL, CLIENT_SEQNO_CDSL) ";
                outerQry_3 += @"AND C_F_CLIENT_CODE IN (SELECT AS_R_CLIENT_CODE FROM ASAP_UCC_REGISTRATION WHERE AS_R_FIRM_NUMBER = ";
                outerQry_3 += @")) 
                    ORDER BY 1";
                #endregion
                finalQry = DBHelper.QueryCreator(innerQry, outerQry_1, outerQry_2, outerQry_3);
                vUDbCommandWrapper = vLudProcessingDB.GetSqlStringCommand(finalQry);
                DBHelper.AddCursor(ref vUDbCommandWrapper);
                DBHelper.AddCursor(ref vUDbCommandWrapper);
                DBHelper.AddCursor(ref vUDbCommandWrapper);
                DBHelper.AddCursor(ref vUDbCommandWrapper);
                vDataSet = vLudProcessingDB.ExecuteDataSet(vUDbCommandWrapper);
            }
            finally
            {
                if (vUDbCommandWrapper != null) vUDbCommandWrapper.Dispose();
            }
            return vDataSet;
        }

        /// <summary>
        /// To get Addressdetails
        /// </summary>
        /// <param name="vAddressParam">Model class details</param>
        /// <param name="UserAction">User Action</param>
        /// <returns>return result</returns>
        public string GetAddressDetails(CliAddModificationParam vAddressParam, string UserAction)
        {
            // Records the action and client code in option history, then runs
            // CMN_BANKING_ADDRESSDEPO_UPDATE with the edited fields only when UserAction equals
            // "Update" (exact, case-sensitive). The inner catch turns any failure, including one
            // from the history write or the financial-year substring, into the returned text, so
            // those do not throw. On success the method returns "SUCCESS".
            string vUServerResult = null;
            DbCommand vUDbCommandWrapper = null;
            try
            {
                try
                {
                    // For action Update and client C1 the reason reads "@Cmd Action: Update
                    // @Client: C1".
                    string reason = "@Cmd Action: " + UserAction + " @Client: " + vAddressParam.icowncode;
                    string mname = "Client Additional Address/Banking/Depository";
                    int vmodule1 = 1381;
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(mname, reason, vmodule1, "0000", "", "", 0, true, 1);
                    if (UserAction == "Update")
                    {
                        // The date is formatted to day, month and year and parsed back, so any
                        // time of day is dropped; a value at 14:30 becomes midnight of the same
                        // day. Both formatting and parsing use en-GB, so the current culture's
                        // month names do not affect it. A null value converts to DateTime.MinValue,
                        // not to a null parameter.
                        DateTime? icPerAddproofdate = DateTime.ParseExact(Convert.ToDateTime(vAddressParam.icPerAddproofdate).ToString("dd-MMM-yyyy", new System.Globalization.CultureInfo("en-GB")), "dd-MMM-yyyy", new System.Globalization.CultureInfo("en-GB"));
                        DateTime? icCorrAddproofdate = DateTime.ParseExact(Convert.ToDateTime(vAddressParam.icCorrAddproofdate).ToString("dd-MMM-yyyy", new System.Globalization.CultureInfo("en-GB")), "dd-MMM-yyyy", new System.Globalization.CultureInfo("en-GB"));
                        vUDbCommandWrapper = vLudProcessingDB.GetStoredProcCommand("CMN_BANKING_ADDRESSDEPO_UPDATE");
                        vLudProcessingDB.AddInParameter(vUDbCommandWrapper, "p_firm_no", DbType.String, vAddressParam.icfirmnumber);
                        // Only the first four characters of FinancialYear are sent; "1234-5678"
                        // gives "1234". A shorter or null value throws, and the catch returns that
                        // message.
                        vLudProcessingDB.AddInParameter(vUDbCommandWrapper, "p_year_code", DbType.String, CurrUserObj.FinancialYear.Substring(0, 4));
                        vLudProcessingDB.AddInParameter(vUDbCommandWrapper, "p_fibs", DbType.String, vAddressParam.icfibsacct);
                        vLudProcessingDB.AddInParameter(vUDbCommandWrapper, "p_UserAction", DbType.String, vAddressParam.icuseraction);
                        vLudProcessingDB.AddInParameter(vUDbCommandWrapper, "p_client_code", DbType.String, vAddressParam.icowncode);
                        vLudProcessingDB.AddInParameter(vUDbCommandWrapper, "p_useractivitycode", DbType.String, vAddressParam.ictermcode);
                        vLudProcessingDB.AddInParameter(vUDbCommandWrapper, "p_addr1", DbType.String, vAddressParam.icaddress1);
                        vLudProcessingDB.AddInParameter(vUDbCommandWrapper, "p_addr2", DbType.String, vAddressParam.icaddress2);
                        vLudProcessingDB.AddInParameter(vUDbCommandWrapper, "p_addr3", DbType.String, vAddressParam.icaddress3);
                        vLudProcessingDB.AddInParameter(vUDbCommandWrapper, "p_country", DbType.String, vAddressParam.iccountry);
                        vLudProcessingDB.AddInParameter(vUDbCommandWrapper, "p_state", DbType.String, vAddressParam.icstate);
                        vLudProcessingDB.AddInParameter(vUDbCommandWrapper, "p_city", DbType.String, vAddressParam.icity);
                        // Both pincodes go as Int32 and the two proof dates as Date; every other
                        // field goes as a string.
                        vLudProcessingDB.AddInParameter(vUDbCommandWrapper, "p_pincode", DbType.Int32, vAddressParam.inpincode);
                        vLudProcessingDB.AddInParameter(vUDbCommandWrapper, "p_stdcode", DbType.String, vAddressParam.icstdno);
                        vLudProcessingDB.AddInParameter(vUDbCommandWrapper, "p_tel1", DbType.String, vAddressParam.ictel1);
                        vLudProcessingDB.AddInParameter(vUDbCommandWrapper, "p_tel2", DbType.String, vAddressParam.ictel2);
                        vLudProcessingDB.AddInParameter(vUDbCommandWrapper, "p_tel3", DbType.String, vAddressParam.ictel3);
                        vLudProcessingDB.AddInParameter(vUDbCommandWrapper, "p_fax", DbType.String, vAddressParam.icfax);
                        vLudProcessingDB.AddInParameter(vUDbCommandWrapper, "p_mobile", DbType.String, vAddressParam.inmobile);
                        vLudProcessingDB.AddInParameter(vUDbCommandWrapper, "p_pager", DbType.String, vAddressParam.ipager);
                        vLudProcessingDB.AddInParameter(vUDbCommandWrapper, "p_kycref", DbType.String, vAddressParam.inreferred);
                        vLudProcessingDB.AddInParameter(vUDbCommandWrapper, "p_croraddr1", DbType.String, vAddressParam.icccorraddress1);
                        vLudProcessingDB.AddInParameter(vUDbCommandWrapper, "p_croraddr2", DbType.String, vAddressParam.iccorraddress2);
                        vLudProcessingDB.AddInParameter(vUDbCommandWrapper, "p_croraddr3", DbType.String, vAddressParam.iccorraddress3);
                        vLudProcessingDB.AddInParameter(vUDbCommandWrapper, "p_crorcountry", DbType.String, vAddressParam.iccorrcountry);
                        vLudProcessingDB.AddInParameter(vUDbCommandWrapper, "p_crorstate", DbType.String, vAddressParam.iccorrstate);
                        vLudProcessingDB.AddInParameter(vUDbCommandWrapper, "p_crorcity", DbType.String, vAddressParam.iccorrcity);
                        vLudProcessingDB.AddInParameter(vUDbCommandWrapper, "p_crorpin", DbType.Int32, vAddressParam.incorrpincode);
                        vLudProcessingDB.AddInParameter(vUDbCommandWrapper, "p_cftpdir", DbType.String, vAddressParam.inftpdir);
                        vLudProcessingDB.AddInParameter(vUDbCommandWrapper, "lnEmail", DbType.String, vAddressParam.icemail);
                        vLudProcessingDB.AddInParameter(vUDbCommandWrapper, "lnccEmail", DbType.String, vAddressParam.icemailcc);
                        vLudProcessingDB.AddInParameter(vUDbCommandWrapper, "lnbcEmail", DbType.String, vAddressParam.icemailbc);
                        vLudProcessingDB.AddInParameter(vUDbCommandWrapper, "lnSameAsPer", DbType.String, vAddressParam.lnsameasper);
                        vLudProcessingDB.AddInParameter(vUDbCommandWrapper, "lnCorrISD1", DbType.String, vAddressParam.icCorreisd);
                        vLudProcessingDB.AddInParameter(vUDbCommandWrapper, "lnCorrTel1", DbType.String, vAddressParam.icCorreTel1);
                        vLudProcessingDB.AddInParameter(vUDbCommandWrapper, "GlPerAddressproofcode", DbType.String, vAddressParam.icPerAddressproofcode);
                        vLudProcessingDB.AddInParameter(vUDbCommandWrapper, "lglPerAddressproofrefid", DbType.String, vAddressParam.icPerAddressproofrefid);
                        // The nullable dates built above always hold a value, so this parameter
                        // never carries a database null.
                        vLudProcessingDB.AddInParameter(vUDbCommandWrapper, "lglPerAddproofdate", DbType.Date, icPerAddproofdate);
                        vLudProcessingDB.AddInParameter(vUDbCommandWrapper, "lglCorrAddressproofcode", DbType.String, vAddressParam.icCorrAddressproofcode);
                        vLudProcessingDB.AddInParameter(vUDbCommandWrapper, "lglCorrAddressproofrefid", DbType.String, vAddressParam.icCorrAddressproofrefid);
                        vLudProcessingDB.AddInParameter(vUDbCommandWrapper, "lglCorrAddproofdate", DbType.Date, icCorrAddproofdate);
                        vLudProcessingDB.AddInParameter(vUDbCommandWrapper, "p_ServiceRequired", DbType.String, vAddressParam.icUccServicerequired);
                        vLudProcessingDB.AddInParameter(vUDbCommandWrapper, "p_Mobile1_FamiliarName", DbType.String, vAddressParam.cMobileFamilyrelan);
                        vLudProcessingDB.AddInParameter(vUDbCommandWrapper, "p_Email1_FamiliarName", DbType.String, vAddressParam.cEmailFamilyreln);
                    }
                    // The affected-row count is not checked; success is reported as soon as the
                    // call returns.
                    int vresult = vLudProcessingDB.ExecuteNonQuery(vUDbCommandWrapper);

                    vUServerResult = "SUCCESS";
                }
                catch (Exception ex)
                {
                    // Only the message is kept, without the stack trace or inner exception, so
                    // callers must treat any text other than "SUCCESS" as a failure.
                    vUServerResult = ex.Message;
                }
            }
            finally
            {
                // Runs on success and failure alike; the null check covers the case where no
                // command was created.
                if (vUDbCommandWrapper != null) vUDbCommandWrapper.Dispose();
            }


            return vUServerResult;
        }
    } //End dalCliaddmodification
}
