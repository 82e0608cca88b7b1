/*
 * Carries one row of account, bank, cheque, narration and voucher values as public
 * auto-properties, with raw bytes in bImage and text in bpdf.
 */
using System;

namespace Model
{
    public class CashBankFillGrid
    {
        /// <summary>
        /// bImage is a byte array that starts null; the getter hands back the same array that was
        /// set, not a copy.
        /// </summary>
        public byte[] bImage { get; set; }
        public string bpdf { get; set; }
        public string AcCode { get; set; }
        public string OldAcCode { get; set; }
        public string AcName { get; set; }
        public string DrCr { get; set; }
        /// <summary>
        /// DrAmount and CrAmount are separate doubles that read 0 when unset.
        /// </summary>
        public double DrAmount { get; set; }
        public double CrAmount { get; set; }
        public string Bankcode { get; set; }
        public string BankName { get; set; }
        public string Cheque { get; set; }
        public string Account { get; set; }
        public string Narration { get; set; }
        public string Narrat2 { get; set; }
        public string Narrat3 { get; set; }
        public string Narrat4 { get; set; }
        public string Temp { get; set; }
        public string InCode { get; set; }
        public string Branchcode { get; set; }
        public string VoucherNumber { get; set; }
        public DateTime VoucherDate { get; set; }
        public string ValMember { get; set; }
        public string cutrnumber { get; set; }
        public string InvNo { get; set; }
        public DateTime InvDt { get; set; }
        public int RowCount { get; set; }
    }
}
