/*
 * One stock register row: client and hierarchy codes, exchange and book details, transfer date,
 * demat account and depository ids, quantities and balance, the client's address and
 * correspondence address, and registration identifiers.
 */
using System;

namespace Model
{
    /// <summary>modStockReg: the values the BLL sets and reads on it.</summary>
    public class modStockReg
    {
        /// <summary>
        /// INDEX is a plain int and stays 0 unless the caller numbers the rows.
        /// </summary>
        public int INDEX { get; set; }
        public string Clientocode { get; set; }
        public string ClientName { get; set; }
        public string BranchCode { get; set; }
        public string FamilyCode { get; set; }
        public string SubCode { get; set; }
        public string TerminalCode { get; set; }
        public string Compcode { get; set; }
        public string Exchcode { get; set; }
        public string Egroup { get; set; }
        public string BookType { get; set; }
        /// <summary>
        /// Vallan is nullable, whereas Transferdate is not and reads DateTime.MinValue when unset.
        /// </summary>
        public int? Vallan { get; set; }
        public DateTime Transferdate { get; set; }
        public string nOriginatedfrom { get; set; }
        public string BenAcc { get; set; }
        public string Dpcode { get; set; }
        public string Dpid { get; set; }
        public string cScripname { get; set; }
        /// <summary>
        /// Lifted arithmetic gives null if either side is null: Recqty 100 minus a null Givqty
        /// gives null, not 100. nBalance is stored, not computed from these two.
        /// </summary>
        public double? Givqty { get; set; }
        public double? Recqty { get; set; }
        public double? nBalance { get; set; }
        public string PREFIX { get; set; }
        public string ADDRESS1 { get; set; }
        public string ADDRESS2 { get; set; }
        public string ADDRESS3 { get; set; }
        public string CITY { get; set; }
        /// <summary>
        /// PINCODE and CORRPINCODE are int? values, so they keep no leading zeros: 012345 is held
        /// as 12345.
        /// </summary>
        public int? PINCODE { get; set; }
        public string COUNTRY { get; set; }
        public string TEL1 { get; set; }
        public string TEL2 { get; set; }
        public string TEL3 { get; set; }
        public string FAX { get; set; }
        public string MOBILE { get; set; }
        public string REFERRED { get; set; }
        public string STATE { get; set; }
        public string STDNO { get; set; }
        public string CONDELSTATUS { get; set; }
        public string PANGIR { get; set; }
        public string SEBIREGNO { get; set; }
        public string MAPINID { get; set; }
        /// <summary>
        /// The CORR fields mirror the address fields above as separate properties, so filling one
        /// set leaves the other null.
        /// </summary>
        public string CORRADDRESS1 { get; set; }
        public string CORRADDRESS2 { get; set; }
        public string CORRADDRESS3 { get; set; }
        public string CORRCITY { get; set; }
        public int? CORRPINCODE { get; set; }
        public string CORRCOUNTRY { get; set; }
        public string CORRSTATE { get; set; }
        public string CDESCRIPTION0 { get; set; }
        public string CDESCRIPTION1 { get; set; }
        public string IsinCode { get; set; }
    }
}
