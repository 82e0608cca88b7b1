/*
 * Records a change to one country's contact settings: the country, the changing user, the machine
 * and the modification text, then each address, phone, fax, email, pin code, mail text and state
 * field as an old and a new string. There is no logic tying a pair together. A consumer compares
 * each old value with its new one to find what changed, and a null on both sides only means the
 * field was never filled.
 */
namespace Model
{
    public class Auditdomicilecountry
    {
        public string country { get; set; }
        public string machineip { get; set; }
        /// <summary>
        /// Stored as text, so sorting rows by this value orders them by characters, not by time,
        /// unless the caller parses it.
        /// </summary>
        public string moddate { get; set; }
        public string oldaddress1 { get; set; }
        public string newaddress1 { get; set; }
        public string oldaddress2 { get; set; }
        public string newaddress2 { get; set; }
        public string oldaddress3 { get; set; }
        public string newaddress3 { get; set; }
        public string oldcity { get; set; }
        public string newcity { get; set; }
        /// <summary>
        /// The contract block repeats the address, city, country, phone and fax fields under a
        /// contract prefix. The two blocks are separate properties, and filling one never fills the
        /// other.
        /// </summary>
        public string oldcontractadd1 { get; set; }
        public string newcontractadd1 { get; set; }
        public string oldcontractadd2 { get; set; }
        public string newcontractadd2 { get; set; }
        public string oldcontractadd3 { get; set; }
        public string newcontractadd3 { get; set; }
        public string oldcontractcity { get; set; }
        public string newcontractcity { get; set; }
        public string oldcontractcountry { get; set; }
        public string newcontractcountry { get; set; }
        public string oldcontractfax1 { get; set; }
        public string newcontractfax1 { get; set; }
        public string oldcontractfax2 { get; set; }
        public string newcontractfax2 { get; set; }
        public string oldcontracttele1 { get; set; }
        public string newcontracttele1 { get; set; }
        public string oldcontracttele2 { get; set; }
        public string newcontracttele2 { get; set; }
        public string oldcountryemail1 { get; set; }
        public string newcountryemail1 { get; set; }
        public string oldcountryemail2 { get; set; }
        public string newcountryemail2 { get; set; }
        public string oldcountrypincode { get; set; }
        public string newcountrypincode { get; set; }
        public string oldemailid { get; set; }
        public string newemailid { get; set; }
        public string oldfax { get; set; }
        public string newfax { get; set; }
        public string oldfsaaddress { get; set; }
        public string newfsaaddress { get; set; }
        public string oldmailbody { get; set; }
        public string newmailbody { get; set; }
        public string oldmailsubject { get; set; }
        public string newmailsubject { get; set; }
        public string oldmobile { get; set; }
        public string newmobile { get; set; }
        public string oldstate { get; set; }
        public string newstate { get; set; }
        public string oldtelephone1 { get; set; }
        public string newtelephone1 { get; set; }
        public string oldtelephone2 { get; set; }
        public string newtelephone2 { get; set; }
        public string oldtelephone3 { get; set; }
        public string newtelephone3 { get; set; }
        /// <summary>
        /// Pin codes are strings, so leading zeros are kept.
        /// </summary>
        public string oldpincode { get; set; }
        /// <summary>
        /// Pairs with oldpincode although it carries a doubled leading n. Code that maps properties
        /// by name must use this spelling as it stands.
        /// </summary>
        public string nnewpincode { get; set; }
        public string username { get; set; }
    }
}
