/*
 * Holds a third guardian's identity, contact and document details as plain properties, with no
 * logic. The fields form two overlapping sets, one prefixed ThirdGuardian or Third and one
 * prefixed c3rdgudian or C3rdguardian, and nothing here copies a value from one set to its
 * counterpart. Only three values are typed, as nullable DateTime; every other value is a string,
 * including pincodes and the validity and issue dates.
 */
using System;

namespace Model
{
    public class ThirdGuardiandetails
    {
        public string ThirdGuardianName { get; set; }
        /// <summary>
        /// ThirdGuardianDOB and Dt3rdguardiandob are separate nullable dates, so setting one leaves
        /// the other null.
        /// </summary>
        public DateTime? ThirdGuardianDOB { get; set; }
        public string ThirdAuthSign { get; set; }
        public string ThirdGuardianAdd { get; set; }
        public string ThirdGuardianCity { get; set; }
        public string ThirdGuardianState { get; set; }
        public string ThirdGuardianCountry { get; set; }
        public string ThirdGuardianPincode { get; set; }
        public string ThirdGuardianMbNo { get; set; }
        public string ThirdGuardianEmailId { get; set; }
        public string ThirdGuardianRelationship { get; set; }
        public string ThirdGuardianSharePer { get; set; }
        public string ThirdGuardianPAN { get; set; }
        public string ThirdIdType { get; set; }
        public string ThirdIdNo { get; set; }
        public string ThirdGuardianIssueOn { get; set; }
        public string ThirdGuardianPASSPORTNO { get; set; }
        public string ThirdGuardianPASSPORT_VALIDTILL { get; set; }
        public string ThirdGuardianRATION_CARD { get; set; }
        public string ThirdGuardianVOTERSID { get; set; }
        public string ThirdGuardianDRIVING_LICENCE_VALIDTILL { get; set; }
        public string ThirdGuardianUIDNO { get; set; }
        public string ThirdGuardianDOCTYPE { get; set; }
        public string ThirdGuardianDOC_ISSUE_COUNTRY { get; set; }
        public DateTime? ThirdGuardianDOCEXPIREDATE { get; set; }
        public string ThirdGuardianNRIVISANO { get; set; }
        public string ThirdGuardianNREGAJOBCARDNO { get; set; }
        public string ThirdGuardianNPR_RECNO { get; set; }
        public string C3rdguardianprefix { get; set; }
        public string c3rdgudianname { get; set; }
        public string c3rdgudianpanno { get; set; }
        /// <summary>
        /// Masked3rdnmguarpan and Masked3rdnmguarmobile are stored alongside c3rdgudianpanno and
        /// c3rdgudianmobile1. Nothing in this class derives a masked value from its plain one.
        /// </summary>
        public string Masked3rdnmguarpan { get; set; }
        public DateTime? Dt3rdguardiandob { get; set; }
        public string c3rdgudianaddress1 { get; set; }
        public string c3rdgudianaddress2 { get; set; }
        public string c3rdgudianaddress3 { get; set; }
        public string C3rdguardianpincode { get; set; }
        public string c3rdgudiancity { get; set; }
        public string c3rdgudianstate { get; set; }
        /// <summary>
        /// guardianstate23txt and Cguardiancity23txt are separate strings beside c3rdgudianstate
        /// and c3rdgudiancity, and they are not synced with them here.
        /// </summary>
        public string guardianstate23txt { get; set; }
        public string Cguardiancity23txt { get; set; }
        public string c3rdgudiancountry { get; set; }
        public string c3rdgudianmobile1 { get; set; }
        public string Masked3rdnmguarmobile { get; set; }
        public string c3rdgudianpager { get; set; }
        public string c3rdgudiantel1 { get; set; }
        public string c3rdgudiantel2 { get; set; }
        public string c3rdgudiantel3 { get; set; }
        public string c3rdgudianfaxno { get; set; }
        public string c3rdgudianEmailid { get; set; }
        public string c3rdgudianvid { get; set; }
    }
}
