/*
 * Holds one record of details as settable properties with no methods or checks. The nested DB
 * class holds string constants whose text matches the property names, so code that maps columns or
 * keys to these properties can use a constant instead of a literal. Every property keeps its type
 * default until a caller assigns it: null for strings, 0 for the int and null for the nullable
 * dates.
 */
using System;
namespace Model
{
    public class ThirdJointHolderDetailsSC
    {
        public string CThirdHolName { get; set; }
        /// <summary>
        /// Each constant's value is exactly the name of its matching property, e.g.
        /// DB.DtThirdHolDob is "DtThirdHolDob". Only the C-, Dt-, N- and lower-case c-prefixed
        /// members have a constant; the Masked and Masekd members and the Third-prefixed strings
        /// further down have none. Because these are const, their values are compiled into every
        /// assembly that reads them, so changing one means rebuilding those callers too.
        /// </summary>
        public static class DB
        {
            public const string CThirdHolAdd1 = "CThirdHolAdd1";
            public const string CThirdHolAdd2 = "CThirdHolAdd2";
            public const string CThirdHolAdd3 = "CThirdHolAdd3";
            public const string CThirdHolCity = "CThirdHolCity";
            public const string CThirdHolCountry = "CThirdHolCountry";
            public const string CThirdHolEmail = "CThirdHolEmail";
            public const string CThirdHolFax = "CThirdHolFax";
            public const string CThirdHolGender = "CThirdHolGender";
            public const string CThirdHolIssuePlace = "CThirdHolIssuePlace";
            public const string CThirdHolMaritalStatus = "CThirdHolMaritalStatus";
            public const string CThirdHolMobile = "CThirdHolMobile";
            public const string CThirdHolName = "CThirdHolName";
            public const string CThirdHolNationality = "CThirdHolNationality";
            public const string CThirdHolNationalityDesc = "CThirdHolNationalityDesc";
            public const string CThirdHolPager = "CThirdHolPager";
            public const string CThirdHolPanNo = "CThirdHolPanNo";
            public const string CThirdHolPassportNo = "CThirdHolPassportNo";
            public const string CThirdHolPrefix = "CThirdHolPrefix";
            public const string CThirdHolRelation = "CThirdHolRelation";
            public const string CThirdHolState = "CThirdHolState";
            public const string CThirdHolTel1 = "CThirdHolTel1";
            public const string CThirdHolTel2 = "CThirdHolTel2";
            public const string CThirdHolTel3 = "CThirdHolTel3";
            public const string DtThirdHolDob = "DtThirdHolDob";
            public const string DtThirdHolExpiryDate = "DtThirdHolExpiryDate";
            public const string DtThirdHolIssueOn = "DtThirdHolIssueOn";
            public const string NThirdHolPinNo = "NThirdHolPinNo";
            public const string cEmailFamilyrelnthirdholder = "cEmailFamilyrelnthirdholder";
            public const string cMobileFamilyrelanthirdholder = "cMobileFamilyrelanthirdholder";
        }
        public string CThirdHolRelation { get; set; }
        /// <summary>
        /// This is nullable, so an unknown date stays null rather than becoming DateTime.MinValue.
        /// ThirddateofBirth further down is a separate string, and nothing here keeps the two in
        /// step.
        /// </summary>
        public DateTime? DtThirdHolDob { get; set; }
        public string CThirdHolPanNo { get; set; }
        /// <summary>
        /// MaskedThirdHolPanNo, MasekdThirdHolEmail and MaskedThirdHolMobile are plain properties
        /// next to their source values. Nothing here derives them from CThirdHolPanNo,
        /// CThirdHolEmail or CThirdHolMobile, so each one must be assigned separately.
        /// </summary>
        public string MaskedThirdHolPanNo { get; set; }
        public string CThirdHolPrefix { get; set; }
        public string CThirdHolAdd1 { get; set; }
        public string CThirdHolAdd2 { get; set; }
        public string CThirdHolAdd3 { get; set; }
        public string CThirdHolEmail { get; set; }
        public string MasekdThirdHolEmail { get; set; }
        public string CThirdHolCountry { get; set; }
        public string CThirdHolState { get; set; }
        public string CThirdHolCity { get; set; }
        /// <summary>
        /// This is an int, so a digit string parsed into it loses its leading zeros, e.g. "040001"
        /// becomes 40001. An unset value reads as 0, not null.
        /// </summary>
        public int NThirdHolPinNo { get; set; }
        public string CThirdHolTel1 { get; set; }
        public string CThirdHolTel2 { get; set; }
        public string CThirdHolTel3 { get; set; }
        public string CThirdHolMobile { get; set; }
        public string MaskedThirdHolMobile { get; set; }
        public string CThirdHolFax { get; set; }
        public string CThirdHolPager { get; set; }
        public string CThirdHolGender { get; set; }
        public string CThirdHolNationality { get; set; }
        public string CThirdHolMaritalStatus { get; set; }
        public string CThirdHolPassportNo { get; set; }
        public string CThirdHolIssuePlace { get; set; }
        public DateTime? DtThirdHolIssueOn { get; set; }
        public DateTime? DtThirdHolExpiryDate { get; set; }
        public string CThirdHolNationalityDesc { get; set; }
        public string cMobileFamilyrelanthirdholder { get; set; }
        public string cEmailFamilyrelnthirdholder { get; set; }
        /// <summary>
        /// From here to the end every member is a string with no DB constant, including
        /// ThirddateofBirth and Thirdpincode. Any date or number they carry is kept as text, and
        /// the reader has to parse it.
        /// </summary>
        public string ThirdchholderAppNo { get; set; }
        public string ThirdName { get; set; }
        public string Thirdpan { get; set; }
        public string ThirddateofBirth { get; set; }
        public string ThirdiTaxStatus { get; set; }
        public string ThirdiTaxStatusDescription { get; set; }
        public string ThirdaddLine1 { get; set; }
        public string ThirdaddLine2 { get; set; }
        public string Thirdcity { get; set; }
        public string Thirdting { get; set; }
        public string Thirdcounting { get; set; }
        public string Thirdpincode { get; set; }
        public string Thirdemail { get; set; }
        public string ThirdcountryOfIssue { get; set; }
    }
}
