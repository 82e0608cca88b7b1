/*
 * Holds a client's contact data for editing: two address sets, phones and e-mail, proof-of-address
 * references and dates, and lookup strings. It is a property bag with no validation, so any check
 * on length, format or required fields happens where it is filled or read.
 */
using System;

namespace Model
{
    public class getcliaddressmodification
    {
        public string ClientBrState { get; set; }
        public string ClientSrvState { get; set; }
        public string ClientServiceTax { get; set; }
        public string CFIRMNUMBER { get; set; }
        public string CLIENTNAME { get; set; }
        public string CLIENTCODE { get; set; }
        public string CTERMINAL { get; set; }
        public string ADDRESS1 { get; set; }
        public string ADDRESS2 { get; set; }
        public string ADDRESS3 { get; set; }
        public string COUNTRY { get; set; }
        public string STATE { get; set; }
        public string CITY { get; set; }
        /// <summary>
        /// PINCODE is an int, so a leading zero in a postal code is not kept, and an unset code
        /// reads as 0.
        /// </summary>
        public int PINCODE { get; set; }
        public string ISDSTDNO { get; set; }
        public string TEL1 { get; set; }
        public string TEL2 { get; set; }
        public string TEL3 { get; set; }
        public string CEMAIL { get; set; }
        public string CEMAILCC { get; set; }
        public string CEMAILBCC { get; set; }
        public string FAX { get; set; }
        public string MOBILE { get; set; }
        public string PAGER { get; set; }
        public string cMobileFamilyrelan { get; set; }
        public string cEmailFamilyreln { get; set; }
        public string FTPDIR { get; set; }
        public string REFERREDBY { get; set; }
        /// <summary>
        /// The COR-prefixed fields mirror the address fields above, and CORPINCODE is an int like
        /// PINCODE. LNSAMEPASPER is a separate int, and nothing in this class copies one address
        /// set into the other.
        /// </summary>
        public string CORADDRESS1 { get; set; }
        public string CORADDRESS2 { get; set; }
        public string CORADDRESS3 { get; set; }
        public string CORCOUNTRY { get; set; }
        public string CORSTATE { get; set; }
        public string CORCITY { get; set; }
        public int CORPINCODE { get; set; }
        public string CorreTel1 { get; set; }
        public string ICCORREISD { get; set; }
        public int LNSAMEPASPER { get; set; }
        public string CorrAddressproofdesc { get; set; }
        public string PerAddressproofdesc { get; set; }
        public string CorrAddressproofrefid { get; set; }
        public string PerAddressproofrefid { get; set; }
        /// <summary>
        /// The proof dates are nullable, so a missing date is null rather than DateTime.MinValue.
        /// </summary>
        public DateTime? CorrAddproofdate { get; set; }
        public DateTime? PerAddproofdate { get; set; }
        public string Uccservice { get; set; }
        public bool nFreezeaccount { get; set; }
        /// <summary>
        /// The LOOKUP strings are held apart from STATE, CITY and COUNTRY; setting one does not
        /// change the other.
        /// </summary>
        public string STATELOOKUP { get; set; }
        public string CORSTATELOOKUP { get; set; }
        public string COUNTRYLOOKUP { get; set; }
        public string CITYLOOKUP { get; set; }
        public string CORCITYLOOKUP { get; set; }
    }
}
