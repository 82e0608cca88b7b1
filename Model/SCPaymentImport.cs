/*
 * Holds one imported payment line, with selection marker, voucher, bank, cheque, client and
 * narration fields, amounts, integer indicators, filler fields and reference numbers, and has no
 * logic of its own.
 */
using System;

namespace Model
{
    /// <summary>SCPaymentImport: the values DAL and BLL set and read on it.</summary>
    public class SCPaymentImport
    {
        /// <summary>
        /// inSelected is an int, not a bool, so a new instance starts at 0.
        /// </summary>
        public int inSelected { get; set; }
        public string icvoucherno { get; set; }
        /// <summary>
        /// idvoucherdate is written as System.DateTime, the same type that DateTime names under the
        /// using directive.
        /// </summary>
        public System.DateTime idvoucherdate { get; set; }
        public string icbankcode { get; set; }
        public string ModeofTransfer { get; set; }
        public string icexchange { get; set; }
        public string icbranchcode { get; set; }
        public string icchequeno { get; set; }
        /// <summary>
        /// inamount, infundamount and Charges are separate doubles; nothing here relates them.
        /// </summary>
        public double inamount { get; set; }
        public string iccontraentry { get; set; }
        public string icclientcode { get; set; }
        public double infundamount { get; set; }
        /// <summary>
        /// icdrcrindicator and iccrdrindicator are two independent strings; the class does not keep
        /// them consistent.
        /// </summary>
        public string icdrcrindicator { get; set; }
        public string iccrdrindicator { get; set; }
        public string icnarration1 { get; set; }
        public string icnarration2 { get; set; }
        public string icnarration3 { get; set; }
        public string icnarration4 { get; set; }
        /// <summary>
        /// icbankreco, icbounce and the other ic-prefixed indicators below are ints although the
        /// same prefix marks strings above, so the prefix says nothing about type.
        /// </summary>
        public int icbankreco { get; set; }
        public int icbounce { get; set; }
        public int icproductindicator { get; set; }
        public int lnSubProductcode { get; set; }
        public int icentryindicator { get; set; }
        public int nPurposecode { get; set; }
        public string icstatus { get; set; }
        public double Charges { get; set; }
        /// <summary>
        /// The filler members mix types: iccFiller to iccFiller4 are strings and incFiller6 is an
        /// int.
        /// </summary>
        public string iccFiller4 { get; set; }
        public int incFiller6 { get; set; }
        public string BankDesc { get; set; }
        public string iccFiller { get; set; }
        public string iccFiller1 { get; set; }
        public string iccFiller2 { get; set; }
        public string iccFiller3 { get; set; }
        public string BankName { get; set; }
        public string BankAcNo { get; set; }
        /// <summary>
        /// TokenNo and cUTRnumber are strings, so any leading zeros are kept as given.
        /// </summary>
        public string TokenNo { get; set; }
        public string cUTRnumber { get; set; }
    }
}
