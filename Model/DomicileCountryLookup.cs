/*
 * Holds the details kept for one domicile country: address, phone, fax, mobile and e-mail, mail
 * subject and body, and two binary description fields. A second, Scsi-suffixed set of address and
 * contact fields sits alongside the first.
 */
using System;

namespace Model
{
    /// <summary>DomicileCountryLookup: the values DAL and BLL set and read on it.</summary>
    public class DomicileCountryLookup
    {
        public string CountryName { get; set; }
        public string EmailID { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public string city { get; set; }
        /// <summary>
        /// pinCode is an int starting at 0, while PincodeScsi in the second set is a string.
        /// </summary>
        public int pinCode { get; set; }
        public string state { get; set; }
        public string Telephone1 { get; set; }
        public string Telephone2 { get; set; }
        public string Telephone3 { get; set; }
        public string Fax { get; set; }
        public string Mobile { get; set; }
        /// <summary>
        /// Descriptionforpdf and Descriptionforxls hold raw bytes. Assigning an array stores the
        /// reference, so later changes to that array show through this object.
        /// </summary>
        public byte[] Descriptionforpdf { get; set; }
        public byte[] Descriptionforxls { get; set; }
        public string FSAaddress { get; set; }
        public string MailSubject { get; set; }
        public string MailBody { get; set; }
        public string Address4 { get; set; }
        public string Address5 { get; set; }
        public string Address6 { get; set; }
        public string CityScsi { get; set; }
        public string PincodeScsi { get; set; }
        public string CountryScsi { get; set; }
        public string TelephoneScsi1 { get; set; }
        public string TelephoneScsi2 { get; set; }
        public string FaxScsi1 { get; set; }
        public string FaxScsi2 { get; set; }
        public string EmailIDScsi1 { get; set; }
        public string EmailIDScsi2 { get; set; }
        public string Status { get; set; }
    }
}
