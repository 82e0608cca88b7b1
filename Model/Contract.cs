/*
 * Collects a contract record as auto-properties only. It holds trade and settlement identifiers,
 * price, quantity and charge amounts, and parallel address and contact blocks for Compony,
 * IndiaCompony, Family and Reg. It also carries mail body and subject text for client and family,
 * and three Permissions references. No amount is derived from another, so NetAmount,
 * GrossConsideration and SettlementAmount hold only what the caller assigns.
 */
using System;

namespace Model
{
    /// <summary>Contract: a contract note row as the job reports load it for mailing (client,
    /// family and SCB addresses and permissions, the trade and its charges), and as the mail
    /// report reads it back by ClientCode.</summary>
    [Serializable]
    public class Contract
    {
        /// <summary>
        /// BuySell is a free string; nothing here limits it to particular values.
        /// </summary>
        public string BuySell { get; set; }
        public string ClientCode { get; set; }
        public string ClientName { get; set; }
        public string ComponyAddress1 { get; set; }
        public string ComponyAddress2 { get; set; }
        public string ComponyAddress3 { get; set; }
        public string ComponyFax { get; set; }
        public string cClientdomicilecountry { get; set; }
        public string cFamilydomicilecountry { get; set; }
        public string ComponyTelephone { get; set; }
        public string DescriptionPDF { get; set; }
        public string DescriptionXLS { get; set; }
        public string Exchange { get; set; }
        public string FamilyAddress1 { get; set; }
        public string FamilyAddress2 { get; set; }
        public string FamilyAddress3 { get; set; }
        public string FamilyFax { get; set; }
        public string FamilyName { get; set; }
        /// <summary>
        /// FINAL_RAT4 is a double set and read independently of PricePerUnit.
        /// </summary>
        public double FINAL_RAT4 { get; set; }
        public string FamilyCode { get; set; }
        public string IndiaComponyAddress1 { get; set; }
        public string IndiaComponyAddress2 { get; set; }
        public string IndiaComponyAddress3 { get; set; }
        public string IndiaComponyFax1 { get; set; }
        public string IndiaComponyTelephone1 { get; set; }
        public string IndiaComponyCity { get; set; }
        public string IndiaComponyCountry { get; set; }
        public string IndiaComponyPinCode { get; set; }
        public string IndiaComponyEmail1 { get; set; }
        public string IndiaComponyEmail2 { get; set; }
        public string SettlementNumber { get; set; }
        public string ISIN { get; set; }
        public string CusipCOde { get; set; }
        public string GroupName { get; set; }
        public string GroupCode { get; set; }
        public string FamilyEmailID { get; set; }
        public string OrderNumber { get; set; }
        public double OtherFees { get; set; }
        public double PricePerUnit { get; set; }
        /// <summary>
        /// Quantity is an int while the price and amounts are doubles, so Quantity * PricePerUnit
        /// yields a double.
        /// </summary>
        public int Quantity { get; set; }
        public string ScripCode { get; set; }
        public string ScripName { get; set; }
        public double SecueritiesTransectionTax { get; set; }
        public double ServiceTax { get; set; }
        /// <summary>
        /// SettlementDate is a non-nullable DateTime, so an unset contract reads default(DateTime)
        /// here.
        /// </summary>
        public DateTime SettlementDate { get; set; }
        public string TradeNumber { get; set; }
        public string ScbEmailID { get; set; }
        public string ClientEmailID { get; set; }
        public string clientemailCC { get; set; }
        public string clientemailbcc { get; set; }
        public double Commission { get; set; }
        public double GrossConsideration { get; set; }
        public double NetAmount { get; set; }
        public double SettlementAmount { get; set; }
        /// <summary>
        /// Client, SCB and Family are references that start null. Because the class is marked
        /// Serializable, runtime serialization of a Contract also needs the Permissions type to be
        /// serializable whenever these are set.
        /// </summary>
        public Permissions Client { get; set; }
        public Permissions SCB { get; set; }
        public Permissions Family { get; set; }
        public string ClientMailBody { get; set; }
        public string ClientMailSubject { get; set; }
        public string FamilyMailBody { get; set; }
        public string FamilyMailSubject { get; set; }
        public string ContractNo { get; set; }
        /// <summary>
        /// OptOutFlag, OptOutFlagFam, COnfirmation and InstMarker are ints, so an unset flag reads
        /// 0.
        /// </summary>
        public int OptOutFlag { get; set; }
        public int OptOutFlagFam { get; set; }
        public string ModeOfSettlement { get; set; }
        public string BICCode { get; set; }
        public string RegAdd1 { get; set; }
        public string RegAdd2 { get; set; }
        public string RegAdd3 { get; set; }
        public string RegFax { get; set; }
        public string RegTel { get; set; }
        public int COnfirmation { get; set; }
        public string segmentFii { get; set; }
        public int InstMarker { get; set; }
        public string ClientTelephone { get; set; }
        public string ClientFax { get; set; }
    }
}
