/*
 * Holds one group of payout settings: an exchange, transaction and voucher dates, a voucher code
 * and number, a cash or bank string, four narration lines, an int npurpose and cdiffaccount.
 */
using System;

namespace Model
{
    /// <summary>InstitutionpayoutSC: the values DAL and BLL set and read on it.</summary>
    public class InstitutionpayoutSC
    {
        public string cSecuritiesexchange { get; set; }
        public DateTime dTransdate { get; set; }
        public string cSecuritiesvoucher { get; set; }
        /// <summary>
        /// nSecuritiesvoucherno is an int and reads 0 until set.
        /// </summary>
        public int nSecuritiesvoucherno { get; set; }
        public DateTime dSecuritiesvoucherdate { get; set; }
        public string cSecuritiescashbank { get; set; }
        public string cSecNarration1 { get; set; }
        public string cSecNarration2 { get; set; }
        public string cSecNarration3 { get; set; }
        public string cSecNarration4 { get; set; }
        public int npurpose { get; set; }
        public string cdiffaccount { get; set; }
    }
}
