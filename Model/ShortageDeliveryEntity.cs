/*
 * Bundles one request's options mostly as text, plus two int members. Nothing here parses,
 * defaults or validates them, so a flag-like member such as tnEncyrption holds whatever string the
 * caller set, or null if never set.
 */
using System;

namespace Model
{
    /// <summary>ShortageDeliveryEntity: the values DAL and BLL set and read on it.</summary>
    public class ShortageDeliveryEntity
    {
        /// <summary>
        /// TransferDt, PayoutDt, tdMarketdate, tdRepledgeexecutiondate, tdPrevtransactiondate and
        /// TransactionDate are text rather than DateTime. Their format is whatever the caller
        /// writes, and they need parsing before comparison.
        /// </summary>
        public string TransferDt { get; set; }
        public string PayoutDt { get; set; }
        public string OptionType { get; set; }
        public string ZipFileName { get; set; }
        /// <summary>
        /// ShortageToFromExch and AngleSelection are the only ints. They read 0 when unset, and the
        /// class gives no meaning to particular values.
        /// </summary>
        public int ShortageToFromExch { get; set; }
        public string OperatorCriteria { get; set; }
        public int AngleSelection { get; set; }
        public string ExchangeCode { get; set; }
        public string BookType { get; set; }
        /// <summary>
        /// Text here, unlike the int Settlement in ShortageDeliveryGrid, so copying between them
        /// needs parsing.
        /// </summary>
        public string Settlement { get; set; }
        public string NodelFilter { get; set; }
        public string PhysicalFilter { get; set; }
        public string DematFilter { get; set; }
        public string SettlementFilter { get; set; }
        public string MrgnStk { get; set; }
        public string tcNbfcfirm { get; set; }
        /// <summary>
        /// ZipFileName, ZipFileName_1 and ZipFileName_2 are three independent strings, and none is
        /// derived from another.
        /// </summary>
        public string ZipFileName_2 { get; set; }
        public string OperationName { get; set; }
        public string ZipFileName_1 { get; set; }
        public string tnIncludeNonPoastocks { get; set; }
        public string tnMarketHoursPayin { get; set; }
        public string tcPoatomarketpayinsettlementfilter { get; set; }
        public string tdMarketdate { get; set; }
        public string tnAddbacktopoa { get; set; }
        public string tdRepledgeexecutiondate { get; set; }
        public string tnEncyrption { get; set; }
        public string tnGrosslevelRRQ { get; set; }
        public string tnInvokefileformat { get; set; }
        public string tnTransnetformat { get; set; }
        public string tnCommonfileformat { get; set; }
        public string tnDirectPayin { get; set; }
        public string tcPoadpid { get; set; }
        public string tnUseAgreementnumber { get; set; }
        public string tnAscendingOrder { get; set; }
        public string tlDeductrepledge { get; set; }
        public string tdPrevtransactiondate { get; set; }
        public string TransactionDate { get; set; }
        public string tnProductbreakup { get; set; }
        public string OrderBy { get; set; }
        public string TransactionTypeName { get; set; }
    }
}
