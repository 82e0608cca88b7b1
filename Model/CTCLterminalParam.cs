/*
 * Holds the same kinds of terminal, address and registration values as CTCLterminalActiveSC, under
 * lower-case names with ic, in or id prefixes, plus icfirmnumber and icuseraction. Unlike that
 * class, it keeps its dates as strings, so moving values between the two needs parsing one way and
 * formatting the other.
 */
using System;

namespace Model
{
    /// <summary>CTCLterminalParam: the values DAL and BLL set and read on it.</summary>
    public class CTCLterminalParam
    {
        public string icmarketsegment { get; set; }
        public string icvsatleasedlineid { get; set; }
        public string icuserid { get; set; }
        public string icfirmnumber { get; set; }
        public string icuseraction { get; set; }
        public string icexchcode { get; set; }
        public string icctcladdress1 { get; set; }
        public string icctcladdress2 { get; set; }
        public string icctcladdress3 { get; set; }
        public string icctclcity { get; set; }
        /// <summary>
        /// The three pin code fields are long, as in CTCLterminalActiveSC, so they copy across
        /// without conversion but drop leading zeros; unset, they read 0.
        /// </summary>
        public long inctclpincode { get; set; }
        public string icstate { get; set; }
        public string ictelephoneno1 { get; set; }
        public string icfaxnumber { get; set; }
        public string icemailid { get; set; }
        public string iccontactperson { get; set; }
        public string icdesignation { get; set; }
        public string icconnectivitymode { get; set; }
        public string icapprovedpersonusingctcl { get; set; }
        public string icfathername { get; set; }
        /// <summary>
        /// iddateofbirth is text while DDATEOFBIRTH in CTCLterminalActiveSC is DateTime, so null or
        /// empty text here has no date to map to.
        /// </summary>
        public string iddateofbirth { get; set; }
        public string icresidentialaddress1 { get; set; }
        public string icresidentialaddress2 { get; set; }
        public string icresidentialaddress3 { get; set; }
        public string icresidentialaddress4 { get; set; }
        public long inresidentialpincode { get; set; }
        public string icpermanentaddress1 { get; set; }
        public string icpermanentaddress2 { get; set; }
        public string icpermanentaddress3 { get; set; }
        public string icpermanentaddress4 { get; set; }
        public long inpermanentpincode { get; set; }
        public string ictradingmemberrelation { get; set; }
        public string icctclidnoalloted { get; set; }
        /// <summary>
        /// idctclidallotementdate, idctcliddisabledate and idncfmvalidupto are strings too; nothing
        /// here checks their format or their order.
        /// </summary>
        public string idctclidallotementdate { get; set; }
        public string idctcliddisabledate { get; set; }
        public string icnatureofpayment { get; set; }
        public string icctclidstatus { get; set; }
        public string icncfmregistration { get; set; }
        public string idncfmvalidupto { get; set; }
        public string icctclidpurpose { get; set; }
        public string icnameofsubbroker { get; set; }
        public string icsubbrokersebiregno { get; set; }
        public string icauthorisedpersonname { get; set; }
        public string icmapindetails { get; set; }
    }
}
