/*
 * Holds one row of an Eltalio export: market segment, line and user ids, and the CTCL address and
 * contact. It also carries the approved person's personal details with residential and permanent
 * addresses, CTCL id allotment and status, NCFM registration, and sub-broker and authorised person
 * fields.
 */
namespace Model
{
    public class EltalioExport
    {
        public string cMarketsegment { get; set; }
        public string cVsatleasedlineid { get; set; }
        public string cUserid { get; set; }
        public string cCtcladdress1 { get; set; }
        public string cCtcladdress2 { get; set; }
        public string cCtcladdress3 { get; set; }
        public string cCtclcity { get; set; }
        /// <summary>
        /// nCtclpincode, nResidentialpincode and nPermanentpincode are longs that read 0 until set.
        /// The residential and permanent addresses have four lines each, against three for the CTCL
        /// address.
        /// </summary>
        public long nCtclpincode { get; set; }
        public string cState { get; set; }
        public string cTelephoneno1 { get; set; }
        public string cFaxnumber { get; set; }
        public string cContactperson { get; set; }
        public string cEmailid { get; set; }
        public string cDesignation { get; set; }
        public string cConnectivitymode { get; set; }
        public string cApprovedpersonusingctcl { get; set; }
        public string cFathername { get; set; }
        /// <summary>
        /// Dates such as dDateofbirth, dCtclidallotementdate, dCtcliddisabledate and dNcfmvalidupto
        /// are strings. Their format is whatever the caller writes, and they sort as text.
        /// </summary>
        public string dDateofbirth { get; set; }
        public string cResidentialaddress1 { get; set; }
        public string cResidentialaddress2 { get; set; }
        public string cResidentialaddress3 { get; set; }
        public string cResidentialaddress4 { get; set; }
        public long nResidentialpincode { get; set; }
        public string cPermanentaddress1 { get; set; }
        public string cPermanentaddress2 { get; set; }
        public string cPermanentaddress3 { get; set; }
        public string cPermanentaddress4 { get; set; }
        public long nPermanentpincode { get; set; }
        public string cTradingmemberrelation { get; set; }
        public string cCtclidnoalloted { get; set; }
        public string dCtclidallotementdate { get; set; }
        public string dCtcliddisabledate { get; set; }
        public string cNatureofpayment { get; set; }
        public string cCtclidstatus { get; set; }
        public string cNcfmregistration { get; set; }
        public string dNcfmvalidupto { get; set; }
        public string cCtclidPurpose { get; set; }
        public string cNameofsubbroker { get; set; }
        public string cSubbrokersebiregno { get; set; }
        public string cAuthorisedpersonname { get; set; }
        public string cMapindetails { get; set; }
    }
}
