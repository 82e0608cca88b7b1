/*
 * Holds a bank record, with its cheque series and lock state, as plain properties.
 */
namespace Model
{
    public class DefaultBankDetails
    {
        public string Bankcode { get; set; }
        public string BankName { get; set; }
        public string SERIESCODE { get; set; }
        public string chequeno { get; set; }
        /// <summary>
        /// NINCREMENTNUMBER is a double, so whole counts are stored in floating-point form.
        /// </summary>
        public double NINCREMENTNUMBER { get; set; }
        public string cClientbank { get; set; }
        public string BankAcCode { get; set; }
        public string BankBranch { get; set; }
        public string BeneficiaryAcCode { get; set; }
        public string BeneficiaryAcName { get; set; }
        public int BId { get; set; }
        public string BranchAddress { get; set; }
        public string CountryISOCode { get; set; }
        public bool Isdefault { get; set; }
        /// <summary>
        /// Lock state is split between the bool Locked and the strings LockedBy, LockedOn and
        /// LockReason. Setting one does not change the others.
        /// </summary>
        public string LockedBy { get; set; }
        public string LockedOn { get; set; }
        public string LockReason { get; set; }
        public bool Locked { get; set; }
        public string MICRCode { get; set; }
        public string SeCode { get; set; }
        public int SrNo { get; set; }
        public int BlockCallAuction { get; set; }
        /// <summary>
        /// BillDate uses the fully qualified System.DateTime because this file has no using System.
        /// </summary>
        public System.DateTime BillDate { get; set; }
    }
}
