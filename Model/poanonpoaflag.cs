/*
 * Holds a row of client, scrip and quantity fields, then a second block of members in a different
 * naming style. Every member is an independent public auto-property. The class keeps no totals and
 * checks no relation between the quantity fields.
 */
using System;

namespace Model
{
    /// <summary>poanonpoaflag: the values the BLL sets and reads on it.</summary>
    public class poanonpoaflag
    {
        public string cClientcode { get; set; }
        public string cBranchcode { get; set; }
        public string cClientname { get; set; }
        public string cFamilycode { get; set; }
        public string cSubcode { get; set; }
        public string cSubfamily { get; set; }
        public string cDealercode { get; set; }
        public string cTeamleader { get; set; }
        public string cIntroducercode { get; set; }
        public string cRelationshipcode { get; set; }
        public string cScripcode { get; set; }
        public string cScripname { get; set; }
        public string cIsincode { get; set; }
        public string cClientdpcode { get; set; }
        public string cClientdpid { get; set; }
        public DateTime dDtoftran { get; set; }
        /// <summary>
        /// The quantity-like members are doubles, so fractions are kept, but sums of them may show
        /// small binary rounding errors.
        /// </summary>
        public double nQuantity { get; set; }
        public double nPayinstock { get; set; }
        public int nProductcode { get; set; }
        public string cMarginbenefit { get; set; }
        public double nPledgestock { get; set; }
        public double nUsablepledgestock { get; set; }
        public double nEarmarkquantity { get; set; }
        public double nUnpledgeqty { get; set; }
        public double nBlockedqty { get; set; }
        /// <summary>
        /// An int, 0 when unset, limited to 2,147,483,647.
        /// </summary>
        public int nEdisnumber { get; set; }
        /// <summary>
        /// From here on, members use another naming style, and some names echo fields above, such
        /// as Client_code and cClientcode. These are separate properties, so setting one never sets
        /// the other.
        /// </summary>
        public string Partycd { get; set; }
        public string Longname { get; set; }
        public string Accode { get; set; }
        public string Add1 { get; set; }
        public string Add2 { get; set; }
        public string Add3 { get; set; }
        public string Email { get; set; }
        public double Gst_compliant { get; set; }
        public string Dp_id { get; set; }
        public string Client_code { get; set; }
        public string CP_Flag { get; set; }
        public string Branch_name { get; set; }
        public double Brokerage { get; set; }
        public string Client_Name { get; set; }
        public string Branch_Code { get; set; }
    }
}
