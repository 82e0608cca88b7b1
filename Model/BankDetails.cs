/*
 * Holds one bank account entry: bank and branch, beneficiary account code and name, MICR and
 * country code, an id, a default marker, and lock state with who, when and why.
 */
namespace Model
{
    /// <summary>BankDetails: the values the BLL sets and reads on it.</summary>
    public class BankDetails
    {
        public string BankName { get; set; }
        public string ValMember { get; set; }
        public string BankAcCode { get; set; }
        public string BankBranch { get; set; }
        public string BeneficiaryAcCode { get; set; }
        public string BeneficiaryAcName { get; set; }
        public int BId { get; set; }
        public string BranchAddress { get; set; }
        public string CountryISOCode { get; set; }
        /// <summary>
        /// Both flags default to false. LockedOn is text, and nothing keeps Locked in step with the
        /// lock details.
        /// </summary>
        public bool Isdefault { get; set; }
        public string LockedBy { get; set; }
        public string LockedOn { get; set; }
        public string LockReason { get; set; }
        public bool Locked { get; set; }
        public string MICRCode { get; set; }
    }
}
