/*
 * Holds one client bank account entry. It carries the account number and type, bank, MICR, IFSC,
 * cheque name, product code, default flags, and a mode and user action. A second set of c-prefixed
 * account fields follows. All members are independent settable properties.
 */
using System;

namespace Model
{
    /// <summary>ClientBankDetails: the values DAL and BLL set and read on it.</summary>
    public class ClientBankDetails
    {
        public string ClientCode { get; set; }
        public string BankCode { get; set; }
        public string BankACNo { get; set; }
        public string AccountType { get; set; }
        public string BankName { get; set; }
        public string MICR { get; set; }
        public string POA { get; set; }
        public string BranchCode { get; set; }
        public string ChequeName { get; set; }
        public string IFSCCode { get; set; }
        /// <summary>
        /// ProductCode is the only int in the class; everything else, including FinancialYear, is a
        /// string.
        /// </summary>
        public int ProductCode { get; set; }
        public string Mode { get; set; }
        public string UserAction { get; set; }
        public string FinancialYear { get; set; }
        public string BrokTransNo { get; set; }
        /// <summary>
        /// DEFAULTBANK and PREVIOUSDEFAULTBANK are strings, and this class does not keep them in
        /// step.
        /// </summary>
        public string DEFAULTBANK { get; set; }
        public string PREVIOUSDEFAULTBANK { get; set; }
        public string CUPID { get; set; }
        public string Active { get; set; }
        public string cUcccategory { get; set; }
        public string cOptforupi1 { get; set; }
        public string cPannumber { get; set; }
        public string cDpId { get; set; }
        public string cClientId { get; set; }
        /// <summary>
        /// The c-prefixed fields repeat concepts found above, such as cBankName beside BankName,
        /// but they are separate properties with no link between them.
        /// </summary>
        public string cBankAcCode { get; set; }
        public string cBankAcName { get; set; }
        public string cBankName { get; set; }
        public string cBankBrName { get; set; }
        public string cBankBrCode { get; set; }
        public string cDefault { get; set; }
    }
}
