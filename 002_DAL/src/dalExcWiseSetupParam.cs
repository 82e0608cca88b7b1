/*
 * Reads and saves exchange-wise setup parameters in CCSTDB_SOLRITO.exchwisesetupparam for the
 * current user's firm and financial year. The constructor binds an instance to a modUser: it
 * resolves a Database through DBHelper and initialises the connection through
 * DBConnection.Initconnection with a fresh ldclasslibrary. GetExcWiseSetupParam selects the rows
 * matching firm, exchange code, operation and financial year, with parameter markers built by the
 * Database for its provider, and lets errors reach the caller. SetExcWiseSetupParam hands its
 * arguments, by name, to the stored procedure SETEXCWISESETUPPARAMNEW.USP_EXCWISESETUPPARAM_SET.
 * It returns null on success or the exception message on failure.
 */
#region Using Directives
using System;
using System.Data.SqlClient;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Ldcommon;
#endregion

namespace DAL
{
    /// <summary>
    /// Derives from DalDispose. Every command is created through the Database held in _objDatabase
    /// and is disposed in a finally block.
    /// </summary>
    public class dalExcWiseSetupParam : DalDispose
    {
        #region Private Data Members
        /// <summary>
        /// Set once in the constructor from the user. It is not refreshed if CurrUserObj is
        /// replaced later.
        /// </summary>
        private Database _objDatabase;
        private modUser _objCurrUserObj;
        /// <summary>
        /// GetExcWiseSetupParam declares a local with this same name, so the SQL text there is
        /// built in the local and this field is not touched.
        /// </summary>
        private string _sqlStatement;
        /// <summary>
        /// Helper created by the constructor and passed to DBConnection.Initconnection.
        /// </summary>
        ldclasslibrary Genfunc = null;

        #endregion

        #region Constructors
        #endregion

