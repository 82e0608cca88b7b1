/*
 * Holds one set of values as plain auto-properties with no logic or validation, so a caller reads
 * back exactly what it assigned. It carries two separately named groups that look alike
 * (SecondCity and C2ndnomineecity, for example), and nothing copies values between them.
 */
using System;

namespace Model
{
    public class SecondndNomineeDetailsSC
    {
        public string SecondNomineeName { get; set; }
        public string SecondNomineeRel { get; set; }
        /// <summary>
        /// Nullable, so an unset value reads null. SecondDocExpiryDate and Dt2ndnomineedob work the
        /// same way. SecondPassport_Validtill and SecondDriving_License_Validtill are text and must
        /// be parsed before any date comparison.
        /// </summary>
        public DateTime? SecondNomineeDate { get; set; }
        public string SecondNomineeHoldingPer { get; set; }
        public string SecondGstate { get; set; }
        public string SecondaddrType { get; set; }
        public string SecondAddr1 { get; set; }
        public string SecondAddr2 { get; set; }
        public string SecondAddr3 { get; set; }
        public string SecondCity { get; set; }
        public string SecondCountry { get; set; }
        public string SecondPincode { get; set; }
        public string SecondMob { get; set; }
        public string SecondEmail { get; set; }
        public string SecondGuardianType { get; set; }
        public string SecondPassport { get; set; }
        public string SecondPassport_Validtill { get; set; }
        public string SecondRationCard { get; set; }
        public string SecondVoterid { get; set; }
        public string SecondDriving_License_Validtill { get; set; }
        public string SecondUID { get; set; }
        public string SecondDocType { get; set; }
        public string SecondDocUIssueCountry { get; set; }
        public DateTime? SecondDocExpiryDate { get; set; }
        public string SecondNRIVisa { get; set; }
        public string SecondNREGACardNo { get; set; }
        public string SecondNPR_RECNO { get; set; }
        /// <summary>
        /// The second naming scheme starts here. These members are stored apart from the
        /// Second-prefixed ones, so filling one group leaves the other null or zero.
        /// </summary>
        public string c2ndNomineeprefix { get; set; }
        public string C2ndnomineename { get; set; }
        public string Cnomineerelationship { get; set; }
        public string C2ndnomineepanno { get; set; }
        public string Masked2ndNomineepan { get; set; }
        public DateTime? Dt2ndnomineedob { get; set; }
        public int n2ndNnmonineeminorflag { get; set; }
        public string C2ndnomineeaddress1 { get; set; }
        public string C2ndnomineeaddress2 { get; set; }
        public string C2ndnomineeaddress3 { get; set; }
        /// <summary>
        /// An int, unlike the string SecondPincode, so an unset value reads 0 and leading zeros
        /// from text are not kept.
        /// </summary>
        public int n2ndNnomineepincode { get; set; }
        public string C2ndnomineecity { get; set; }
        public string C2ndnomineestate { get; set; }
        public string nomineeState2txt { get; set; }
        public string nomineecity2txt { get; set; }
        public string C2ndnomineecountry { get; set; }
        public string C2ndnomineepager { get; set; }
        public string C2ndnomineemobile1 { get; set; }
        public string Masked2ndnomineemobile { get; set; }
        public string C2ndnomineetel1 { get; set; }
        public string C2ndnomineetel2 { get; set; }
        public string C2ndnomineetel3 { get; set; }
        public string C2ndnomineefaxno { get; set; }
        public string c2ndNomineeEmailid { get; set; }
        public string c2ndNomineevid { get; set; }
        /// <summary>
        /// A double, while SecondNomineeHoldingPer is text, so converting between them needs
        /// parsing.
        /// </summary>
        public double n2ndNomineesharepper { get; set; }
        public string c2ndNomineeProofID { get; set; }
        public string cnomineecode { get; set; }
        public string cnomineedesc { get; set; }
        public string c2ndNomineeProofNo { get; set; }
        public string Crelationcode { get; set; }
    }
}
