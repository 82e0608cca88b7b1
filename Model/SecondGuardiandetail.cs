/*
 * Holds two parallel sets of values as public auto-properties with no logic. One set uses
 * lower-case prefixes, such as c2ndgudianname and C2ndguardianpincode. The other is
 * SecondGuardian-prefixed, such as SecondGuardianName and SecondGuardianPincode. The sets are
 * independent, so a caller copying between them must do it explicitly and convert where the types
 * differ.
 */
using System;

namespace Model
{
    public class SecondGuardiandetail
    {
        public string C2ndguardianprefix { get; set; }
        public string c2ndgudianname { get; set; }
        public string c2ndgudianpanno { get; set; }
        /// <summary>
        /// Masked2ndnmguarpan is separate from c2ndgudianpanno, and this class does not derive one
        /// from the other. The same applies to Masked2ndnmguarmobile and c2ndgudianmobile1.
        /// </summary>
        public string Masked2ndnmguarpan { get; set; }
        /// <summary>
        /// A nullable DateTime, so an absent date stays null rather than DateTime.MinValue. The
        /// same holds for SecondGuardianDOB and SecondGuardianDOCEXPIREDATE.
        /// </summary>
        public DateTime? Dt2ndguardiandob { get; set; }
        public string c2ndgudianaddress1 { get; set; }
        public string c2ndgudianaddress2 { get; set; }
        public string c2ndgudianaddress3 { get; set; }
        /// <summary>
        /// This is an int, while SecondGuardianPincode is a string. A value with leading zeros or
        /// non-digit characters survives only in the string form.
        /// </summary>
        public int C2ndguardianpincode { get; set; }
        public string c2ndgudiancity { get; set; }
        public string c2ndgudianstate { get; set; }
        /// <summary>
        /// guardianstate2txt and guardiancity2txt are strings kept separately from c2ndgudianstate
        /// and c2ndgudiancity.
        /// </summary>
        public string guardianstate2txt { get; set; }
        public string guardiancity2txt { get; set; }
        public string c2ndgudiancountry { get; set; }
        public string c2ndgudianmobile1 { get; set; }
        public string Masked2ndnmguarmobile { get; set; }
        public string c2ndgudianpager { get; set; }
        public string c2ndgudiantel1 { get; set; }
        public string c2ndgudiantel2 { get; set; }
        public string c2ndgudiantel3 { get; set; }
        public string c2ndgudianfaxno { get; set; }
        public string c2ndgudianEmailid { get; set; }
        public string c2ndgudianvid { get; set; }
        public string SecondGuardianName { get; set; }
        public DateTime? SecondGuardianDOB { get; set; }
        public string SecondAuthSign { get; set; }
        public string SecondGuardianAdd { get; set; }
        public string SecondGuardianCity { get; set; }
        public string SecondGuardianState { get; set; }
        public string SecondGuardianCountry { get; set; }
        public string SecondGuardianPincode { get; set; }
        public string SecondGuardianMbNo { get; set; }
        public string SecondGuardianEmailId { get; set; }
        public string SecondGuardianRelationship { get; set; }
        public string SecondGuardianSharePer { get; set; }
        public string SecondGuardianPAN { get; set; }
        public string SecondIdType { get; set; }
        public string SecondIdNo { get; set; }
        /// <summary>
        /// SecondGuardianIssueOn and SecondGuardianPASSPORT_VALIDTILL are strings, so anything they
        /// hold stays as text, unlike the DateTime? members.
        /// </summary>
        public string SecondGuardianIssueOn { get; set; }
        public string SecondGuardianPASSPORTNO { get; set; }
        public string SecondGuardianPASSPORT_VALIDTILL { get; set; }
        public string SecondGuardianRATION_CARD { get; set; }
        public string SecondGuardianVOTERSID { get; set; }
        public string SecondGuardianDRIVING_LICENCE_VALIDTILL { get; set; }
        public string SecondGuardianUIDNO { get; set; }
        public string SecondGuardianDOCTYPE { get; set; }
        public string SecondGuardianDOC_ISSUE_COUNTRY { get; set; }
        public DateTime? SecondGuardianDOCEXPIREDATE { get; set; }
        public string SecondGuardianNRIVISANO { get; set; }
        public string SecondGuardianNREGAJOBCARDNO { get; set; }
        public string SecondGuardianNPR_RECNO { get; set; }
    }
}
