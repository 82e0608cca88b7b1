/*
 * Holds one applicant record for an IPO file: contact and address details, bank and depository
 * data, names, birth dates and PAN and MIN numbers for up to three applicants, guardian and
 * nominee details, and issue and application fields. Apart from three DateTime birth dates, every
 * field is a string. Several kinds of value appear under two names, and no property here copies
 * one into another.
 */
using System;

namespace Model
{
    /// <summary>ipofileex: the values the BLL sets and reads on it.</summary>
    public class ipofileex
    {
        public string clientcode { get; set; }
        public string clientname { get; set; }
        public string address1 { get; set; }
        public string address2 { get; set; }
        public string address3 { get; set; }
        public string city { get; set; }
        /// <summary>
        /// city, state and country each have an other-prefixed companion string; which one a reader
        /// uses is not decided here.
        /// </summary>
        public string othercity { get; set; }
        public string state { get; set; }
        public string otherstate { get; set; }
        public string country { get; set; }
        public string othercountry { get; set; }
        public string pincode { get; set; }
        public string email { get; set; }
        public string officephoneno { get; set; }
        public string cofficeextensionnumber { get; set; }
        public string fax { get; set; }
        public string homephoneno { get; set; }
        public string homefaxno { get; set; }
        public string mobileno { get; set; }
        public string occupation { get; set; }
        public string annualincome { get; set; }
        public string accountno { get; set; }
        public string accounttype { get; set; }
        public string bankname { get; set; }
        public string bankbranch { get; set; }
        public string bankbranchcode { get; set; }
        public string bankcity { get; set; }
        public string personalstatus { get; set; }
        public string taxstatus { get; set; }
        public string category { get; set; }
        public string depository { get; set; }
        public string dpname { get; set; }
        public string dpid { get; set; }
        public string beneficiaryaccountno { get; set; }
        public string secondappname { get; set; }
        public string thirdappname { get; set; }
        /// <summary>
        /// dob1 to dob3 are non-nullable, so an absent second or third applicant still has the date
        /// DateTime.MinValue, while guardiandob and nomineedob are strings that stay null when
        /// unset.
        /// </summary>
        public DateTime dob1 { get; set; }
        public DateTime dob2 { get; set; }
        public DateTime dob3 { get; set; }
        public string panno1 { get; set; }
        public string panno2 { get; set; }
        public string panno3 { get; set; }
        public string minno1 { get; set; }
        public string minno2 { get; set; }
        public string minno3 { get; set; }
        public string ecsno { get; set; }
        public string uinno { get; set; }
        public string father_husbandname { get; set; }
        public string guardianname { get; set; }
        public string guardianrelationship { get; set; }
        public string guardiandob { get; set; }
        public string guardianpanno { get; set; }
        public string guardianminno { get; set; }
        public string nomineename { get; set; }
        public string nomineerelation { get; set; }
        public string nomineedob { get; set; }
        public string poa { get; set; }
        public string subbroker { get; set; }
        public string branchcode { get; set; }
        /// <summary>
        /// C# names are case-sensitive, so Dpid and dpid, Category and category, and Dpname and
        /// dpname are distinct properties. Pan likewise sits apart from panno1, and setting one of
        /// a pair leaves the other unchanged.
        /// </summary>
        public string Pan { get; set; }
        public string Dpid { get; set; }
        public string Bankaccountnumber { get; set; }
        public string DPclientid { get; set; }
        public string IPOname { get; set; }
        public string IPOissuerDETAILS { get; set; }
        public string Category { get; set; }
        /// <summary>
        /// Dateandtime is a string, so its format is whatever the filler writes.
        /// </summary>
        public string Dateandtime { get; set; }
        public string APPno { get; set; }
        public string Dpname { get; set; }
        public string IPOcode { get; set; }
    }
}
