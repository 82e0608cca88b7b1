using System;

namespace Model
{
    public class ThirdNomineeDetailsSC
    {
        public string ThirdNomineeName { get; set; }
        public DateTime? ThirdNomineeDate { get; set; }
        public string ThirdNomineeRel { get; set; }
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
    }
}
