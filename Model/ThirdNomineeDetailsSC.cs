/*
 * Carries one record of nominee details as settable properties with no logic. There are two groups
 * of members: the Third-prefixed ones and the C3rd/n3rd/c3rd-prefixed ones, which cover similar
 * ground with different types. Nothing in the class copies values between the groups, so each is
 * filled and read on its own.
 */
using System;

namespace Model
{
    public class ThirdNomineeDetailsSC
    {
        public string ThirdNomineeName { get; set; }
        /// <summary>
        /// This is nullable, so an absent date stays null; Dt3rdnomineedob further down works the
        /// same way.
        /// </summary>
        public DateTime? ThirdNomineeDate { get; set; }
        public string ThirdNomineeRel { get; set; }
        /// <summary>
        /// This is text, while n3rdNomineesharepper further down is a double. A value such as
        /// "33.33" must be parsed before it can be used in arithmetic, and the two properties are
        /// not linked.
        /// </summary>
        public string ThirdNomineeHoldingPer { get; set; }
        public string ThirdGstate { get; set; }
        public string ThirdAddrType { get; set; }
        public string ThirdAddr1 { get; set; }
        public string ThirdAddr2 { get; set; }
        public string ThirdAddr3 { get; set; }
        public string ThirdCity { get; set; }
        public string ThirdCountry { get; set; }
        public string ThirdPincode { get; set; }
        public string ThirdMob { get; set; }
        public string ThirdEmail { get; set; }
        public string ThirdGuardianType { get; set; }
        public string ThirdPassport { get; set; }
        /// <summary>
        /// The passport, licence and document dates in this group are strings, so no date format is
        /// checked here.
        /// </summary>
        public string ThirdPassport_Validtill { get; set; }
        public string ThirdRationCard { get; set; }
        public string ThirdVoterid { get; set; }
        public string ThirdDriving_License_Validtill { get; set; }
        public string ThirdUID { get; set; }
        public string ThirdDocType { get; set; }
        public string ThirdDocUIssueCountry { get; set; }
        public string ThirdDocExpiryDate { get; set; }
        public string ThirdNRIVisa { get; set; }
        public string ThirdNREGACardNo { get; set; }
        public string ThirdNPR_RECNO { get; set; }
        public string c3rdNomineeprefix { get; set; }
        public string C3rdnomineename { get; set; }
        public string Cnomineerelationship { get; set; }
        public string C3rdnomineepanno { get; set; }
        public string Masked3rdNomineepan { get; set; }
        public DateTime? Dt3rdnomineedob { get; set; }
        /// <summary>
        /// A plain int that defaults to 0; nothing here restricts it to particular values.
        /// </summary>
        public int n3rdNnmonineeminorflag { get; set; }
        public string C3rdnomineeaddress1 { get; set; }
        public string C3rdnomineeaddress2 { get; set; }
        public string C3rdnomineeaddress3 { get; set; }
        /// <summary>
        /// This is an int, so leading zeros are dropped and an unset value reads as 0. ThirdPincode
        /// above keeps its text exactly as given.
        /// </summary>
        public int n3rdNnomineepincode { get; set; }
        public string C3rdnomineecity { get; set; }
        public string C3rdnomineestate { get; set; }
        public string nomineeState23txt { get; set; }
        public string nomineecity23txt { get; set; }
        public string C3rdnomineecountry { get; set; }
        public string C3rdnomineepager { get; set; }
        public string C3rdnomineemobile1 { get; set; }
        public string Masked3rdnomineemobile { get; set; }
        public string C3rdnomineetel1 { get; set; }
        public string C3rdnomineetel2 { get; set; }
        public string C3rdnomineetel3 { get; set; }
        public string C3rdnomineefaxno { get; set; }
        public double n3rdNomineesharepper { get; set; }
        public string c3rdNomineeEmailid { get; set; }
        public string c3rdNomineevid { get; set; }
        public string c3rdNomineeProofID { get; set; }
        public string cnomineecode { get; set; }
        public string cnomineedesc { get; set; }
        public string c3rdNomineeProofNo { get; set; }
        public string Crelationcode { get; set; }
    }
}
