/*
 * Reads and saves the exchange-wise setup parameters for the current user's firm and financial
 * year. The constructor binds the instance to a modUser: it resolves a Database through DBHelper
 * and runs DBConnection.Initconnection, and both methods then issue commands through that
 * Database. GetExcWiseSetupParam runs a parameterised SELECT over STRM_MASTER, keyed by firm,
 * exchange, operation and year, and returns the rows as a DataSet; any database error propagates
 * to the caller. SetExcWiseSetupParam passes a long ordered argument list to the INS_BROKBILLCODE
 * stored procedure. It returns null on success or the exception message on failure.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;

namespace DAL
{
    /// <summary>
    /// Each instance serves one user: FirmNumber and FinancialYear are read from CurrUserObj on
    /// every call, while the Database is fixed when the instance is constructed.
    /// </summary>
    public class dalExcWiseSetupParam
    {
        /// <summary>
        /// Database resolved from the user in the constructor. Every command in this class is
        /// created, parameterised and executed through it.
        /// </summary>
        Database objDb;
        string strConnectionString;
        modUser objCurrUser;
        /// <summary>
        /// Helper instance that is created per object and handed to DBConnection.Initconnection
        /// during construction.
        /// </summary>
        Ldcommon.ldclasslibrary webService = null;
        /// <summary>
        /// The order matters: CurrUserObj must be assigned first, because DBHelper.GetDatabase and
        /// Initconnection both read it. Only an exception from these calls stops construction.
        /// </summary>
        public dalExcWiseSetupParam(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            objDb = DBHelper.GetDatabase(CurrUserObj);
            webService = new Ldcommon.ldclasslibrary();
            DBConnection.Initconnection(CurrUserObj, webService, "");
        }

        /// <summary>
        /// Replacing the user after construction changes the firm and year used by later calls, but
        /// not the Database chosen in the constructor.
        /// </summary>
        public modUser CurrUserObj
        {
            get { return objCurrUser; }
            set { objCurrUser = value; }
        }


        /// <summary>
        /// Returns the STRM_MASTER rows for the current firm and financial year and the given
        /// exchange code and operation. There is no catch, so a failed query throws to the caller
        /// after the finally block has disposed the command.
        /// </summary>
        public System.Data.DataSet GetExcWiseSetupParam(string ExchangeCode, string Operation)
        {
            // Starts as an empty DataSet and is replaced by whatever ExecuteDataSet returns.
            DataSet dsPolicyDtl = new DataSet();
            DbCommand objCm = null;


            try
            {
                string SQL = "";


                // Several entries further down are constant expressions with an alias, such as ''
                // ChargeCode or 0 Amount. These always appear in the result as columns holding
                // empty strings or zero.
                SQL = " SELECT   strm_srno,pc_membershipcode,mul_client_exchange,pc_mapinid,pc_depositoryid, " ;
                SQL += " pc_bank_servicetax,pc_bank_deliveryturnover, " ;
                SQL += " pc_bank_jobbingturnover,pc_bank_stampduty,pc_bank_jobstampduty, pc_bank_exchangecharges, " ;
                SQL += " pc_bank_cess,pc_bank_other,pc_bank_taxonrateyn,pc_bank_rounding,pc_authorized_sign1, " ;
                SQL += " pc_authorized_sign2,pc_main_member,pc_bank_taxtobillcarrition,pc_bank_taxheader, " ;
                SQL += " pc_bank_serviceheader,pc_bank_jobheader,pc_bank_deliveryheader,pc_bank_otheraddheader, " ;
                SQL += " pc_bank_stampheader,pc_bank_vatheader,pc_bank_vat,pc_bank_otherchargesinrs,pc_bank_jobstampdutyinrs, " ;
                SQL += " pc_bank_deliverystampinrs,pc_bank_reinitializedbill,pc_bank_reinitializedcontracton,pc_bank_otherheader, " ;
                SQL += " pc_bank_stampdutyheader,mul_client_exchange2,pc_bank_brokbillwisetax,  " ;
                SQL += " pc_bank_contactdetailbillnote,mul_bank_perusagewisebank,deppart.Clientacid Deppartclientid,  " ;
                // These placeholder columns take no data from the table, so every row carries the
                // same empty or zero value under each alias.
                SQL += " '' ChargeCode,''ChargeType,''CUR,0 Amount,''mapoutcode,''mapincode,mem_putupfirm, " ;
                // Each CASE turns a numeric column into a Y/N flag and also returns the raw column
                // beside it. A value of 0 gives 'Y', and any other value gives 'N'. NULL also
                // gives 'N', because 0 = NULL is not true. For example, pc_authorized_signInv = 0
                // yields EnableTerminalInvoice 'Y', while 3 yields 'N'.
                SQL += " CASE WHEN(0 = pc_authorized_signInv) THEN 'Y' ELSE 'N' END EnableTerminalInvoice,pc_authorized_signInv, " ;
                SQL += " CASE WHEN(0 = pc_authorized_signRec) THEN 'Y' ELSE 'N' END EnableTerminalCollectionRecipt,pc_authorized_signRec, " ;
                SQL += " CASE WHEN(0 = pc_fo_charge) THEN 'Y' ELSE 'N' END EnableTerminalPayxRo,pc_fo_charge,  " ;
                SQL += " CASE WHEN(0 = pc_fo_stampduty) THEN 'Y' ELSE 'N' END EnableTerminalRevChgMembership,pc_fo_stampduty, " ;
                SQL += " CASE WHEN(0 = other_deppartment) THEN 'Y' ELSE 'N' END EnableTerminalMembershipEarlyPayin,other_deppartment,  " ;
                // ClientCCDSLID is client_code with every occurrence of client_slipwise removed.
                // For example, 'AB1234' with 'AB' gives '1234'. EnableTerminalMembershipBill
                // follows the same 0-means-'Y' rule as the flags above.
                SQL += " '' BillerCode,'' CBLDPID,replace(client_code, client_slipwise, '')  ClientCCDSLID,CASE WHEN(0 = rmsbilldate) THEN 'Y' ELSE 'N' END EnableTerminalMembershipBill ,  " ;
                SQL += " 0 COLCHRATE ,0 MIN_CHARGE ,0 PERFEE,''  INTSTAUSFLAG ,''  clientcode ,'' INTORGAUSFLAG,'' custodialdec ,''UCCCODE,   " ;
                SQL += " '' PNUMBER,0 miscCharges , pc_invoice_authorized_sign1,pc_invoice_authorized_sign2,pc_brokeragesebinseck1,pc_brokeragesebinseck2, " ;
                SQL += " pc_esi_no,pc_brokeragesebinseck3,pc_cmbp_id,pc_cmbp_id2,mem_cmbranch   FROM STRM_MASTER " ;
                // The filter uses colon-prefixed bind names, so the values travel as parameters
                // and are not spliced into the text. Each name must match an AddInParameter call
                // below.
                SQL = SQL + " WHERE FIRM_NO=:FIRM_NO    AND EXCH_CODE=:EXCH_CODE  AND COPERATION=:COPERATION";
                SQL = SQL + " AND FA_YEAR=:FA_YEAR";
                objCm = objDb.GetSqlStringCommand(SQL);
                // Firm number and financial year come from the current user; only the exchange
                // code and operation come from the caller. All four are bound as strings.
                objDb.AddInParameter(objCm, "FIRM_NO", DbType.String, CurrUserObj.FirmNumber);
                objDb.AddInParameter(objCm, "EXCH_CODE", DbType.String, ExchangeCode);
                objDb.AddInParameter(objCm, "COPERATION", DbType.String, Operation);
                objDb.AddInParameter(objCm, "FA_YEAR", DbType.String, CurrUserObj.FinancialYear);
                // DBHelper.AddCursor adds a cursor parameter named "C" to the command before it
                // executes.
                DBHelper.AddCursor(ref objCm, "C");
                // ExecuteDataSet opens the connection, runs the command and fills a new DataSet,
                // which replaces the empty one created above.
                dsPolicyDtl = objDb.ExecuteDataSet(objCm);
            


            }
            finally
            {
                // Runs on both success and failure, so the command is released even when
                // ExecuteDataSet throws.
                if (objCm != null) objCm.Dispose();
            }
            return dsPolicyDtl;
        }

        /// <summary>
        /// Saves the setup for one exchange and operation by binding each argument to a named
        /// parameter of INS_BROKBILLCODE and executing it. It returns null when execution
        /// completes, and the exception's Message when anything in the try block fails. Callers
        /// must therefore test for a non-null string instead of catching.
        /// </summary>
        public string SetExcWiseSetupParam(string CExchangeCode, string COperation, string CReinitializedContracton, string CReinitializedBill, string CMainMember, string CMembershipCode,
                                           string CAuthorizedSignatory1, string CAuthorizedSignatory2, string CSebiRegistrationNumber, double NServiceTax, double NDeliveryTurnoverTax, double NJobbingTurnoverTax,
                                           double NOtherCharges, string CStampOn, double NJobStampCharges, string CCarryForwardTaxes, string CServiceTaxHeader, string CTurnoverJobTaxHeader,
                                           string CTurnoverDelTaxHeader, string COtherHeader, string CStampHeader, string CNsdlClientId, string CRoundOffTax, string CFaYear, string CFuturesClearingCode,
                                           string CDadLaonRealized, string CNsdlDCcode, string CCDslDpId, string CCDslDpCode, string CBrokerageServTaxIncl, string CClubTrade, string CClubLevel, int NPrefTouse,
                                           string CParentBrokerClubTrade, double NDerivativesOtherCharges, double NDerivativesStampCharges, double NFuturesCharges, string COtherChargesInrs, string CStampChargesInrs, string CToChargesInrs,
                                           string CCBblDpId, string CEnableAddition, double NDeliveryStampCharges, string CContractBillCombine, string CAutoCreateSeries, string CToChargeOnStkPrem,
                                           string CPrintBalance, string CAutoCreateScrip, string CCdslPrincipalAccount, string CNsdlCmBpId, string COtherCmBpId, string CTaxesOnMarketRate, string CAllowCustodianMarkup,
                                           string CServiceTaxRegistrationNumber, string CEarlyPayInAccountNumber, string CInternalTerminal, string CIgnoreTaxesOnCloseOut, int NBatId, string CCdslClearingMemberId,
                                           double NSttexCashJob, double NSttexCashDel, double NSttexfutJob, string CSttCashDelHeader, string CSttCashJobHeader, string CSttDerJobHeader,
                                           string COddlotDelCharge, int NTMinus, string CGlobalMarginSeperate, string CMapInId, string CDirector1, string CDirector2,
                                           string CDirector3, string CDirector4, string CDirector5, string CAuthorizedSignatory3, string CAuthorizedSignatory4, double NJobStampOCharges, double NDeliveryStampOCharges,
                                           double NFuturesOwnCharges, string CIgnoreBillCharges, double NOptTot, string CBookEqualBrokerage, string CFMCMembership, string CTradingMemberExist, double NCessCharges,
                                           int NServTaxOnTurn, int NServTaxOnOthers, string CComplianceOfficer, string CComplianceEmailid, string CComplianceContact, string CExchangeEmailid, DateTime DVerifiedDate, int Nverified,
                                          double NVatCharges ,string CVatHeader )
        {

            // Stays null unless an exception is caught, so null is the success signal.
            string sMsg = null;
            string strProcName = String.Empty;
            DbCommand objCm = null;
            DataSet objDs = new DataSet();


            try
            {
                // Parameters are matched by name, so each name below must exist among the
                // procedure's parameters; the values are passed through as given.
                objCm = objDb.GetStoredProcCommand("INS_BROKBILLCODE");
                // The firm number is taken from the current user, not from an argument.
                objDb.AddInParameter(objCm, "FIRM_NO", DbType.String, CurrUserObj.FirmNumber);
                objDb.AddInParameter(objCm, "EXCH_CODE", DbType.String, CExchangeCode);
                objDb.AddInParameter(objCm, "COPERATION", DbType.String, COperation);
                objDb.AddInParameter(objCm, "P_REINITCONTRACT", DbType.String, CReinitializedContracton);
                objDb.AddInParameter(objCm, "P_REINITBILL", DbType.String, CReinitializedBill);
                objDb.AddInParameter(objCm, "P_MAINMEMBER", DbType.String, CMainMember);
                objDb.AddInParameter(objCm, "P_MEMBERSHIPCODE", DbType.String, CMembershipCode);
                objDb.AddInParameter(objCm, "P_AUTHORISEDSIGN1", DbType.String, CAuthorizedSignatory1);
                objDb.AddInParameter(objCm, "P_AUTHORISEDSIGN2", DbType.String, CAuthorizedSignatory2);
                objDb.AddInParameter(objCm, "P_BROKSEBIREG", DbType.String, CSebiRegistrationNumber);
                // Rates and charges are bound as DbType.Double, so they reach the procedure as
                // floating-point values.
                objDb.AddInParameter(objCm, "P_SERVTAX", DbType.Double, NServiceTax);
                objDb.AddInParameter(objCm, "P_DELTURNTAX", DbType.Double, NDeliveryTurnoverTax);
                objDb.AddInParameter(objCm, "P_JOBTURNTAX", DbType.Double, NJobbingTurnoverTax);
                objDb.AddInParameter(objCm, "P_OTHCHRG", DbType.Double, NOtherCharges);
                objDb.AddInParameter(objCm, "P_STAMPON", DbType.String, CStampOn);
                objDb.AddInParameter(objCm, "P_JOBSTAMPD", DbType.Double, NJobStampCharges);
                objDb.AddInParameter(objCm, "P_TAXSTMRETATE", DbType.String, CCarryForwardTaxes);
                objDb.AddInParameter(objCm, "P_TAXSERVHD", DbType.String, CServiceTaxHeader);
                objDb.AddInParameter(objCm, "P_TAXJOBBHD", DbType.String, CTurnoverJobTaxHeader);
                objDb.AddInParameter(objCm, "P_TAXDELHD", DbType.String, CTurnoverDelTaxHeader);
                objDb.AddInParameter(objCm, "P_OTHERHD", DbType.String, COtherHeader);
                objDb.AddInParameter(objCm, "P_STAMPHD", DbType.String, CStampHeader);
                objDb.AddInParameter(objCm, "P_NSDLCLID", DbType.String, CNsdlClientId);
                objDb.AddInParameter(objCm, "P_ROUNDOFF", DbType.String, CRoundOffTax);
                // FA_YEAR is filled from CurrUserObj.FinancialYear; the CFaYear argument is not
                // bound anywhere in this command.
                objDb.AddInParameter(objCm, "FA_YEAR", DbType.String, CurrUserObj.FinancialYear);
                objDb.AddInParameter(objCm, "P_ClearingFOCode", DbType.String, CFuturesClearingCode);
                objDb.AddInParameter(objCm, "P_DADLAONREALISED", DbType.String, CDadLaonRealized);
                objDb.AddInParameter(objCm, "P_Nsdl_DCcode", DbType.String, CNsdlDCcode);
                objDb.AddInParameter(objCm, "P_CDSl_DPID", DbType.String, CCDslDpId);
                objDb.AddInParameter(objCm, "P_CDsl_DPCode", DbType.String, CCDslDpCode);
                objDb.AddInParameter(objCm, "P_BROKSERVTAXINCL", DbType.String, CBrokerageServTaxIncl);
                objDb.AddInParameter(objCm, "P_CLUBTRADE", DbType.String, CClubTrade);
                objDb.AddInParameter(objCm, "P_CLUBLEVEL", DbType.String, CClubLevel);
                // NPrefTouse is an int and is bound as DbType.Int32.
                objDb.AddInParameter(objCm, "P_PREFTOUSE", DbType.Int32, NPrefTouse);
                objDb.AddInParameter(objCm, "P_PARENTBROKERCLUB", DbType.String, CParentBrokerClubTrade);
                objDb.AddInParameter(objCm, "P_DERIVOTH", DbType.Double, NDerivativesOtherCharges);
                objDb.AddInParameter(objCm, "P_DERIVSTAMP", DbType.Double, NDerivativesStampCharges);
                objDb.AddInParameter(objCm, "P_FUTURESOTHERCHRGS", DbType.Double, NFuturesCharges);
                objDb.AddInParameter(objCm, "P_OTHERINRS", DbType.String, COtherChargesInrs);
                objDb.AddInParameter(objCm, "P_STAMPINRS", DbType.String, CStampChargesInrs);
                objDb.AddInParameter(objCm, "P_TOCHARGEINRS", DbType.String, CToChargesInrs);
                objDb.AddInParameter(objCm, "P_CBBL_DPID", DbType.String, CCBblDpId);
                objDb.AddInParameter(objCm, "P_ENABLEADDIT", DbType.String, CEnableAddition);
                objDb.AddInParameter(objCm, "P_DELVSTAMPCHARGE", DbType.Double, NDeliveryStampCharges);
                objDb.AddInParameter(objCm, "P_CONTRACTBILLCOMBINE", DbType.String, CContractBillCombine);
                objDb.AddInParameter(objCm, "P_AUTOCREATSERIES", DbType.String, CAutoCreateSeries);
                objDb.AddInParameter(objCm, "P_TOCHRGESTKPREM", DbType.String, CToChargeOnStkPrem);
                objDb.AddInParameter(objCm, "P_PRINTBALANCE", DbType.String, CPrintBalance);
                objDb.AddInParameter(objCm, "P_SCRIPCREATE", DbType.String, CAutoCreateScrip);
                objDb.AddInParameter(objCm, "P_CDSL_PRICIPAL", DbType.String, CCdslPrincipalAccount);
                objDb.AddInParameter(objCm, "P_NSDL_BP_ID", DbType.String, CNsdlCmBpId);
                objDb.AddInParameter(objCm, "P_CM_BP_ID", DbType.String, COtherCmBpId);
                objDb.AddInParameter(objCm, "P_TAXONRATE", DbType.String, CTaxesOnMarketRate);
                objDb.AddInParameter(objCm, "P_CUSTODYMARKUP", DbType.String, CAllowCustodianMarkup);
                objDb.AddInParameter(objCm, "P_ST_REG_NO", DbType.String, CServiceTaxRegistrationNumber);
                objDb.AddInParameter(objCm, "P_EARLYPAYIN_AC_NO", DbType.String, CEarlyPayInAccountNumber);
                objDb.AddInParameter(objCm, "P_INTERNALITERMINAL", DbType.String, CInternalTerminal);
                objDb.AddInParameter(objCm, "P_IGNORETAXCLOSEOUT", DbType.String, CIgnoreTaxesOnCloseOut);
                // NBatId is bound as Int32 under P_EXCH_BATCH_ID.
                objDb.AddInParameter(objCm, "P_EXCH_BATCH_ID", DbType.Int32, NBatId);
                objDb.AddInParameter(objCm, "P_CDSL_CLEARING_MEMBERID", DbType.String, CCdslClearingMemberId);
                objDb.AddInParameter(objCm, "WPERPARTY_STT_CASH_JOB", DbType.Double, NSttexCashJob);
                objDb.AddInParameter(objCm, "WPERPARTY_STT_CASH_DEL", DbType.Double, NSttexCashDel);
                objDb.AddInParameter(objCm, "WPERPARTY_STT_CASH_FUT", DbType.Double, NSttexfutJob);
                objDb.AddInParameter(objCm, "P_STT_CASH_DEL_HEADER", DbType.String, CSttCashDelHeader);
                objDb.AddInParameter(objCm, "P_STT_CASH_JOB_HEADER", DbType.String, CSttCashJobHeader);
                objDb.AddInParameter(objCm, "P_STT_DER_JOB_HEADER", DbType.String, CSttDerJobHeader);
                objDb.AddInParameter(objCm, "P_CHARGE_DELIVERY_ODDLOT", DbType.String, COddlotDelCharge);
                // NTMinus is an int but is bound as DbType.Double under NMIN_PROFIT, so a value of
                // 2 is sent as 2.0.
                objDb.AddInParameter(objCm, "NMIN_PROFIT", DbType.Double, NTMinus);
                objDb.AddInParameter(objCm, "P_GLOBALMARGINSEPERATE", DbType.String, CGlobalMarginSeperate);
                objDb.AddInParameter(objCm, "P_MAPIN_ID", DbType.String, CMapInId);
                objDb.AddInParameter(objCm, "P_DIRECTOR1", DbType.String, CDirector1);
                objDb.AddInParameter(objCm, "P_DIRECTOR2", DbType.String, CDirector2);
                objDb.AddInParameter(objCm, "P_DIRECTOR3", DbType.String, CDirector3);
                objDb.AddInParameter(objCm, "P_DIRECTOR4", DbType.String, CDirector4);
                objDb.AddInParameter(objCm, "P_DIRECTOR5", DbType.String, CDirector5);
                objDb.AddInParameter(objCm, "P_AUTHORISEDSIGN3", DbType.String, CAuthorizedSignatory3);
                objDb.AddInParameter(objCm, "P_AUTHORISEDSIGN4", DbType.String, CAuthorizedSignatory4);
                objDb.AddInParameter(objCm, "JOB_STAMPD_OTHER", DbType.Double, NJobStampOCharges);
                objDb.AddInParameter(objCm, "DELIV_STAMPD_OTHER", DbType.Double, NDeliveryStampOCharges);
                objDb.AddInParameter(objCm, "FUT_OTHERCHARGES", DbType.Double, NFuturesOwnCharges);
                objDb.AddInParameter(objCm, "IGNORE_BILLCHARGES", DbType.String, CIgnoreBillCharges);
                objDb.AddInParameter(objCm, "OPTIONS_TOT", DbType.Double, NOptTot);
                objDb.AddInParameter(objCm, "BOOK_EQUAL_BROKERAGE", DbType.String, CBookEqualBrokerage);
                objDb.AddInParameter(objCm, "FMC_MEMBERSHIP", DbType.String, CFMCMembership);
                objDb.AddInParameter(objCm, "TRADING_MEMBER_EXIST", DbType.String, CTradingMemberExist);
                objDb.AddInParameter(objCm, "CESSCHARGE", DbType.Double, NCessCharges);
                // NServTaxOnTurn and NServTaxOnOthers are ints bound as Double.
                objDb.AddInParameter(objCm, "SERVTAXONTURN", DbType.Double, NServTaxOnTurn);
                objDb.AddInParameter(objCm, "SERVTAXONOTHERCHARGE", DbType.Double, NServTaxOnOthers);
                objDb.AddInParameter(objCm, "COMPLIANCEOFFICER", DbType.String, CComplianceOfficer);
                objDb.AddInParameter(objCm, "COMPLIANCEEMAILID", DbType.String, CComplianceEmailid);
                objDb.AddInParameter(objCm, "COMPLIANCECONTACT", DbType.String, CComplianceContact);
                objDb.AddInParameter(objCm, "EXCHANGE_EMAIL_PREFIX", DbType.String, CExchangeEmailid);                
                // DVerifiedDate is a non-nullable DateTime, so a value is always sent for this
                // parameter.
                objDb.AddInParameter(objCm, "P_VERIFIED_DATE", DbType.DateTime, DVerifiedDate);
                objDb.AddInParameter(objCm, "P_VERIFIED", DbType.Int32, Nverified);
                objDb.AddInParameter(objCm, "PC_BANK_VAT", DbType.Double, NVatCharges);
                objDb.AddInParameter(objCm, "pc_bank_vatheader", DbType.String, CVatHeader);
                // The affected-row count is discarded; success means only that no exception was
                // thrown.
                objDb.ExecuteNonQuery(objCm);
            }
            catch (Exception ex)
            {
                // Only the message text is returned. The exception type and stack trace do not
                // reach the caller.
                sMsg = ex.Message;
            }
            finally
            {
                // Disposes the command whether the call succeeded or failed. The exception has
                // already been turned into sMsg by this point.
                if (objCm != null) objCm.Dispose();
            }
            // Null after a successful ExecuteNonQuery; otherwise the caught exception's message.
            return sMsg;
        }



    }
}
