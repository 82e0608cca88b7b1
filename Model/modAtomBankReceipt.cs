/*
 * Carries one transaction record of merchant, client, bank and status fields as public
 * auto-properties, and the class only holds values.
 */
namespace Model
{
    /// <summary>modAtomBankReceipt: the values the BLL sets and reads on it.</summary>
    public class modAtomBankReceipt
    {
        public string CMerchantName { get; set; }
        /// <summary>
        /// NMerchantID is an int, unlike the string codes around it, so it reads 0 when unset.
        /// </summary>
        public int NMerchantID { get; set; }
        public string CClientCode { get; set; }
        public string CClientName { get; set; }
        public string cChequeno { get; set; }
        public string CMerchantTxnID { get; set; }
        /// <summary>
        /// The amount is a double, while dates such as DTxnDate and CSettlementDate are strings, so
        /// no date parsing happens here.
        /// </summary>
        public double NINSTRUMENTAMOUNT { get; set; }
        public string DTxnDate { get; set; }
        public string Product { get; set; }
        public string CTxnType { get; set; }
        public string CFileBankName { get; set; }
        public string CBankName { get; set; }
        public string CTxnStatus { get; set; }
        public string CReconStatus { get; set; }
        public string icBankCode { get; set; }
        public string cAccountnumber { get; set; }
        public string lcAcBkCode { get; set; }
        public string CIFSCCode { get; set; }
        public string CSettlementDate { get; set; }
        public string CMerchantType { get; set; }
        public string CDiscriminator { get; set; }
        public string CEMITenure { get; set; }
        /// <summary>
        /// CCardNumber is held as a plain string, and the class applies no format check to it.
        /// </summary>
        public string CCardNumber { get; set; }
        public string CBRCODE { get; set; }
    }
}
