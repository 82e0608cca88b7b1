/*
 * Holds one imported scrip line together with matching and output values. Many values exist twice
 * in different types, such as NFACEVALUE (long) and Facevalue (string), or NMARKETLOT (long) and
 * Lotsize (string); nothing links each pair. Quantity members at the end are double, DIRNDATE is a
 * DateTime and NINVOICENUMBER is a long.
 */
using System;

namespace Model
{
    /// <summary>Bsensescripimp: the values the BLL sets and reads on it.</summary>
    public class Bsensescripimp
    {
        public string Stkcode { get; set; }
        public string CSTKCODE { get; set; }
        public string Companyname { get; set; }
        public string CSYMBOL { get; set; }
        public string CGROUPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CISINCODE { get; set; }
        /// <summary>
        /// NFACEVALUE and NMARKETLOT are long, so a fractional value cannot be held and must be
        /// handled before assignment.
        /// </summary>
        public long NFACEVALUE { get; set; }
        public long NMARKETLOT { get; set; }
        public string CSERIES { get; set; }
        public string CNSEGROUPCODE { get; set; }
        public string CBSEGROUPCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public long NETFFLAG { get; set; }
        public string CBONDSCRIP { get; set; }
        public string CSCRIPUPDATE { get; set; }
        public string CUPDATECODE { get; set; }
        public string CINTERNALCODE { get; set; }
        public string CEXISTSYMBOL { get; set; }
        public string CEXISTSERIES { get; set; }
        /// <summary>
        /// Members ending in 1 are separate copies of scrip code, ISIN and internal code, each set
        /// on its own.
        /// </summary>
        public string cScripcode1 { get; set; }
        public string cIsincode1 { get; set; }
        public string CINTERNALCODE1 { get; set; }
        public string Filename { get; set; }
        public string Secname { get; set; }
        public string Lotsize { get; set; }
        /// <summary>
        /// OutputLine is a single string built outside this class.
        /// </summary>
        public string OutputLine { get; set; }
        public string Rectype { get; set; }
        public string Scripcode { get; set; }
        public string Scripname { get; set; }
        public string Isincode { get; set; }
        public string Facevalue { get; set; }
        public string Issuedcapital { get; set; }
        public string Securityterms { get; set; }
        public string Businessdate { get; set; }
        public string Action { get; set; }
        public string Activeflag { get; set; }
        public string Securityflag { get; set; }
        public string Nsesymbol { get; set; }
        /// <summary>
        /// Temp_ members are further independent strings beside Secname, Scripcode and Isincode.
        /// </summary>
        public string Temp_secname { get; set; }
        public string Temp_scripcode { get; set; }
        public string Temp_isin { get; set; }
        public string Lotunit { get; set; }
        public string Valuationsec { get; set; }
        /// <summary>
        /// F1 to F4 are untyped string slots with no meaning given by this class.
        /// </summary>
        public string F1 { get; set; }
        public string F2 { get; set; }
        public string F3 { get; set; }
        public string F4 { get; set; }
        public string CQRCODE { get; set; }
        public string CIRDNUMBER { get; set; }
        /// <summary>
        /// DIRNDATE is non-nullable and reads as DateTime.MinValue when unset.
        /// </summary>
        public DateTime DIRNDATE { get; set; }
        public long NINVOICENUMBER { get; set; }
        public string CDPCODE { get; set; }
        public string CDPID { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CPOWEROFATTORNEY { get; set; }
        /// <summary>
        /// NDPQUANTITY, NOURQUANTITY and NBALANCEQTY are separate doubles; NBALANCEQTY is not
        /// computed from the other two here.
        /// </summary>
        public double NDPQUANTITY { get; set; }
        public double NOURQUANTITY { get; set; }
        public double NBALANCEQTY { get; set; }
    }
}
