/*
 * Carries one record of codes, names, amounts and image data as public auto-properties, with no
 * logic of its own.
 */
namespace Model
{
    /// <summary>modABMSCIPayReq: the values the BLL sets and reads on it.</summary>
    public class modABMSCIPayReq
    {
        public string ClientCode { get; set; }
        public string ClientName { get; set; }
        public int ProductCode { get; set; }
        public int IntraDay { get; set; }
        public string ProductDesc { get; set; }
        /// <summary>
        /// MaxPayout, LedgerBal and ClearBalance are nullable, so null means no value, while
        /// ReceivedAmt is a plain double that reads 0 when unset.
        /// </summary>
        public double? MaxPayout { get; set; }
        public double? LedgerBal { get; set; }
        public double? ClearBalance { get; set; }
        public double ReceivedAmt { get; set; }
        public int TokenNo { get; set; }
        public string BankCode { get; set; }
        public string BankName { get; set; }
        public string PaymentMode { get; set; }
        public string FirmBank { get; set; }
        public string BankAccNumber { get; set; }
        public string RequestProcessed { get; set; }
        public string BankcdAcNo { get; set; }
        public string AccountNo { get; set; }
        public string cLocationcode { get; set; }
        /// <summary>
        /// nClearbalance is an int kept apart from ClearBalance; the class copies nothing between
        /// them, and an int holds no fraction.
        /// </summary>
        public int nClearbalance { get; set; }
        /// <summary>
        /// bImage holds raw bytes and cImage a string, and nothing here converts one into the
        /// other.
        /// </summary>
        public byte[] bImage { get; set; }
        public string cImage { get; set; }
    }
}
