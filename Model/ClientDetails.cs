/*
 * Carries one record's contact, address and code fields as public auto-properties with no logic.
 * Two address blocks sit side by side: Address1 to Address3 with City, Country, PinCode and State,
 * and a parallel Correspondence set. Copying one block into the other is left to callers.
 */
namespace Model
{
    public class ClientDetails
    {
        public string ClientCode { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
        /// <summary>
        /// PinCode is a string, like STDNo, ISDNo and the telephone fields, so leading zeros
        /// survive and no numeric format is enforced.
        /// </summary>
        public string PinCode { get; set; }
        public string Telephone1 { get; set; }
        public string Mobile { get; set; }
        public string Fax { get; set; }
        public string Email { get; set; }
        public string BranchCode { get; set; }
        public string CDPCode { get; set; }
        public string ClientName { get; set; }
        public string TermCode { get; set; }
        public string Telephone3 { get; set; }
        public string Telephone2 { get; set; }
        public string TeamLeader { get; set; }
        public string SubFamily { get; set; }
        public string SubGroup { get; set; }
        public string FamilyCode { get; set; }
        public string STDNo { get; set; }
        public string State { get; set; }
        public string RelationshipCode { get; set; }
        public string CorrespondenceAddress1 { get; set; }
        public string CorrespondenceAddress2 { get; set; }
        public string CorrespondenceAddress3 { get; set; }
        public string CorrespondenceCity { get; set; }
        public string CorrespondenceCountry { get; set; }
        public string CorrespondencePincode { get; set; }
        public string CorrespondenceState { get; set; }
        public string DealerCode { get; set; }
        public string IntroducerCode { get; set; }
        public string ISDNo { get; set; }
        public string Prefix { get; set; }
        public string PanGir { get; set; }
        public string ReferredBy { get; set; }
        /// <summary>
        /// Both bool properties default to false, so an object built without setting them reports
        /// both options as off.
        /// </summary>
        public bool isEconfirmation { get; set; }
        public bool isPanAsPassWord { get; set; }
        public string CFINITYFISDOMFLAG { get; set; }
    }
}
