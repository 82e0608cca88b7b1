/*
 * Holds one receipt request: client and token, request code and date, deposit mode, amount, bank
 * and account, cheque details with the cheque image as bytes, document and letter values, status
 * and image-check values, and the user action.
 */
using System;

namespace Model
{
    /// <summary>ReceiptRequestEntity: the values DAL and BLL set and read on it.</summary>
    public class ReceiptRequestEntity
    {
        public string Clientcode { get; set; }
        public long Tokennumber { get; set; }
        public string Remark { get; set; }
        public string ImageStatus { get; set; }
        public string ImageRemark { get; set; }
        public string ImageCheckedBy { get; set; }
        public string Status { get; set; }
        public string Firmbank { get; set; }
        public string Chequeno { get; set; }
        public int nUniqAspID { get; set; }
        public long Reqcode { get; set; }
        public DateTime Requestdate { get; set; }
        public string Depositmode { get; set; }
        public string Pifno { get; set; }
        /// <summary>
        /// AmountRequested is a double that defaults to 0, and nothing here checks that it is
        /// positive.
        /// </summary>
        public double AmountRequested { get; set; }
        public string Bankcode { get; set; }
        public string BankAccountNumber { get; set; }
        /// <summary>
        /// Chkimage holds bytes, while Docimage and Ddconfirmletter are strings.
        /// </summary>
        public byte[] Chkimage { get; set; }
        public string Docimage { get; set; }
        public string Ddconfirmletter { get; set; }
        public string Makerchequer { get; set; }
        public string UserAction { get; set; }
    }
}
