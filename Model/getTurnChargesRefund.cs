/*
 * Carries option, exchange, book type, settlement, client, series and firm codes, along with
 * dates, accounts, narration lines, charge codes and file settings, as one flat set of settable
 * properties with no logic. Every member is a string, whatever value it holds, so nothing is
 * parsed, range-checked or defaulted here, and each member starts as null.
 */
using System;

namespace Model
{
    /// <summary>getTurnChargesRefund: the values DAL and BLL set and read on it.</summary>
    public class getTurnChargesRefund
    {
        public string tcOptionType { get; set; }
        public string tcExchangecode { get; set; }
        public string tcBookType { get; set; }
        public string tcbooktypecode { get; set; }
        public string tcSettlement { get; set; }
        public string tnignoreseperatescrip { get; set; }
        public string tcclientcode { get; set; }
        public string tcSeriescode { get; set; }
        public string tcFirmnumber { get; set; }
        /// <summary>
        /// tdJournaldate, tdStartdate, tdEnddate, tdJvDate and tdFindate are strings, so their date
        /// format is whatever the setter writes.
        /// </summary>
        public string tdJournaldate { get; set; }
        public string tcSpecialjv { get; set; }
        public string tcSpecialbooktypecode { get; set; }
        public string tnSpecialvallan { get; set; }
        public string tnServiceTax { get; set; }
        public string tdStartdate { get; set; }
        public string tnProductCode { get; set; }
        public string tcOffsetaccount { get; set; }
        public string tcservicetaxaccount { get; set; }
        /// <summary>
        /// The narration comes as four fixed lines, tcNarrationline1 to tcNarrationline4, with no
        /// collection behind them.
        /// </summary>
        public string tcNarrationline1 { get; set; }
        public string tcNarrationline2 { get; set; }
        public string tcNarrationline3 { get; set; }
        public string tcNarrationline4 { get; set; }
        public string tcFileGenerate { get; set; }
        public string tdEnddate { get; set; }
        public string tnDatasessionid { get; set; }
        /// <summary>
        /// tnChargeamount and tnRefundamount are strings. Using them as numbers needs parsing by
        /// the caller, and empty or null values are not handled here.
        /// </summary>
        public string tnChargeamount { get; set; }
        public string tcSeriestag { get; set; }
        /// <summary>
        /// The CGST, SGST, IGST and UGST charge codes are four separate members, and none is filled
        /// from another.
        /// </summary>
        public string tcCgstchargecode { get; set; }
        public string tcSgstchargecode { get; set; }
        public string tcIgstchargecode { get; set; }
        public string tcUgstchargecode { get; set; }
        public string tnUseChqbouncenarration { get; set; }
        public string tnSeperateentry { get; set; }
        public string tdJvDate { get; set; }
        public string tcPayXmlfile { get; set; }
        public string tdFindate { get; set; }
        public string tcButtonClick { get; set; }
        public string tcXmlFileName { get; set; }
        public string tcServicestate { get; set; }
        public string tcCtcltype { get; set; }
        public string tnRefundamount { get; set; }
        public string tcChargetype { get; set; }
        public string tnUsemastersetting { get; set; }
        public string tnAcrosssegment { get; set; }
        public string tcExchangeoperation { get; set; }
        public string tcSegmentpermitted { get; set; }
    }
}
