/*
 * Holds one client's tax and identity declaration values. Every property, including dates, income
 * and flags, is a string, so nothing is parsed, validated or defaulted beyond null. Properties in
 * two naming styles cover overlapping values without linking them.
 */
namespace Model
{
    public class modDashfatca
    {
        public string CCLIENTCODE { get; set; }
        /// <summary>
        /// PAN, PanNo and CPANNUMBER-style values elsewhere are distinct properties; setting PAN
        /// does not fill PanNo.
        /// </summary>
        public string PAN { get; set; }
        /// <summary>
        /// DDATEOFBIRTH and DateOfBirth are separate string properties, and no format is enforced
        /// on either.
        /// </summary>
        public string DDATEOFBIRTH { get; set; }
        public string CTAXSTATUS { get; set; }
        public string CCOUNTRYOFBIRTH { get; set; }
        /// <summary>
        /// The ID types 1 to 4 line up by number with CTAXPAYIDNUMBER1 to 4, but nothing here
        /// enforces that pairing.
        /// </summary>
        public string CIDTYPE1 { get; set; }
        public string CIDTYPE2 { get; set; }
        public string CIDTYPE3 { get; set; }
        public string CIDTYPE4 { get; set; }
        public string CTAXPAYIDNUMBER1 { get; set; }
        public string CTAXPAYIDNUMBER2 { get; set; }
        public string CTAXPAYIDNUMBER3 { get; set; }
        public string CTAXPAYIDNUMBER4 { get; set; }
        public string CSOURCEOFWEALTH { get; set; }
        public string CFHCKYCRESPONSEREFNO { get; set; }
        public string CINVESTORNAME { get; set; }
        public string CFATHERHUSBANDNAME { get; set; }
        public string CADDRESSTYPE { get; set; }
        public string CPLACEOFBIRTH { get; set; }
        public string CTAXRESIDENCE1 { get; set; }
        public string CPEPFLAG { get; set; }
        public string CANNUALINCOME { get; set; }
        public string COCCUPATION { get; set; }
        public string PanNo { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string SurName { get; set; }
        public string DateOfBirth { get; set; }
        /// <summary>
        /// The Flag and Txt slots are strings, so any text is accepted, not only a yes/no value.
        /// </summary>
        public string Flag01 { get; set; }
        public string Flag02 { get; set; }
        public string Flag03 { get; set; }
        public string Flag04 { get; set; }
        public string Flag05 { get; set; }
        public string Flag06 { get; set; }
        public string Flag07 { get; set; }
        public string Flag08 { get; set; }
        public string Flag09 { get; set; }
        public string Flag10 { get; set; }
        public string Flag11 { get; set; }
        public string Flag12 { get; set; }
        public string Flag13 { get; set; }
        public string Flag14 { get; set; }
        public string Txt13 { get; set; }
        public string Txt14 { get; set; }
        public string Txt15 { get; set; }
        public string Flag16 { get; set; }
        public string DateOfOpening { get; set; }
        public string PhoneNo { get; set; }
        public string TxtMobile { get; set; }
        public string Email { get; set; }
        public string GrossAnnIncome { get; set; }
        public string IdentificationType { get; set; }
        /// <summary>
        /// The by/date-time pairs are strings, so nothing here checks that input comes before
        /// modification or approval.
        /// </summary>
        public string InputBy { get; set; }
        public string InputDatetime { get; set; }
        public string ModifiedBy { get; set; }
        public string ModifiedDatetime { get; set; }
        public string ApprovedBy { get; set; }
        public string ApproveDatetime { get; set; }
        public string MappinID { get; set; }
    }
}
