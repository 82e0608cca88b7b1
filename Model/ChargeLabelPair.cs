/*
 * Acts as a wide, general-purpose record. It has sixteen string slots, two int slots and two
 * dates, plus fixed fields for firm contact details, client identity, file and version tracking,
 * references, audit stamps, and tax and registration numbers. Nothing links the fields: each is an
 * independent auto-property, so any subset can be filled while the rest keep their defaults.
 */
using System;

namespace Model
{
    /// <summary>A generic row of labelled strings (Str1..Str16) that screens fill from a table's columns.</summary>
    public class ChargeLabelPair
    {
        public string Str1 { get; set; }
        public string Str2 { get; set; }
        public string Str3 { get; set; }
        public string Str4 { get; set; }
        public string Str5 { get; set; }
        public string Str6 { get; set; }
        public string Str7 { get; set; }
        public string Str8 { get; set; }
        public string Str9 { get; set; }
        public string Str10 { get; set; }
        public string Str11 { get; set; }
        public string Str12 { get; set; }
        public string Str13 { get; set; }
        public string Str14 { get; set; }
        public string Str15 { get; set; }
        public string Str16 { get; set; }
        /// <summary>
        /// NINT16 and NINT17 are ordinary separate properties and are not part of any indexable
        /// collection with the Str fields.
        /// </summary>
        public int NINT16 { get; set; }
        public int NINT17 { get; set; }
        /// <summary>
        /// Dt and Date are two distinct DateTime properties. Neither is nullable, so an unset value
        /// reads as DateTime.MinValue.
        /// </summary>
        public DateTime Dt { get; set; }
        public DateTime Date { get; set; }
        public string ADDRESS { get; set; }
        public string EMAIL { get; set; }
        public string ErrMsg { get; set; }
        public string FIRMNAME { get; set; }
        public string PHONE1 { get; set; }
        public string PHONE2 { get; set; }
        public string PHONE3 { get; set; }
        public string PHONE4 { get; set; }
        public string PHONE5 { get; set; }
        public string PHONE6 { get; set; }
        public string WEBSITE { get; set; }
        public int TempID { get; set; }
        public string ClientCode { get; set; }
        public string ClientName { get; set; }
        /// <summary>
        /// LDID and VersionID are ints that sit beside the string Version, and nothing keeps the
        /// version fields consistent with each other.
        /// </summary>
        public int LDID { get; set; }
        public int VersionID { get; set; }
        public string Version { get; set; }
        /// <summary>
        /// finalDate, billDate, receiptEntryDate and the Created/Updated date-time fields are
        /// strings, not DateTime, so no date format is enforced here.
        /// </summary>
        public string finalDate { get; set; }
        public string billDate { get; set; }
        public string ldFile { get; set; }
        public string pdFIle { get; set; }
        public string receiptEntryDate { get; set; }
        public string emailBounced { get; set; }
        public string reference1 { get; set; }
        public string reference2 { get; set; }
        public string reference3 { get; set; }
        public string reference4 { get; set; }
        public string reference5 { get; set; }
        public string CreatedBy { get; set; }
        public string CreatedDateTime { get; set; }
        public string UpdatedBy { get; set; }
        public string UpdatedDateTime { get; set; }
        public string RMID { get; set; }
        public string RMDEALERCODE { get; set; }
        public string ProjectCode { get; set; }
        public string CINNO { get; set; }
        public string CompanyGSTNNO { get; set; }
        public string CompanyCODNO { get; set; }
        public string CompanyCODDEALERCODE { get; set; }
        public string BTAX { get; set; }
        public string DPTYPE { get; set; }
        public string CLIPWARNING { get; set; }
        /// <summary>
        /// BROKDRAWPER is the only decimal field, so it keeps exact base-10 values where a double
        /// would round.
        /// </summary>
        public decimal BROKDRAWPER { get; set; }
        public string exchange { get; set; }
        public string segment { get; set; }
    }
}
