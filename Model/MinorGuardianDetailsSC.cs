/*
 * Carries a minor's guardian details as settable properties with no logic of their own. Two groups
 * of fields overlap. The C-prefixed group has Cguardianname, Dtguardiandob and an int
 * Cguardianpincode. The Guardian-prefixed group has GuardianName, GuardianDOB and a string
 * GuardianPinCode. Each is a separate auto-property, so a value written to one group is never seen
 * through the other. Identity-document fields with a G_ prefix follow, then personal, KYC and a
 * second address block. Everything is a string except the int pincode and the three nullable
 * dates.
 */
using System;

namespace Model
{
    /// <summary>MinorGuardianDetailsSC: the values DAL and BLL set and read on it.</summary>
    public class MinorGuardianDetailsSC
    {
        public string Cguardianprefix { get; set; }
        public string Cguardianname { get; set; }
        public string Cguardianpanno { get; set; }
        /// <summary>
        /// Nullable, so an unknown birth date stays null instead of reading as DateTime.MinValue.
        /// </summary>
        public System.DateTime? Dtguardiandob { get; set; }
        public string Cguardianaddress1 { get; set; }
        public string Cguardianaddress2 { get; set; }
        public string Cguardianaddress3 { get; set; }
        /// <summary>
        /// As an int this reads 0 when unset and cannot keep a leading zero; GuardianPinCode
        /// further down is a separate string property.
        /// </summary>
        public int Cguardianpincode { get; set; }
        public string Cguardiancity { get; set; }
        public string Cguardianstate { get; set; }
        public string Cguardiancountry { get; set; }
        public string Cguardianmobile1 { get; set; }
        public string Cguardianpager { get; set; }
        public string Cguardiantel1 { get; set; }
        public string Cguardiantel2 { get; set; }
        public string Cguardiantel3 { get; set; }
        public string Cguardianfaxno { get; set; }
        public string AuthorizedSignatories { get; set; }
        public string GuardianName { get; set; }
        public string RepresentativeName { get; set; }
        public string GuardianPan { get; set; }
        public string GuardianIdType { get; set; }
        public string IDNumber { get; set; }
        public string GuardianRelationShip { get; set; }
        /// <summary>
        /// A string, so any arithmetic on the share needs a parse first, and a blank or non-numeric
        /// value has to be handled there.
        /// </summary>
        public string GuardianSharePercentage { get; set; }
        public string GuardianAddress1 { get; set; }
        public string GuardianAddress2 { get; set; }
        public string GuardianAddress3 { get; set; }
        public string GuardianCity { get; set; }
        public string GuardianState { get; set; }
        public string GuardianCountry { get; set; }
        public string GuardianPinCode { get; set; }
        public string GuardianMobileNo { get; set; }
        public string GuardianEmail { get; set; }
        /// <summary>
        /// A second nullable birth date, independent of Dtguardiandob above.
        /// </summary>
        public DateTime? GuardianDOB { get; set; }
        public string GaurdianON { get; set; }
        public string GPASSPORTNO { get; set; }
        /// <summary>
        /// The passport and driving-licence validity dates are plain strings, unlike the
        /// DOCEXPIREDATE date below, so their format is whatever the writer supplied.
        /// </summary>
        public string G_PASSPORT_VALIDTILL { get; set; }
        public string G_RATION_CARD { get; set; }
        public string G_VOTERSID { get; set; }
        public string G_DRIVING_LICENCE_VALIDTILL { get; set; }
        public string G_UIDNO { get; set; }
        public string G_DOCTYPE { get; set; }
        public string G_DOC_ISSUE_COUNTRY { get; set; }
        /// <summary>
        /// Nullable DateTime; null means no expiry date was set.
        /// </summary>
        public DateTime? DOCEXPIREDATE { get; set; }
        public string G_NRIVISANO { get; set; }
        public string G_NREGAJOBCARDNO { get; set; }
        public string NPR_RECNO { get; set; }
        public string FHName { get; set; }
        public string Gender { get; set; }
        public string MartialStatus { get; set; }
        public string BirthCity { get; set; }
        public string BirthCountry { get; set; }
        public string MotherName { get; set; }
        /// <summary>
        /// Both KYC dates are strings, not DateTime, so comparing them needs a parse.
        /// </summary>
        public string KycDate { get; set; }
        public string KYDFormReceivedDate { get; set; }
        public string AddressProof { get; set; }
        public string GuardianAddress { get; set; }
        /// <summary>
        /// AddressLine1-3 and the CorresAddr fields are held apart from GuardianAddress1-3 and
        /// GuardianAddress, with no link between the blocks.
        /// </summary>
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string AddressLine3 { get; set; }
        public string CorresAddrCity { get; set; }
        public string CorresAddrState { get; set; }
        public string CorresAddrCountry { get; set; }
        public string CorresAddrPincode { get; set; }
        public string RelationShip { get; set; }
        public string PopAddType { get; set; }
        public string PopAddIntimDt { get; set; }
        public string NoticeDt { get; set; }
        public string MaidenName { get; set; }
        public string STATEOFBIRTH { get; set; }
        public string Sr_No { get; set; }
        /// <summary>
        /// The masked PAN and masked mobile are stored as separate strings; nothing here derives
        /// them from GuardianPan or GuardianMobileNo.
        /// </summary>
        public string Maskednmguarpan { get; set; }
        /// <summary>
        /// Text forms of city and state, kept apart from Cguardiancity, Cguardianstate,
        /// GuardianCity and GuardianState.
        /// </summary>
        public string guardiancitytxt { get; set; }
        public string guardianstatetxt { get; set; }
        public string Maskednmguarmobile { get; set; }
        /// <summary>
        /// Separate from GuardianEmail above; the two are not kept in step.
        /// </summary>
        public string cGuardianEmailid { get; set; }
        public string cGuardianvid { get; set; }
    }
}
