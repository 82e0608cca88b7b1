/*
 * Holds one record of terminal, address, personal and registration fields as public
 * auto-properties: mostly strings, three pin code fields as long and four dates as DateTime.
 */
using System;

namespace Model
{
    public class CTCLterminalActiveSC
    {
        public string CEXCHCODE { get; set; }
        public string CMARKETSEGMENT { get; set; }
        public string CVSATLEASEDLINEID { get; set; }
        public string CUSERID { get; set; }
        public string CCTCLADDRESS1 { get; set; }
        public string CCTCLADDRESS2 { get; set; }
        public string CCTCLADDRESS3 { get; set; }
        public string CCTCLCITY { get; set; }
        /// <summary>
        /// NCTCLPINCODE, like the two PINCODE fields below, is a long, so a leading zero is lost:
        /// text such as 012345 becomes 12345, and an unset value reads 0.
        /// </summary>
        public long NCTCLPINCODE { get; set; }
        public string CSTATE { get; set; }
        public string CTELEPHONENO1 { get; set; }
        public string CFAXNUMBER { get; set; }
        public string CEMAILID { get; set; }
        public string CCONTACTPERSON { get; set; }
        public string CDESIGNATION { get; set; }
        public string CCONNECTIVITYMODE { get; set; }
        public string CAPPROVEDPERSONUSINGCTCL { get; set; }
        public string CFATHERNAME { get; set; }
        /// <summary>
        /// DDATEOFBIRTH and the three other D-prefixed dates below are non-nullable, so an unset
        /// one reads DateTime.MinValue rather than null.
        /// </summary>
        public DateTime DDATEOFBIRTH { get; set; }
        public string CRESIDENTIALADDRESS1 { get; set; }
        public string CRESIDENTIALADDRESS2 { get; set; }
        public string CRESIDENTIALADDRESS3 { get; set; }
        public string CRESIDENTIALADDRESS4 { get; set; }
        public long NRESIDENTIALPINCODE { get; set; }
        public string CPERMANENTADDRESS1 { get; set; }
        public string CPERMANENTADDRESS2 { get; set; }
        public string CPERMANENTADDRESS3 { get; set; }
        public string CPERMANENTADDRESS4 { get; set; }
        public long NPERMANENTPINCODE { get; set; }
        public string CTRADINGMEMBERRELATION { get; set; }
        public string CCTCLIDNOALLOTED { get; set; }
        /// <summary>
        /// DCTCLIDDISABLEDATE is set on its own, apart from DCTCLIDALLOTEMENTDATE; nothing here
        /// checks their order.
        /// </summary>
        public DateTime DCTCLIDALLOTEMENTDATE { get; set; }
        public DateTime DCTCLIDDISABLEDATE { get; set; }
        public string CNATUREOFPAYMENT { get; set; }
        public string CCTCLIDSTATUS { get; set; }
        public string CNCFMREGISTRATION { get; set; }
        public DateTime DNCFMVALIDUPTO { get; set; }
        public string CCTCLIDPURPOSE { get; set; }
        public string CNAMEOFSUBBROKER { get; set; }
        public string CSUBBROKERSEBIREGNO { get; set; }
        public string CAUTHORISEDPERSONNAME { get; set; }
        public string CMAPINDETAILS { get; set; }
        /// <summary>
        /// CSUCCESSFLAG has no counterpart in CTCLterminalParam; it is plain text with no fixed set
        /// of values here.
        /// </summary>
        public string CSUCCESSFLAG { get; set; }
    }
}
