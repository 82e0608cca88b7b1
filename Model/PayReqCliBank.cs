/*
 * A plain data holder with public auto-properties and no behaviour. Strings start null, Token,
 * FinYear and the doubles start at 0, and the two DateTime? fields start null.
 */
using System;

namespace Model
{
    /// <summary>PayReqCliBank: the values the BLL sets and reads on it.</summary>
    public class PayReqCliBank
    {
        public int Token { get; set; }
        public string Clientcode { get; set; }
        public string ClientName { get; set; }
        /// <summary>
        /// RequestedDate is nullable, unlike most dates in these models, so an absent value stays
        /// null instead of becoming DateTime.MinValue.
        /// </summary>
        public DateTime? RequestedDate { get; set; }
        public string UserID { get; set; }
        public double ReceivedAmt { get; set; }
        public string Remark { get; set; }
        public string Status { get; set; }
        public string BankCode { get; set; }
        public string BankName { get; set; }
        public string PaymentMode { get; set; }
        public string BankAccountNumber { get; set; }
        public int FinYear { get; set; }
        public string IFSCCode { get; set; }
        public string VoucherNumber { get; set; }
        public string RealizationStatus { get; set; }
        public string Entrydoneat { get; set; }
        public string UserAction { get; set; }
        public string ApprovedBy { get; set; }
        public string BranchCode { get; set; }
        public string AcceptedMode { get; set; }
        public double ClearBalance { get; set; }
        public string PanNumber { get; set; }
        public DateTime? ApprovedDate { get; set; }
        public string cSource { get; set; }
        public string FirmBank { get; set; }
        public string Cmobilenumber { get; set; }
        public string Cemailaddress { get; set; }
        /// <summary>
        /// bImage and cImage are independent properties, and nothing here keeps them in step, so
        /// code that sets one decides for itself whether the other must change. bImage is an array
        /// reference, so assigning it shares the caller's array rather than copying it.
        /// </summary>
        public byte[] bImage { get; set; }
        public string cImage { get; set; }
    }
}
