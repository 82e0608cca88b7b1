/*
 * Builds client-information model objects from single DataRow results, with one converter per
 * model type. Each converter creates a new model and copies named columns into its properties
 * through the bllBase String, Int32, Double and DateTime helpers. Flag columns go through
 * ConvertToBool instead, which gets the column name, a DataTable and the row. Indexing a DataRow
 * by name throws when the column is absent from its table, so each query feeding a converter must
 * return every column that converter names. The methods share no state and build their result only
 * from their arguments, so they can be called in any order.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;

namespace DAL
{
    public partial class dalClientInformation
    {
        

        /// <summary>
        /// Maps one institutional-parameter row. Its three flag columns are resolved against
        /// dtTables, the table passed in here, while the other converters hand their dtModel
        /// argument to ConvertToBool.
        /// </summary>
        private InstitutionalParameterSC ConvertDataRowToIPSCModelClass(DataRow dtRow, DataTable dtTables)
        {
            var oitem = new InstitutionalParameterSC();
            // The Line1 to Line5 properties take c_Line1 to c_Line5 one to one. If any of these
            // five columns is missing, the whole conversion fails with an exception rather than
            // leaving that line blank.
            oitem.Line1=bllBase.String(dtRow["c_Line1"]);
            oitem.Line2=bllBase.String(dtRow["c_Line2"]);
            oitem.Line3=bllBase.String(dtRow["c_Line3"]);
            oitem.Line4=bllBase.String(dtRow["c_Line4"]);
            oitem.Line5=bllBase.String(dtRow["c_Line5"]);
            oitem.Cbsecustodian=bllBase.String(dtRow["c_CbseCustodian"]);
            oitem.Cnsecustodian=bllBase.String(dtRow["c_CnseCustodian"]);
            // Parentscheme is the first integer field, read through bllBase.Int32 like
            // n_MarginalClient, n_OmegoClient and n_TDSonBrokerage further down.
            oitem.Parentscheme=bllBase.Int32(dtRow["n_ParentScheme"]);
            oitem.Backofficecode=bllBase.String(dtRow["c_BackOfficeCode"]);
            // ConvertToBool is given the column name rather than the cell value, so it can look
            // the column up in dtTables as well as read dtRow. The string must therefore match the
            // column name in both.
            oitem.Ctaxesallinclusive=ConvertToBool("c_CtaxesAllInclusive",dtTables, dtRow);           
            oitem.Cbankcode=bllBase.String(dtRow["c_BankCode"]);
            oitem.Cbsefocustodian = bllBase.String(dtRow["c_CbseFoCustodian"]);
            oitem.Cnsefocustodian=bllBase.String(dtRow["c_CnseFoCustodian"]);
            oitem.Ccmcxcashparticipant=bllBase.String(dtRow["c_CCmcxCashParticipant"]);
            oitem.Ccmcxcashfoparticipant=bllBase.String(dtRow["c_CCmcxCashFoParticipant"]);
            oitem.Ccstpprovider=bllBase.String(dtRow["c_CCstpProvider"]);
            oitem.Clientexchangecode=bllBase.String(dtRow["c_clientExchangeCode"]);
            oitem.Custodiansebiregno=bllBase.String(dtRow["c_CustodianSebiRegNo"]);
            oitem.Comgeoacronym=bllBase.String(dtRow["c_ComGeoAcronym"]);
            oitem.Stptradebreakup=ConvertToBool("c_StpTradeBreakup",dtTables,dtRow);
            oitem.Sebiregistration=bllBase.String(dtRow["c_SebiRegistration"]);
            oitem.Nmarginalclient=bllBase.Int32(dtRow["n_MarginalClient"]);
            oitem.Nomegoclient=bllBase.Int32(dtRow["n_OmegoClient"]);
            // The two properties with a capital C after the prefix map to c_FundManagerCode and
            // c_Domicile.
            oitem.CFundManagerCode=bllBase.String(dtRow["c_FundManagerCode"]);
            oitem.CDomicile=bllBase.String(dtRow["c_Domicile"]);
            // c_outputFlag is the third flag column, handled the same way as c_CtaxesAllInclusive
            // and c_StpTradeBreakup.
            oitem.COutputflag=ConvertToBool("c_outputFlag", dtTables, dtRow);
            oitem.nTdsonbrokerage=bllBase.Int32(dtRow["n_TDSonBrokerage"]);
            // A fresh object is returned on every call, so callers may change it without affecting
            // later conversions.
            return oitem;

        }
        /// <summary>
        /// Maps one KYC-registration row, mostly text codes paired with their descriptions. The
        /// only flag, c_PoliticalRelation, is resolved against dtModel, so dtModel must describe
        /// that column.
        /// </summary>
        private KraClientDetailsSC ConvertDataRowToKRASCModelClass(DataRow dtRow, DataTable dtTables, DataTable dtModel)
        {
            var oitem = new KraClientDetailsSC();
            oitem.Centitycode= bllBase.String(dtRow["c_EntityCode"]);
            oitem.Centitydesc = bllBase.String(dtRow["c_EntityDesc"]);
            oitem.Capplicationnumber = bllBase.String(dtRow["c_ApplicationNumber"]);
            // Three dates are taken here, statement, application and business date, each through
            // bllBase.DateTime.
            oitem.Dtstatement = bllBase.DateTime(dtRow["dt_Statement"]);
            oitem.Dapplicationdate = bllBase.DateTime(dtRow["dt_Application_Date"]);
            oitem.dtbusinessdt = bllBase.DateTime(dtRow["dt_business_dt"]);
            oitem.Cpancopyenclosed = bllBase.String(dtRow["c_pan_copy_enclosed"]);
            oitem.Cpanexempted = bllBase.String(dtRow["c_PANExempted"]);
            oitem.Cpanexemptcode = bllBase.String(dtRow["c_PANExemptCode"]);
            oitem.Cpanexemptdesc = bllBase.String(dtRow["c_PANExemptDesc"]);            
            oitem.Cfatherhusbandname = bllBase.String(dtRow["c_FatherHusbandName"]);
            oitem.Cnationalitycode = bllBase.String(dtRow["c_NationalityCode"]);
            oitem.Cnationalitydesc = bllBase.String(dtRow["c_NationalityDesc"]);
            // Nationality is spread over several columns: the code and its description, a country
            // code for the other case, and two separate free-text fields, c_NationalityOthers and
            // c_OtherNationality, which are kept apart.
            oitem.Cothercountrycode = bllBase.String(dtRow["c_OtherCountryCode"]);
            oitem.Cnationalityothers= bllBase.String(dtRow["c_NationalityOthers"]);
            oitem.Othernationality = bllBase.String(dtRow["c_OtherNationality"]);
            oitem.Cresdstatuscode= bllBase.String(dtRow["c_ResdStatusCode"]);
            oitem.Cresdstatusdesc=bllBase.String(dtRow["c_ResdStatusDesc"]);
            oitem.Coccupationcode= bllBase.String(dtRow["c_Occupationcode"]);
            oitem.Coccupationdesc = bllBase.String(dtRow["c_occupationdesc"]);
            oitem.Coccupationothers = bllBase.String(dtRow["c_occupationothers"]);
            oitem.Cplaceofincorporation = bllBase.String(dtRow["c_PlaceofIncorporation"]);
            oitem.Canyotherinformation = bllBase.String(dtRow["c_AnyOtherInformation"]);
            oitem.Caddressproofcode = bllBase.String(dtRow["c_AddressProofcode"]);
            oitem.Ccorrespondenceaddproof = bllBase.String(dtRow["c_CorrespondenceAddProof"]);
            oitem.Caddressproofrefid = bllBase.String(dtRow["c_AddressProofRefID"]);
            oitem.Cperaddressproofcode = bllBase.String(dtRow["c_PerAddProofcode"]);
            oitem.Cperproofdesc = bllBase.String(dtRow["c_PerProofDesc"]);
            oitem.Cpfraddressproofrefid = bllBase.String(dtRow["c_PfrAddressProofRefID"]);            
            // The two permanent-address proof dates, dt_Pfr_AddressProofDate and
            // dt_Pfr_AddressProofDate1, go to separate properties, with the suffix 1 kept. The
            // correspondence proof date sits between them.
            oitem.Dpfraddressproofdate = bllBase.DateTime(dtRow["dt_Pfr_AddressProofDate"]);
            oitem.Daddressproofdate = bllBase.DateTime(dtRow["dt_AddressProofDate"]);
            oitem.Dpfraddressproofdate1 = bllBase.DateTime(dtRow["dt_Pfr_AddressProofDate1"]);
            oitem.Cdocsubmissioncode= bllBase.String(dtRow["c_DocSubmissionCode"]);
            oitem.Personivp = bllBase.String(dtRow["c_personivp"]);
            oitem.Ivppersondesig= bllBase.String(dtRow["c_ivppersondesig"]);
            oitem.Ivporgname = bllBase.String(dtRow["c_ivporgname"]);
            // The column name here starts with a capital C. DataRow lookup by name still finds
            // c_amlCategory, because DataColumnCollection falls back to a case-insensitive match
            // when there is no exact one.
            oitem.CAmlcategory = bllBase.String(dtRow["C_amlCategory"]);
            oitem.Cnriproofdesc = bllBase.String(dtRow["c_nriproofdesc"]);
            oitem.CPoliticalExposed = bllBase.String(dtRow["c_PoliticalExposed"]);
            // CPoliticalExposed stays text, while CPoliticalRelation is converted to a flag.
            oitem.CPoliticalRelation = ConvertToBool("c_PoliticalRelation", dtModel, dtRow);
            return oitem;
        }

        /// <summary>
        /// Maps one bank and depository charges row. The rates, minimum costs and percentage
        /// minimums are all read as doubles, for example n_InterestRate, n_GracePeriod and each
        /// Min/MinPercent pair for DR, CR, pledge and unpledge.
        /// </summary>
        private BankandDpOtherDetailsSC ConvertDataRowToBankandDpOtherDetailsSCCModelClass(DataRow dtRow, DataTable dtTables,DataTable dtModel)
        {
            
            var oitem = new BankandDpOtherDetailsSC();
            oitem.Ninterestrate = bllBase.Double(dtRow["n_InterestRate"]);
            oitem.Ngraceperiod = bllBase.Double(dtRow["n_GracePeriod"]);
            oitem.Ncreditinterest = bllBase.Double(dtRow["n_CreditInterest"]);
            oitem.Ndrcostmin = bllBase.Double(dtRow["n_DRCostMin"]);
            oitem.Ndrcostminpercent = bllBase.Double(dtRow["n_DRCostMinPercent"]);
            oitem.Ncrcostmin = bllBase.Double(dtRow["n_CRCostMin"]);
            oitem.Ncrcostminpercent = bllBase.Double(dtRow["n_CRCostMinPercent"]);
            oitem.Nholdingcost = bllBase.Double(dtRow["n_HoldingCost"]);
            oitem.Npledgecostmin = bllBase.Double(dtRow["n_PledgeCostMin"]);
            oitem.Npledgecostminpercent = bllBase.Double(dtRow["n_PledgeCostMinPercent"]);
            oitem.Nunpledgecostmin = bllBase.Double(dtRow["n_UnPledgeCostMin"]);
            oitem.Nunpledgecostminpercent = bllBase.Double(dtRow["n_UnPledgeCostMinPercent"]);
            // From here on, the payout status, interest frequency, bank and priority grade are
            // kept as text.
            oitem.Cpayoutstatus = bllBase.String(dtRow["c_payoutstatus"]);
            oitem.Cinterestfrequency = bllBase.String(dtRow["c_InterestFrequency"]);
            oitem.Cmsbank = bllBase.String(dtRow["c_MSBank"]);
            oitem.PriorityGrade= bllBase.String(dtRow["c_PriorityGrade"]);
            // n_InterExchangeIV is also read by the bill-details converter. Given the same row and
            // model table, both models get the same flag value, even though the column has an n_
            // prefix.
            oitem.Ninterexchangeiv = ConvertToBool("n_InterExchangeIV", dtModel, dtRow);            
            oitem.cchequprintname = bllBase.String(dtRow["c_chequprintname"]);          
            return oitem;
        }

        /// <summary>
        /// Maps one bill-details row. It first reads three delivery modes as text, then ten flags
        /// through ConvertToBool against dtModel, then integer limits, and last the authorization
        /// fields.
        /// </summary>
        private BillDetailsSC ConvertDataRowToBillDetailsSCCModelClass(DataRow dtRow, DataTable dtTables,DataTable dtModel)
        {

            var oitem = new BillDetailsSC();
            oitem.Ccontractdelivery = bllBase.String(dtRow["c_ContractDelivery"]);
            oitem.Cbilldelivery = bllBase.String(dtRow["c_BillDelivery"]);
            oitem.Csharesdelivery=bllBase.String(dtRow["c_SharesDelivery"]);
            // Every flag from c_PrintBill to n_Consolidate needs a matching column in both dtModel
            // and dtRow.
            oitem.Cprintbill = ConvertToBool("c_PrintBill", dtModel, dtRow);
            oitem.Cscripwisebill = ConvertToBool("c_ScripWiseBill", dtModel, dtRow);
            oitem.Cconsolidatebill = ConvertToBool("c_ConsolidateBill", dtModel, dtRow);
            oitem.Cchargecfmargininbill = ConvertToBool("c_ChargeCFMarginInBill", dtModel, dtRow);
            oitem.Cshowmarginseperately = ConvertToBool("c_ShowMarginSeperately", dtModel, dtRow);
            oitem.Cshowbadlaseperately = ConvertToBool("c_ShowBadlaSeperately", dtModel, dtRow);
            oitem.Cchargedailymargininbill = ConvertToBool("c_ChargeDailyMarginInBill", dtModel, dtRow);
            oitem.Cchargevolmargininbill = ConvertToBool("c_ChargeVolMarginInBill", dtModel, dtRow);
            oitem.Ninterexchangeiv = ConvertToBool("n_InterExchangeIV", dtModel, dtRow);
            oitem.Nconsolidate = ConvertToBool("n_Consolidate", dtModel, dtRow);
            oitem.Ccashmarginac=bllBase.String(dtRow["c_CashMarginAc"]);
            // The variance, turnover, mark-to-market, exposure, margin and net-worth values are
            // read as Int32. Any fraction the database holds is handled by bllBase.Int32.
            oitem.Nvarpercentage=bllBase.Int32(dtRow["n_VarPercentage"]);
            oitem.Nturnoverlimit=bllBase.Int32(dtRow["n_TurnoverLimit"]);
            oitem.Nturnovertimes=bllBase.Int32(dtRow["n_TurnoverTimes"]);
            oitem.Nturnovermargin=bllBase.Int32(dtRow["n_TurnoverMargin"]);
            oitem.Nmarktomarket=bllBase.Int32(dtRow["n_MarkToMarket"]);
            oitem.Nnetexposure=bllBase.Int32(dtRow["n_NetExposure"]);
            oitem.Nnetmargin=bllBase.Int32(dtRow["n_NetMargin"]);
            oitem.Nnetworth=bllBase.Int32(dtRow["n_NetWorth"]);            
            oitem.Cfinancialmargin=bllBase.String(dtRow["c_FinancialMargin"]);
            oitem.Cauthorizationtype=bllBase.String(dtRow["c_AuthorizationType"]);
            // dt_AuthorizationDate is the only date in this model. It is read alongside the
            // authorization type and status.
            oitem.Dauthorizationdate=bllBase.DateTime(dtRow["dt_AuthorizationDate"]);
            oitem.Cstatus=bllBase.String(dtRow["c_status"]);
            oitem.CPoacategoryname = bllBase.String(dtRow["c_poacategoryname"]);
            return oitem;

        }
    }
}
