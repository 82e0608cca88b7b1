/*
 * Carries one stock ledger line: client names, alias names and address sets, each in three string
 * slots, then the transaction date, scrip identifiers, five decimal quantity columns and
 * settlement and processing codes. It is a plain property bag with no logic.
 */
using System;

namespace Model
{
    public class getWeeklyLedgerClearStk
    {
        /// <summary>
        /// Names and addresses come in numbered triples; the three slots are separate strings, not
        /// joined or trimmed here.
        /// </summary>
        public string CCLIENTNAME1 { get; set; }
        public string CCLIENTNAME2 { get; set; }
        public string CCLIENTNAME3 { get; set; }
        public string CMAILINGADDRESS1 { get; set; }
        public string CMAILINGADDRESS2 { get; set; }
        public string CMAILINGADDRESS3 { get; set; }
        public string CPHYSICALADDRESS1 { get; set; }
        public string CPHYSICALADDRESS2 { get; set; }
        public string CPHYSICALADDRESS3 { get; set; }
        public string ALIAS_NAME1 { get; set; }
        public string ALIAS_NAME2 { get; set; }
        public string ALIAS_NAME3 { get; set; }
        public string MAIL_ADDR1 { get; set; }
        public string MAIL_ADDR2 { get; set; }
        public string MAIL_ADDR3 { get; set; }
        public string PCS_ADDR1 { get; set; }
        public string PCS_ADDR2 { get; set; }
        public string PCS_ADDR3 { get; set; }
        public DateTime DTRANSDATE { get; set; }
        public string CBOOKTYPE { get; set; }
        public string CMIR { get; set; }
        public string CISIN { get; set; }
        public string CNOTES { get; set; }
        public string CSCRIP { get; set; }
        public string CSERIES { get; set; }
        public string CVALUE { get; set; }
        /// <summary>
        /// The quantities are decimal, so fractional quantities are held exactly; nothing here
        /// relates OPENQTY to the receipt, transfer and issue columns.
        /// </summary>
        public decimal OPENQTY { get; set; }
        public decimal QTYRECEIPT { get; set; }
        public decimal QTYTRANSIN { get; set; }
        public decimal QTYISSUE { get; set; }
        public decimal QTYTRANSOUT { get; set; }
        public string CSETT_NO { get; set; }
        public string CSETT_TYPE { get; set; }
        public string CPROCLEVEL { get; set; }
        public string CPROCCODE { get; set; }
        public string CPROCDESCRIPTION { get; set; }
        public string CNOTESCODE { get; set; }
        public string CNOTEDESCRPTION { get; set; }
        public string CPROCFLAG { get; set; }
        public string CPERIPURPOSE { get; set; }
    }
}
