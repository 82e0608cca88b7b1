/*
 * Carries a dated entry with two double amounts, followed by many text fields, including a second
 * amount and a quantity held as strings. It is a plain container: no member reads or updates
 * another, and nothing is validated.
 */
using System;

namespace Model
{
    /// <summary>paymentmov: the values the BLL sets and reads on it.</summary>
    public class paymentmov
    {
        public DateTime dTransactiondate { get; set; }
        public string cVouchernumber { get; set; }
        public string cAccountcode { get; set; }
        public string cAccountname { get; set; }
        /// <summary>
        /// Two separate doubles; the class keeps no net or total, and binary doubles may not hold
        /// decimal amounts exactly.
        /// </summary>
        public double nDramount { get; set; }
        public double nCramount { get; set; }
        public string cDescript1 { get; set; }
        public string cDescript2 { get; set; }
        public string cDescript3 { get; set; }
        public string cDescript4 { get; set; }
        public int nDescripttype { get; set; }
        public string cTransfercode { get; set; }
        public string cTransferclient { get; set; }
        public string cTransferbranchcode { get; set; }
        public string cBankcode { get; set; }
        public string cBankaccountnumber { get; set; }
        public string issuername { get; set; }
        public string applicationno { get; set; }
        public string issueclosedate { get; set; }
        public string clientbankname { get; set; }
        public string clientbankac { get; set; }
        public string errmsg { get; set; }
        public string sharetype { get; set; }
        public string issuetype { get; set; }
        public string opentype { get; set; }
        public string ichequeno { get; set; }
        public string ichequedate { get; set; }
        public string applytype { get; set; }
        /// <summary>
        /// Text, unlike nDramount and nCramount, so it must be parsed before any sum; nothing links
        /// it to those doubles.
        /// </summary>
        public string amount { get; set; }
        public string blockbankname { get; set; }
        public string blockbankac { get; set; }
        public string quantity { get; set; }
        public string http { get; set; }
    }
}