        /// <summary>
        /// CurrUserObj must be assigned first, because DBHelper.GetDatabase and Initconnection both
        /// read the user.
        /// </summary>
        public dalExcWiseSetupParam(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            _objDatabase = DBHelper.GetDatabase(CurrUserObj);
            Genfunc = new ldclasslibrary();
            // The string result of Initconnection is stored in a local. Construction fails only if
            // one of these calls throws.
            string retMessage = DBConnection.Initconnection(CurrUserObj, Genfunc, "");
        }
        #region Public Properties
        /// <summary>
        /// FirmNumber and FinancialYear are read from this user at each call, so replacing it
        /// changes which rows later calls read and write.
        /// </summary>
        public modUser CurrUserObj
        {
            get { return _objCurrUserObj; }
            set { _objCurrUserObj = value; }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns the exchwisesetupparam rows for the current firm and financial year and the
        /// given exchange code and operation. There is no catch: a database error propagates to the
        /// caller after the finally block disposes the command. The returned column names are those
        /// listed in the SELECT, which differ from the procedure parameter names used by
        /// SetExcWiseSetupParam.
        /// </summary>
        public DataSet GetExcWiseSetupParam(string ExchangeCode, string Operation)
        {
            var objDS = new DataSet();
            DbCommand objCommand = null;
            // This local hides the _sqlStatement field for the rest of the method.
            string _sqlStatement = string.Empty;
            try
            {

                // Every column is qualified with schema and table. The DataSet exposes them under
                // their bare column names, such as FirmNumber and ExchangeCode, which callers use
                // to read values.
                _sqlStatement = " SELECT  CCSTDB_SOLRITO.exchwisesetupparam.FirmNumber,  CCSTDB_SOLRITO.exchwisesetupparam.ExchangeCode,  ";
                _sqlStatement = _sqlStatement + "  CCSTDB_SOLRITO.exchwisesetupparam.Reinitializedcontracton,  CCSTDB_SOLRITO.exchwisesetupparam.Reinitializedbill,  ";
                _sqlStatement = _sqlStatement + "  CCSTDB_SOLRITO.exchwisesetupparam.MainMember,  CCSTDB_SOLRITO.exchwisesetupparam.membershipcode,  ";
                _sqlStatement = _sqlStatement + "  CCSTDB_SOLRITO.exchwisesetupparam.Authorizedsignatory1,  CCSTDB_SOLRITO.exchwisesetupparam.Authorizedsignatory2,  ";
                _sqlStatement = _sqlStatement + "  CCSTDB_SOLRITO.exchwisesetupparam.SebiRegistrationnumber,  CCSTDB_SOLRITO.exchwisesetupparam.Servicetax,  ";
                _sqlStatement = _sqlStatement + "  CCSTDB_SOLRITO.exchwisesetupparam.Deliveryturnovertax,  CCSTDB_SOLRITO.exchwisesetupparam.Jobbingturnovertax,  ";
                _sqlStatement = _sqlStatement + "  CCSTDB_SOLRITO.exchwisesetupparam.Othercharges,  CCSTDB_SOLRITO.exchwisesetupparam.Stampon,  ";
                _sqlStatement = _sqlStatement + "  CCSTDB_SOLRITO.exchwisesetupparam.Jobstampcharges,  CCSTDB_SOLRITO.exchwisesetupparam.Carryforwardtaxes,  ";
                _sqlStatement = _sqlStatement + "  CCSTDB_SOLRITO.exchwisesetupparam.Servicetaxheader,  CCSTDB_SOLRITO.exchwisesetupparam.Turnoverjobtaxheader,  ";
                _sqlStatement = _sqlStatement + "  CCSTDB_SOLRITO.exchwisesetupparam.Turnoverdeltaxheader,  CCSTDB_SOLRITO.exchwisesetupparam.Otherheader,  ";
                _sqlStatement = _sqlStatement + "  CCSTDB_SOLRITO.exchwisesetupparam.Stampheader,  CCSTDB_SOLRITO.exchwisesetupparam.Nsdlclientid,  ";
                _sqlStatement = _sqlStatement + "  CCSTDB_SOLRITO.exchwisesetupparam.Roundoffusing,  CCSTDB_SOLRITO.exchwisesetupparam.Fayear,  ";
                _sqlStatement = _sqlStatement + "  CCSTDB_SOLRITO.exchwisesetupparam.Futuresclearingmembercode,  CCSTDB_SOLRITO.exchwisesetupparam.Dadlaonrealized,  ";
                _sqlStatement = _sqlStatement + "  CCSTDB_SOLRITO.exchwisesetupparam.Nsdldccode,  CCSTDB_SOLRITO.exchwisesetupparam.Cdsldpid,  ";
                _sqlStatement = _sqlStatement + "  CCSTDB_SOLRITO.exchwisesetupparam.Cdsldpcode,  CCSTDB_SOLRITO.exchwisesetupparam.Brokerageservtincl,  ";
                _sqlStatement = _sqlStatement + "  CCSTDB_SOLRITO.exchwisesetupparam.Clubtrade,  CCSTDB_SOLRITO.exchwisesetupparam.Cluslevel,  ";
                _sqlStatement = _sqlStatement + "  CCSTDB_SOLRITO.exchwisesetupparam.Preftouse,  CCSTDB_SOLRITO.exchwisesetupparam.Parentbclubtrade,  ";
                _sqlStatement = _sqlStatement + "  CCSTDB_SOLRITO.exchwisesetupparam.Derothercharges,  CCSTDB_SOLRITO.exchwisesetupparam.Derstampcharges,  ";
                _sqlStatement = _sqlStatement + "  CCSTDB_SOLRITO.exchwisesetupparam.Futurescharges,  CCSTDB_SOLRITO.exchwisesetupparam.Otherchargesinrs,  ";
                _sqlStatement = _sqlStatement + "  CCSTDB_SOLRITO.exchwisesetupparam.Stampchargesinrs,  CCSTDB_SOLRITO.exchwisesetupparam.Tochargesinrs,  ";
                _sqlStatement = _sqlStatement + "  CCSTDB_SOLRITO.exchwisesetupparam.CBbldpid,  CCSTDB_SOLRITO.exchwisesetupparam.Enableadditional,  ";
                _sqlStatement = _sqlStatement + "  CCSTDB_SOLRITO.exchwisesetupparam.DeliveryStampcharges,  CCSTDB_SOLRITO.exchwisesetupparam.Billcombction,  ";
                _sqlStatement = _sqlStatement + "  CCSTDB_SOLRITO.exchwisesetupparam.Autocreateseries,  CCSTDB_SOLRITO.exchwisesetupparam.Tochargeonstockpremium,  ";
                _sqlStatement = _sqlStatement + "  CCSTDB_SOLRITO.exchwisesetupparam.Printbalance,  CCSTDB_SOLRITO.exchwisesetupparam.Autocreatescrip,  ";
                _sqlStatement = _sqlStatement + "  CCSTDB_SOLRITO.exchwisesetupparam.Cdslpaccountnum,  CCSTDB_SOLRITO.exchwisesetupparam.Nsdlcmbpid,  ";
                _sqlStatement = _sqlStatement + "  CCSTDB_SOLRITO.exchwisesetupparam.Otherscmbpid,  CCSTDB_SOLRITO.exchwisesetupparam.TaxesOnmktrate,  ";
                _sqlStatement = _sqlStatement + "  CCSTDB_SOLRITO.exchwisesetupparam.Allowcustodianmarkup,  CCSTDB_SOLRITO.exchwisesetupparam.Servicetaxregisnumber,  ";
                _sqlStatement = _sqlStatement + "  CCSTDB_SOLRITO.exchwisesetupparam.Earlypayinaccnum,  CCSTDB_SOLRITO.exchwisesetupparam.Internalterminal,  ";
                _sqlStatement = _sqlStatement + "  CCSTDB_SOLRITO.exchwisesetupparam.Ignoretaxesoncloseout,  CCSTDB_SOLRITO.exchwisesetupparam.Batid,  ";
                _sqlStatement = _sqlStatement + "  CCSTDB_SOLRITO.exchwisesetupparam.CdslclientId,  CCSTDB_SOLRITO.exchwisesetupparam.SttexCashjob,  ";
                _sqlStatement = _sqlStatement + "  CCSTDB_SOLRITO.exchwisesetupparam.SttexCashDel,  CCSTDB_SOLRITO.exchwisesetupparam.SttexfutJob,  ";
                _sqlStatement = _sqlStatement + "  CCSTDB_SOLRITO.exchwisesetupparam.SttCashDelheader,  CCSTDB_SOLRITO.exchwisesetupparam.SttCashJobHeader,  ";
                _sqlStatement = _sqlStatement + "  CCSTDB_SOLRITO.exchwisesetupparam.SttDerJobheader,  CCSTDB_SOLRITO.exchwisesetupparam.Oddlotdelcharge,  ";
                // The column is selected as tminus, but SetExcWiseSetupParam sends it under the
                // parameter name TMINUS with a Double type.
                _sqlStatement = _sqlStatement + "  CCSTDB_SOLRITO.exchwisesetupparam.tminus,  CCSTDB_SOLRITO.exchwisesetupparam.Globalmarginsepr,  ";
                _sqlStatement = _sqlStatement + "  CCSTDB_SOLRITO.exchwisesetupparam.MapinId, CCSTDB_SOLRITO.exchwisesetupparam.director1, CCSTDB_SOLRITO.exchwisesetupparam.director2,  ";
                _sqlStatement = _sqlStatement + "   CCSTDB_SOLRITO.exchwisesetupparam.director3, CCSTDB_SOLRITO.exchwisesetupparam.director4,CCSTDB_SOLRITO.exchwisesetupparam.director5,  ";
                _sqlStatement = _sqlStatement + "  CCSTDB_SOLRITO.exchwisesetupparam.Authorizedsignatory3, CCSTDB_SOLRITO.exchwisesetupparam.Authorizedsignatory4,  ";
                _sqlStatement = _sqlStatement + "  CCSTDB_SOLRITO.exchwisesetupparam.JobStampOCharges, CCSTDB_SOLRITO.exchwisesetupparam.DeliveryStampOCharges,CCSTDB_SOLRITO.exchwisesetupparam.FuturesOwnCharges, CCSTDB_SOLRITO.exchwisesetupparam.Ignoreboillcharges,  ";
                // This chunk ends the column list and also holds the FROM clause. A new column
                // must be inserted before FROM, with a separating comma.
                _sqlStatement = _sqlStatement + "  CCSTDB_SOLRITO.exchwisesetupparam.Optiontylon, CCSTDB_SOLRITO.exchwisesetupparam.Bookequalbrok, CCSTDB_SOLRITO.exchwisesetupparam.Fmcmembership,CCSTDB_SOLRITO.exchwisesetupparam.Tradingmemberexist, CCSTDB_SOLRITO.exchwisesetupparam.CESS, CCSTDB_SOLRITO.exchwisesetupparam.ServTaxOnTurn, CCSTDB_SOLRITO.exchwisesetupparam.ServTaxOnOthers,   CCSTDB_SOLRITO.exchwisesetupparam.ComplianceOfficer,   CCSTDB_SOLRITO.exchwisesetupparam.ComplianceEmailid,   CCSTDB_SOLRITO.exchwisesetupparam.ComplianceContact,  CCSTDB_SOLRITO.exchwisesetupparam.Exchangeemailid,  CCSTDB_SOLRITO.exchwisesetupparam.VerifiedDate,   CCSTDB_SOLRITO.exchwisesetupparam.Verified,  CCSTDB_SOLRITO.exchwisesetupparam.VatCharges, CCSTDB_SOLRITO.exchwisesetupparam.VatHeader            FROM   CCSTDB_SOLRITO.exchwisesetupparam  ";
                // BuildParameterName adds the provider's parameter marker to each name, so the
                // text works with whichever database DBHelper returned. The four names must match
                // the AddInParameter calls below, or the bind fails.
                _sqlStatement = _sqlStatement + " WHERE ( CCSTDB_SOLRITO.exchwisesetupparam.FirmNumber =  " + _objDatabase.BuildParameterName("VCFIRMNUMBER") + " ) AND ( CCSTDB_SOLRITO.exchwisesetupparam.ExchangeCode =  " + _objDatabase.BuildParameterName("VCEXCHANGECODE") + " ) AND ( CCSTDB_SOLRITO.exchwisesetupparam.OPERATION =  " + _objDatabase.BuildParameterName("VCOPERATION") + " ) ";
                // The year filter uses the FinancialYear column, while the select list returns
                // Fayear. The filter value comes from the user, not from an argument.
                _sqlStatement = _sqlStatement + "  AND ( CCSTDB_SOLRITO.exchwisesetupparam.FinancialYear =  " + _objDatabase.BuildParameterName("VCFINANCIALYEAR") + " )";

                objCommand = _objDatabase.GetSqlStringCommand(_sqlStatement);
                // Firm and year are bound from CurrUserObj; only the exchange code and operation
                // come from the caller.
                _objDatabase.AddInParameter(objCommand, "VCFIRMNUMBER", DbType.String, CurrUserObj.FirmNumber);
                _objDatabase.AddInParameter(objCommand, "VCEXCHANGECODE", DbType.String, ExchangeCode);
                _objDatabase.AddInParameter(objCommand, "VCOPERATION", DbType.String, Operation);
                _objDatabase.AddInParameter(objCommand, "VCFINANCIALYEAR", DbType.String, CurrUserObj.FinancialYear);
                // DBHelper.AddCursor adds a cursor parameter named OUT_CURSOR to the command
                // before execution.
                DBHelper.AddCursor(ref objCommand, "OUT_CURSOR");
                // Replaces the empty DataSet created at the start with the filled result.
                objDS = _objDatabase.ExecuteDataSet(objCommand);
            }
            finally
            {
                // The null check covers a failure before GetSqlStringCommand assigned the command,
                // for example while building the SQL.
                if ((objCommand != null))
                {
                    objCommand.Dispose();
                }
            }
            return objDS;
        }

        /// <summary>
        /// Binds each argument to a named parameter of the stored procedure and executes it. It
        /// returns null when ExecuteNonQuery completes, and the caught exception's Message
        /// otherwise, so callers must check for a non-null string. The argument order matches the
        /// other SetExcWiseSetupParam shown, but the parameter names sent here all differ.
        /// </summary>
        public string SetExcWiseSetupParam(string CExchangeCode, string COperation, string CReinitializedContracton, string CReinitializedBill, string CMainMember,
                          string CMembershipCode, string CAuthorizedSignatory1, string CAuthorizedSignatory2, string CSebiRegistrationNumber,
                          double NServiceTax, double NDeliveryTurnoverTax, double NJobbingTurnoverTax, double NOtherCharges, string CStampOn,
                          double NJobStampCharges, string CCarryForwardTaxes, string CServiceTaxHeader, string CTurnoverJobTaxHeader,
                          string CTurnoverDelTaxHeader, string COtherHeader, string CStampHeader, string CNsdlClientId, string CRoundOffTax,
                          string CFaYear, string CFuturesClearingCode, string CDadLaonRealized, string CNsdlDCcode, string CCDslDpId, string CCDslDpCode,
                          string CBrokerageServTaxIncl, string CClubTrade, string CClubLevel, int NPrefTouse, string CParentBrokerClubTrade,
                          double NDerivativesOtherCharges, double NDerivativesStampCharges, double NFuturesCharges, string COtherChargesInrs,
                          string CStampChargesInrs, string CToChargesInrs, string CCBblDpId, string CEnableAddition, double NDeliveryStampCharges,
                          string CContractBillCombine, string CAutoCreateSeries, string CToChargeOnStkPrem, string CPrintBalance,
                          string CAutoCreateScrip, string CCdslPrincipalAccount, string CNsdlCmBpId, string COtherCmBpId, string CTaxesOnMarketRate,
                          string CAllowCustodianMarkup, string CServiceTaxRegistrationNumber, string CEarlyPayInAccountNumber, string CInternalTerminal,
                          string CIgnoreTaxesOnCloseOut, int NBatId, string CCdslClearingMemberId,
                          double NSttexCashJob, double NSttexCashDel, double NSttexfutJob, string CSttCashDelHeader, string CSttCashJobHeader,
                          string CSttDerJobHeader, string COddlotDelCharge, int NTMinus, string CGlobalMarginSeperate, string CMapInId,
                          string CDirector1, string CDirector2, string CDirector3, string CDirector4, string CDirector5,
                          string CAuthorizedSignatory3, string CAuthorizedSignatory4, double NJobStampOCharges, double NDeliveryStampOCharges,
                          double NFuturesOwnCharges, string CIgnoreBillCharges, double NOptTot, string CBookEqualBrokerage, string CFMCMembership,
                          string CTradingMemberExist, double NCessCharges, int NServTaxOnTurn, int NServTaxOnOthers,
                          string CComplianceOfficer, string CComplianceEmailid, string CComplianceContact, string CExchangeEmailid, DateTime DVerifiedDate,
                          int Nverified, double NVatCharges, string CVatHeader)
        {
            // Null signals success. It is assigned only in the catch block.
            string retRes = null;
            string rtnDate = string.Empty;
            DbCommand objCommand = null;
            DataSet objDS = new DataSet();
            try
            {

                // The procedure is addressed as package.procedure. Parameters below are matched to
                // it by name, not by position.
                objCommand = _objDatabase.GetStoredProcCommand(" SETEXCWISESETUPPARAMNEW.USP_EXCWISESETUPPARAM_SET");
                // The firm number comes from the current user rather than from an argument.
                _objDatabase.AddInParameter(objCommand, "VCFIRMNUMBER", DbType.String, CurrUserObj.FirmNumber);
                _objDatabase.AddInParameter(objCommand, "VCEXCHANGECODE", DbType.String, CExchangeCode);
                _objDatabase.AddInParameter(objCommand, "VCOPERATION", DbType.String, COperation);
                _objDatabase.AddInParameter(objCommand, "VCREINITIALIZEDCONTRACTON", DbType.String, CReinitializedContracton);
                _objDatabase.AddInParameter(objCommand, "VCREINITIALIZEDBILL", DbType.String, CReinitializedBill);
                _objDatabase.AddInParameter(objCommand, "VCMAINMEMBER", DbType.String, CMainMember);
                _objDatabase.AddInParameter(objCommand, "VCMEMBERSHIPCODE", DbType.String, CMembershipCode);
                _objDatabase.AddInParameter(objCommand, "VCAUTHORIZEDSIGNATORY1", DbType.String, CAuthorizedSignatory1);
                _objDatabase.AddInParameter(objCommand, "VCAUTHORIZEDSIGNATORY2", DbType.String, CAuthorizedSignatory2);
                _objDatabase.AddInParameter(objCommand, "VCSEBIREGISTRATIONNUMBER", DbType.String, CSebiRegistrationNumber);
                // Tax rates and charge amounts are bound as Double.
                _objDatabase.AddInParameter(objCommand, "NTSERVICETAX", DbType.Double, NServiceTax);
                _objDatabase.AddInParameter(objCommand, "NTDELIVERYTURNOVERTAX", DbType.Double, NDeliveryTurnoverTax);
                _objDatabase.AddInParameter(objCommand, "NTJOBBINGTURNOVERTAX", DbType.Double, NJobbingTurnoverTax);
                _objDatabase.AddInParameter(objCommand, "NTOTHERCHARGES", DbType.Double, NOtherCharges);
                _objDatabase.AddInParameter(objCommand, "VCSTAMPON", DbType.String, CStampOn);
                _objDatabase.AddInParameter(objCommand, "NTJOBSTAMPCHARGES", DbType.Double, NJobStampCharges);
                _objDatabase.AddInParameter(objCommand, "VCCARRYFORWARDTAXES", DbType.String, CCarryForwardTaxes);
                _objDatabase.AddInParameter(objCommand, "VCSERVICETAXHEADER", DbType.String, CServiceTaxHeader);
                _objDatabase.AddInParameter(objCommand, "VCTURNOVERJOBTAXHEADER", DbType.String, CTurnoverJobTaxHeader);
                _objDatabase.AddInParameter(objCommand, "VCTURNOVERDELTAXHEADER", DbType.String, CTurnoverDelTaxHeader);
                _objDatabase.AddInParameter(objCommand, "VCOTHERHEADER", DbType.String, COtherHeader);
                _objDatabase.AddInParameter(objCommand, "VCSTAMPHEADER", DbType.String, CStampHeader);
                _objDatabase.AddInParameter(objCommand, "VCNSDLCLIENTID", DbType.String, CNsdlClientId);
                _objDatabase.AddInParameter(objCommand, "VCROUNDOFFTAX", DbType.String, CRoundOffTax);
                // VCFAYEAR is filled from CurrUserObj.FinancialYear; the CFaYear argument is not
                // bound to any parameter.
                _objDatabase.AddInParameter(objCommand, "VCFAYEAR", DbType.String, CurrUserObj.FinancialYear);
                _objDatabase.AddInParameter(objCommand, "VCFUTURESCLEARINGCODE", DbType.String, CFuturesClearingCode);
                _objDatabase.AddInParameter(objCommand, "VCDADLAONREALIZED", DbType.String, CDadLaonRealized);
                _objDatabase.AddInParameter(objCommand, "VCNSDLDCCODE", DbType.String, CNsdlDCcode);
                _objDatabase.AddInParameter(objCommand, "VCCDSLDPID", DbType.String, CCDslDpId);
                _objDatabase.AddInParameter(objCommand, "VCCDSLDPCODE", DbType.String, CCDslDpCode);
                _objDatabase.AddInParameter(objCommand, "VCBROKERAGESERVTINCL", DbType.String, CBrokerageServTaxIncl);
                _objDatabase.AddInParameter(objCommand, "VCCLUBTRADE", DbType.String, CClubTrade);
                // The parameter name VCCLUSLEVEL follows the Cluslevel column spelling, while the
                // argument is CClubLevel.
                _objDatabase.AddInParameter(objCommand, "VCCLUSLEVEL", DbType.String, CClubLevel);
                // NPrefTouse is sent as Int32.
                _objDatabase.AddInParameter(objCommand, "NPREFTOUSE", DbType.Int32, NPrefTouse);
                _objDatabase.AddInParameter(objCommand, "VCPARENTBCLUBTRADE", DbType.String, CParentBrokerClubTrade);
                _objDatabase.AddInParameter(objCommand, "NTDERROTHERCHARGES", DbType.Double, NDerivativesOtherCharges);
                _objDatabase.AddInParameter(objCommand, "NTDERSTAMPCHARGES", DbType.Double, NDerivativesStampCharges);
                _objDatabase.AddInParameter(objCommand, "NTFUTURESCHARGES", DbType.Double, NFuturesCharges);
                _objDatabase.AddInParameter(objCommand, "VCOTHERCHARGESINRS", DbType.String, COtherChargesInrs);
                _objDatabase.AddInParameter(objCommand, "VCSTAMPCHARGESINRS", DbType.String, CStampChargesInrs);
                _objDatabase.AddInParameter(objCommand, "VCTOCHARGESINRS", DbType.String, CToChargesInrs);
                _objDatabase.AddInParameter(objCommand, "VCCBBLDPID", DbType.String, CCBblDpId);
                _objDatabase.AddInParameter(objCommand, "VCENABLEADDITION", DbType.String, CEnableAddition);
                _objDatabase.AddInParameter(objCommand, "NTDELIVERYSTAMPCHARGES", DbType.Double, NDeliveryStampCharges);
                _objDatabase.AddInParameter(objCommand, "VCCONTRACTBILLCOMBINE", DbType.String, CContractBillCombine);
                _objDatabase.AddInParameter(objCommand, "VCAUTOCREATESERIES", DbType.String, CAutoCreateSeries);
                _objDatabase.AddInParameter(objCommand, "VCTOCHARGEONSTKPREM", DbType.String, CToChargeOnStkPrem);
                _objDatabase.AddInParameter(objCommand, "VCPRINTBALANCE", DbType.String, CPrintBalance);
                _objDatabase.AddInParameter(objCommand, "VCAUTOCREATESCRIP", DbType.String, CAutoCreateScrip);
                _objDatabase.AddInParameter(objCommand, "VCCDSLPRINCIPALACCOUNT", DbType.String, CCdslPrincipalAccount);
                _objDatabase.AddInParameter(objCommand, "VCNSDLCMBPID", DbType.String, CNsdlCmBpId);
                _objDatabase.AddInParameter(objCommand, "VCOTHERCMBPID", DbType.String, COtherCmBpId);
                _objDatabase.AddInParameter(objCommand, "VCTAXESONMARKETRATE", DbType.String, CTaxesOnMarketRate);
                _objDatabase.AddInParameter(objCommand, "VCALLOWCUSTODIANMARKUP", DbType.String, CAllowCustodianMarkup);
                _objDatabase.AddInParameter(objCommand, "VCSERVICETAXREGISTRATIONNUMBER", DbType.String, CServiceTaxRegistrationNumber);
                _objDatabase.AddInParameter(objCommand, "VCEARLYPAYINACCOUNTNUMBER", DbType.String, CEarlyPayInAccountNumber);
                _objDatabase.AddInParameter(objCommand, "VCINTERNALTERMINAL", DbType.String, CInternalTerminal);
                _objDatabase.AddInParameter(objCommand, "VCIGNORETAXESONCLOSEOUT", DbType.String, CIgnoreTaxesOnCloseOut);
                // NBatId is sent as Int32, matching its C# type.
                _objDatabase.AddInParameter(objCommand, "NBATID", DbType.Int32, NBatId);
                _objDatabase.AddInParameter(objCommand, "VCCDSLCLEARINGMEMBERID", DbType.String, CCdslClearingMemberId);
                _objDatabase.AddInParameter(objCommand, "NTSTTEXCASHJOB", DbType.Double, NSttexCashJob);
                _objDatabase.AddInParameter(objCommand, "NTSTTEXCASHDEL", DbType.Double, NSttexCashDel);
                _objDatabase.AddInParameter(objCommand, "NTSTTEXFUTJOB", DbType.Double, NSttexfutJob);
                _objDatabase.AddInParameter(objCommand, "VCSTTCASHDELHEADER", DbType.String, CSttCashDelHeader);
                _objDatabase.AddInParameter(objCommand, "VCSTTCASHJOBHEADER", DbType.String, CSttCashJobHeader);
                _objDatabase.AddInParameter(objCommand, "VCSTTDERJOBHEADER", DbType.String, CSttDerJobHeader);
                _objDatabase.AddInParameter(objCommand, "VCODDLOTDELCHARGE", DbType.String, COddlotDelCharge);
                // NTMinus is an int bound as DbType.Double, so a value of 3 is sent as 3.0.
                _objDatabase.AddInParameter(objCommand, "TMINUS", DbType.Double, NTMinus);
                // This name has no VC prefix, unlike most string parameters here, and must be
                // spelled exactly as the procedure declares it.
                _objDatabase.AddInParameter(objCommand, "GLOBALMARGINSEPERATE", DbType.String, CGlobalMarginSeperate);
                _objDatabase.AddInParameter(objCommand, "VCMAPINID", DbType.String, CMapInId);
                _objDatabase.AddInParameter(objCommand, "VCDIRECTOR1", DbType.String, CDirector1);
                _objDatabase.AddInParameter(objCommand, "VCDIRECTOR2", DbType.String, CDirector2);
                _objDatabase.AddInParameter(objCommand, "VCDIRECTOR3", DbType.String, CDirector3);
                _objDatabase.AddInParameter(objCommand, "VCDIRECTOR4", DbType.String, CDirector4);
                _objDatabase.AddInParameter(objCommand, "VCDIRECTOR5", DbType.String, CDirector5);
                _objDatabase.AddInParameter(objCommand, "VCAUTHORIZEDSIGNATORY3", DbType.String, CAuthorizedSignatory3);
                _objDatabase.AddInParameter(objCommand, "VCAUTHORIZEDSIGNATORY4", DbType.String, CAuthorizedSignatory4);
                _objDatabase.AddInParameter(objCommand, "NTJOBSTAMPOCHARGES", DbType.Double, NJobStampOCharges);
                _objDatabase.AddInParameter(objCommand, "NTDELIVERYSTAMPOCHARGES", DbType.Double, NDeliveryStampOCharges);
                _objDatabase.AddInParameter(objCommand, "NTFUTURESOWNCHARGES", DbType.Double, NFuturesOwnCharges);
                _objDatabase.AddInParameter(objCommand, "VCIGNOREBILLCHARGES", DbType.String, CIgnoreBillCharges);
                _objDatabase.AddInParameter(objCommand, "OPTTOT", DbType.Double, NOptTot);
                _objDatabase.AddInParameter(objCommand, "VCBOOKEQUALBROKERAGE", DbType.String, CBookEqualBrokerage);
                _objDatabase.AddInParameter(objCommand, "VCFMCMEMBERSHIP", DbType.String, CFMCMembership);
                _objDatabase.AddInParameter(objCommand, "VCTRADINGMEMBEREXIST", DbType.String, CTradingMemberExist);
                _objDatabase.AddInParameter(objCommand, "NCESSCHARGES", DbType.Double, NCessCharges);
                // NServTaxOnTurn and NServTaxOnOthers are ints bound as Double under these names.
                _objDatabase.AddInParameter(objCommand, "NSERVTAXONTURN", DbType.Double, NServTaxOnTurn);
                _objDatabase.AddInParameter(objCommand, "NSERVTAXONOTHERS", DbType.Double, NServTaxOnOthers);
                _objDatabase.AddInParameter(objCommand, "VCCOMPLIANCEOFFICER", DbType.String, CComplianceOfficer);
                _objDatabase.AddInParameter(objCommand, "VCCOMPLIANCEEMAILID", DbType.String, CComplianceEmailid);
                _objDatabase.AddInParameter(objCommand, "VCCOMPLIANCECONTACT", DbType.String, CComplianceContact);
                _objDatabase.AddInParameter(objCommand, "VCEXCHANGEEMAILID", DbType.String, CExchangeEmailid);
                // DVerifiedDate is a non-nullable DateTime, so a value is always sent.
                _objDatabase.AddInParameter(objCommand, "VERIFIEDDATE", DbType.DateTime, DVerifiedDate);
                _objDatabase.AddInParameter(objCommand, "VERIFIED", DbType.Int32, Nverified);
                _objDatabase.AddInParameter(objCommand, "VATCHARGES", DbType.Double, NVatCharges);
                // CVatHeader is bound twice, under VATHEADER and under VCVATHEADER, so the
                // procedure receives the same value through both names.
                _objDatabase.AddInParameter(objCommand, "VATHEADER", DbType.String, CVatHeader);
                _objDatabase.AddInParameter(objCommand, "VCVATHEADER", DbType.String, CVatHeader);
                // The affected-row count is not read; completing without an exception is treated
                // as success.
                _objDatabase.ExecuteNonQuery(objCommand);
            }
            catch (Exception ex)
            {
                // Only the message is kept. The exception type and stack trace are dropped before
                // returning.
                retRes = ex.Message;
            }
            finally
            {
                // Skipped when GetStoredProcCommand itself failed and left the command null.
                if ((objCommand != null))
                    objCommand.Dispose();
            }
            // Null after success, or the text of the exception that stopped the save.
            return retRes;
        }
        #endregion
    }
}
