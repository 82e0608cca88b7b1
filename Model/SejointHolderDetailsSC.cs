/*
 * Holds one record's values as plain auto-properties with no logic. Like the other classes here,
 * it has two differently named groups (the CSeHol and Masked members, then the Sec-prefixed
 * strings), and nothing links them.
 */
using System;

namespace Model
{
    public class SejointHolderDetailsSC
    {
        public string CSeHolName { get; set; }
        public string CSeHolRelation { get; set; }
        /// <summary>
        /// Nullable, so an unset value reads null. DtSeHolIssueOn and DtSeHolExpiryDate follow the
        /// same rule, while SecdateofBirth below is text and needs parsing.
        /// </summary>
        public DateTime? DtSeHolDob { get; set; }
        public string CSeHolPanNo { get; set; }
        /// <summary>
        /// Stored apart from CSeHolPanNo. Assigning one never sets the other, and the same holds
        /// for MasekdSeHolEmail and MaskedSeHolMobile.
        /// </summary>
        public string MaskedSeHolPanNo { get; set; }
        public string CSeHolPrefix { get; set; }
        public string CSeHolAdd1 { get; set; }
        public string CSeHolAdd2 { get; set; }
        public string CSeHolAdd3 { get; set; }
        public string CSeHolEmail { get; set; }
        public string MasekdSeHolEmail { get; set; }
        public string CSeHolCountry { get; set; }
        public string CSeHolState { get; set; }
        public string CSeHolCity { get; set; }
        /// <summary>
        /// An int, unlike the string Secpincode, so an unset value reads 0 and leading zeros are
        /// not kept.
        /// </summary>
        public int NSeHolPinNo { get; set; }
        public string CSeHolTel1 { get; set; }
        public string CSeHolTel2 { get; set; }
        public string CSeHolTel3 { get; set; }
        public string CSeHolMobile { get; set; }
        public string MaskedSeHolMobile { get; set; }
        public string CSeHolFax { get; set; }
        public string CSeHolPager { get; set; }
        public string CSeHolGender { get; set; }
        public string CSeHolNationality { get; set; }
        public string CSeHolMaritalStatus { get; set; }
        public string CSeHolPassportNo { get; set; }
        public string CSeHolIssuePlace { get; set; }
        public DateTime? DtSeHolIssueOn { get; set; }
        public DateTime? DtSeHolExpiryDate { get; set; }
        public string CSeHolNationalityDesc { get; set; }
        public string cMobileFamilyrelansecholder { get; set; }
        public string cEmailFamilyrelnsecholder { get; set; }
        /// <summary>
        /// The Sec-prefixed members are all strings and independent of the CSeHol ones. For
        /// example, setting CSeHolCity leaves Seccity null.
        /// </summary>
        public string SeccholderAppNo { get; set; }
        public string SecndName { get; set; }
        public string Secpan { get; set; }
        public string SecdateofBirth { get; set; }
        public string SeciTaxStatus { get; set; }
        public string SeciTaxStatusDescription { get; set; }
        public string SecaddLine1 { get; set; }
        public string SecaddLine2 { get; set; }
        public string Seccity { get; set; }
        public string Secting { get; set; }
        public string Seccounting { get; set; }
        public string Secpincode { get; set; }
        public string Secemail { get; set; }
        public string SeccountryOfIssue { get; set; }
    }
}
