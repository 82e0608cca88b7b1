/*
 * Carries a client's permanent and correspondence addresses, phone, fax, email and address-proof
 * details for an address modification, together with the firm, account, user action and state
 * fields. Every member is a settable auto-property with no validation.
 */
using System;

namespace Model
{
    /// <summary>CliAddModificationParam: the values DAL and BLL set and read on it.</summary>
    public class CliAddModificationParam
    {
        public string icowncode { get; set; }
        /// <summary>
        /// Both address-proof dates are non-nullable DateTime, so an unset proof date reads as
        /// DateTime.MinValue.
        /// </summary>
        public DateTime icPerAddproofdate { get; set; }
        public DateTime icCorrAddproofdate { get; set; }
        public string icfirmnumber { get; set; }
        public string icfibsacct { get; set; }
        public string icuseraction { get; set; }
        public string ictermcode { get; set; }
        public string icaddress1 { get; set; }
        public string icaddress2 { get; set; }
        public string icaddress3 { get; set; }
        public string iccountry { get; set; }
        public string icstate { get; set; }
        public string icity { get; set; }
        /// <summary>
        /// inpincode and incorrpincode are ints, so a pin code with a leading zero loses it.
        /// inmobile is a string despite its prefix.
        /// </summary>
        public int inpincode { get; set; }
        public string icstdno { get; set; }
        public string ictel1 { get; set; }
        public string ictel2 { get; set; }
        public string ictel3 { get; set; }
        public string icfax { get; set; }
        public string inmobile { get; set; }
        public string ipager { get; set; }
        public string inreferred { get; set; }
        /// <summary>
        /// icccorraddress1 is spelled with three c's while iccorraddress2 and iccorraddress3 have
        /// two, so code that sets these fields must use each exact spelling.
        /// </summary>
        public string icccorraddress1 { get; set; }
        public string iccorraddress2 { get; set; }
        public string iccorraddress3 { get; set; }
        public string iccorrcountry { get; set; }
        public string iccorrstate { get; set; }
        public string iccorrcity { get; set; }
        public int incorrpincode { get; set; }
        public string inftpdir { get; set; }
        public string icemail { get; set; }
        public string icemailcc { get; set; }
        public string icemailbc { get; set; }
        /// <summary>
        /// lnsameasper is a string rather than a bool, so any text can be stored in it.
        /// </summary>
        public string lnsameasper { get; set; }
        public string icCorreisd { get; set; }
        public string icCorreTel1 { get; set; }
        public string icPerAddressproofcode { get; set; }
        public string icPerAddressproofrefid { get; set; }
        public string icCorrAddressproofcode { get; set; }
        public string icCorrAddressproofrefid { get; set; }
        public string icUccServicerequired { get; set; }
        public string cMobileFamilyrelan { get; set; }
        public string cEmailFamilyreln { get; set; }
        public string OptionName { get; set; }
        public string ClientBrState { get; set; }
        public string ClientSrvState { get; set; }
        public string ClientServiceTax { get; set; }
    }
}
