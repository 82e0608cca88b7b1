/*
 * Wide record that pairs one set of descriptive string fields with a second group of upper-case
 * transaction members, all as public auto-properties with no logic. Dates are mostly non-nullable,
 * so an unset one reads as DateTime.MinValue. Quantity is decimal while NQUANTITY is double, so
 * moving a value between them needs an explicit conversion.
 */
using System;

namespace Model
{
    /// <summary>modLTCG: the values the BLL sets and reads on it.</summary>
    public class modLTCG
    {
        public string OurRMSCode { get; set; }
        public string ClientReferenceNumber { get; set; }
        public string CustodianParticipantSecurityReferenceNumber { get; set; }
        public string CPBPID { get; set; }
        public string CPBPName { get; set; }
        public string DepositoryParticipantBeneficiaryReferenceNumber { get; set; }
        public string ISIN { get; set; }
        public string SecurityName { get; set; }
        public string BeneficiaryBPID { get; set; }
        public string BeneficiaryBPName { get; set; }
        public string BeneficiaryAccountNumber { get; set; }
        public DateTime BeneficiaryAccountDate { get; set; }
        public string BeneficiaryAccountName { get; set; }
        public string BeneficiaryAccountSignatory1 { get; set; }
        public string BeneficiaryAccountSignatory1PAN { get; set; }
        public string BeneficiaryAccountSignatory2 { get; set; }
        public string BeneficiaryAccountSignatory2PAN { get; set; }
        public string BeneficiaryAccountSignatory3 { get; set; }
        public string BeneficiaryAccountSignatory3PAN { get; set; }
        /// <summary>
        /// Decimal keeps base-10 values exactly, and converting it to or from NQUANTITY's double
        /// needs an explicit cast.
        /// </summary>
        public decimal Quantity { get; set; }
        public string UnitType { get; set; }
        public string PledgeType { get; set; }
        public string OriginatorReferenceNumber { get; set; }
        public DateTime OriginatorReferenceDate { get; set; }
        public string ClientGroupCode { get; set; }
        public string TriggerReferenceNumber { get; set; }
        public string InstitutionCode { get; set; }
        public string BranchCode { get; set; }
        public string CollectionRepledgor { get; set; }
        public string TransactionType { get; set; }
        public string SubPledgeType { get; set; }
        public string SubPledgeChargeCode { get; set; }
        public string HairCutFlag { get; set; }
        public string ContinuationInd { get; set; }
        public string ValuationFlag { get; set; }
        public DateTime AgreementSigningDate { get; set; }
        /// <summary>
        /// Only this date is nullable, and the matching time is a separate string, so nothing here
        /// joins the two into one value or checks the time's format.
        /// </summary>
        public DateTime? ScheduledModificationDate { get; set; }
        public string ScheduledModificationTime { get; set; }
        public string SpecialInstructions { get; set; }
        /// <summary>
        /// Filler1 to Filler4 are plain strings with no use inside this type.
        /// </summary>
        public string Filler1 { get; set; }
        public string Filler2 { get; set; }
        public string Filler3 { get; set; }
        public string Filler4 { get; set; }
        /// <summary>
        /// Non-nullable, so an unset value reads as DateTime.MinValue.
        /// </summary>
        public DateTime DDTOFTRAN { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CISINCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public double NQUANTITY { get; set; }
        public string CDRCR { get; set; }
        public string CDESCRIPTION { get; set; }
    }
}
