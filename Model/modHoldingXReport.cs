/*
 * Flat record of public auto-properties with no constructor, validation or behaviour. Each value
 * is whatever the code filling it assigned, and an unset member keeps its default: null for
 * strings and zero for numbers. No member reads another, so setting one never changes a sibling.
 */
using System;

namespace Model
{
    public class modHoldingXReport
    {
        /// <summary>
        /// Plain int with no link to any collection, so nothing here keeps it unique or in
        /// sequence.
        /// </summary>
        public int INDEX { get; set; }
        public int NFIRMNUMBER { get; set; }
        public string CCLIENTBOID { get; set; }
        public string CCLIENTADDRESS1 { get; set; }
        public string CCLIENTADDRESS2 { get; set; }
        public string CCLIENTADDRESS3 { get; set; }
        public string CCLIENTADDRESS4 { get; set; }
        public string CCLIENTPINCODE { get; set; }
        public string CCLIENTTELEPHONENO { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CBRANCHNAME { get; set; }
        public string CFAMILYNAME { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CFAMILYCODE { get; set; }
        public string CCUSTOMERSTATUS { get; set; }
        public string CUSTOMERSUBSTATUS { get; set; }
        public string CDPSTATUSDESCRIPTION { get; set; }
        public string CSECONDHOLDERNAME { get; set; }
        public string CTHIRDHOLDERNAME { get; set; }
        public string CCUSTOMERCATEGORY { get; set; }
        public string CEMAILADDRESS { get; set; }
        public string CLDCLIENTCODE { get; set; }
        /// <summary>
        /// Nullable, so a missing value stays null rather than DateTime.MinValue, and a reader must
        /// check HasValue before using Value.
        /// </summary>
        public DateTime? DDATEOFBIRTH { get; set; }
        public string CITPANNUMBER { get; set; }
        public string CCLIENTMOBILENO { get; set; }
        public int NBENACCOUNTTYPE { get; set; }
        /// <summary>
        /// CISINCODE and ISIN are two separate stores, so assigning one leaves the other as it was.
        /// </summary>
        public string CISINCODE { get; set; }
        public string ISIN { get; set; }
        public string HOLDINGDES { get; set; }
        /// <summary>
        /// QTY, RATE, VALUE and BAL are stored independently, so VALUE is not recomputed here when
        /// QTY or RATE changes.
        /// </summary>
        public double QTY { get; set; }
        public double RATE { get; set; }
        public double VALUE { get; set; }
        public double BAL { get; set; }
        public string CNOMINEENAME { get; set; }
        public string CGUARDIANNAME { get; set; }
        public string C2ndNOMINEENAME { get; set; }
        public string C2ndGUARDIANNAME { get; set; }
        public string C3rdNOMINEENAME { get; set; }
        public string C3rdGUARDIANNAME { get; set; }
    }
}
