/*
 * Holds one wide row of exchange, client, scrip, depository and code-and-name values with no
 * behaviour. Most quantities and rates are doubles, but NPERMISSIBLE and NSTATE are ints, and
 * NPRODUCTCODE is a string. PAYOUTREGISTER's NPRODUCTCODE is an int, so moving a product code
 * between the two classes needs int.Parse or ToString. The date members are non-nullable DateTime
 * and default to DateTime.MinValue.
 */
using System;

namespace Model
{
    /// <summary>POAtoNBFCSC: the values the BLL sets and reads on it.</summary>
    public class POAtoNBFCSC
    {
        public string CEXCHCODE { get; set; }
        public string CGROUPCODE { get; set; }
        public string CGROUPNAME { get; set; }
        public string COPERATION { get; set; }
        public string CVALLAN { get; set; }
        public DateTime OP_DATE { get; set; }
        public DateTime CL_DATE { get; set; }
        public DateTime PAYOUT_DATE_S { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CPOADPID { get; set; }
        public string CPOADPCODE { get; set; }
        public string NPRODUCTCODE { get; set; }
        /// <summary>
        /// CBRANCHCODE and CBRANCHCODE1 are separate properties; setting one leaves the other
        /// unchanged.
        /// </summary>
        public string CBRANCHCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CISINCODE { get; set; }
        public double NCURRENTSTOCK { get; set; }
        public double nFreePoabvalue { get; set; }
        public double NTOBEHOLD { get; set; }
        public string CISINELIGIBLE { get; set; }
        public double NMARKETRATE { get; set; }
        /// <summary>
        /// Stored, not computed from NCURRENTSTOCK and NMARKETRATE; setting stock to 10 and rate to
        /// 5 leaves NMARKETVALUE at 0 until it is set.
        /// </summary>
        public double NMARKETVALUE { get; set; }
        public int NPERMISSIBLE { get; set; }
        public double NSTKPICKUP { get; set; }
        public int NSTATE { get; set; }
        public string cClearingcode { get; set; }
        public string cExchangeid { get; set; }
        public string cDpMarkettype { get; set; }
        public string cCdslbooktypecode { get; set; }
        public string cNsdlbooktypecode { get; set; }
        public string cNsdlclearingid { get; set; }
        public string CDPCODE { get; set; }
        public string CDPID { get; set; }
        public string CFIRMNUMBER { get; set; }
        public string CFIRMNAME { get; set; }
        public string CFROMDEPOSITORY { get; set; }
        public double NPOAQTY { get; set; }
        public string CBENDPID { get; set; }
        public string CBENDPCODE { get; set; }
        /// <summary>
        /// NMAINNUMBER and NSUBNUMBER are doubles, so not every whole number above 2^53 can be held
        /// exactly.
        /// </summary>
        public double NMAINNUMBER { get; set; }
        public double NSUBNUMBER { get; set; }
        /// <summary>
        /// CSENDSMS and CINDICATOR are strings, so their accepted values are decided where they are
        /// read.
        /// </summary>
        public string CSENDSMS { get; set; }
        public string CINDICATOR { get; set; }
        public double NVALUE { get; set; }
        public string CMOBILE { get; set; }
        public string CSMSMESSAGE { get; set; }
        public string CBRANCHCODE1 { get; set; }
        public string CFAMILYCODE { get; set; }
        public string CSUBGROUP { get; set; }
        public string CTERMCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
    }
}
