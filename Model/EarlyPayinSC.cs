/*
 * Holds one row for an early pay-in: scrip, allocation and quantities, pool and member accounts,
 * and CDSL and NSDL book type codes. It also carries exchange and clearing codes, a transaction
 * date and a file name.
 */
using System;

namespace Model
{
    public class EarlyPayinSC
    {
        public string SERIAL { get; set; }
        public string CSTKCODE { get; set; }
        public string SHORTSCRIP { get; set; }
        public string CALLOCCODE { get; set; }
        /// <summary>
        /// GIVQTY is a long, NSPLITQTY, NCLINETQTY and NACTUALQTY are ints, and NTOTENTRIES is a
        /// double, so mixing them widens to the larger type.
        /// </summary>
        public long GIVQTY { get; set; }
        public string CCMPOOLACCTID { get; set; }
        public int NVALLAN { get; set; }
        public string CMARKETTYPE { get; set; }
        public string TRANSACTION { get; set; }
        public string SUBTRANS { get; set; }
        public string cOthercmbpid { get; set; }
        public string CEXCHCODE { get; set; }
        public string CDPCODE { get; set; }
        public string CPREFIX { get; set; }
        public string DPID { get; set; }
        public string CBOOKTYPE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string ISINCODE { get; set; }
        public int NSPLITQTY { get; set; }
        public string GIVDEPOSITORY { get; set; }
        public string CLIENTNAME { get; set; }
        public string CMAINMEMBER { get; set; }
        public string CPOOLACCOUNT { get; set; }
        public string CMEMBERSHIPCODE { get; set; }
        public string CBOOKTYPECODE { get; set; }
        public string COPERATION { get; set; }
        public string CCDSLBOOKTYPECODE { get; set; }
        public string CNSDLBOOKTYPECODE { get; set; }
        public string CNSDLCLEARINGID { get; set; }
        public double NTOTENTRIES { get; set; }
        public string CSYMBOL { get; set; }
        public string CSERIES { get; set; }
        public string CEXCHANGEID { get; set; }
        public string CCLEARINGCODE { get; set; }
        public string CDPMARKETTYPE { get; set; }
        /// <summary>
        /// CCDSLCLEARINGMEMBERID and CMEMBERSHIPCODE have look-alike members further down,
        /// cCdslclearingmemberid and cMembershipcode. C# is case-sensitive, so these are four
        /// separate properties, and setting one pair leaves the other null.
        /// </summary>
        public string CCDSLCLEARINGMEMBERID { get; set; }
        public string CMEMBERCODE { get; set; }
        public string CCDSLPRINCIPAL { get; set; }
        public string CEARLYPAYINNO { get; set; }
        public string cTermcode { get; set; }
        public string cCdslclearingmemberid { get; set; }
        public string cMembershipcode { get; set; }
        public int NCLINETQTY { get; set; }
        /// <summary>
        /// DDTOFTRAN is a non-nullable DateTime and reads DateTime.MinValue until set.
        /// </summary>
        public DateTime DDTOFTRAN { get; set; }
        public int NACTUALQTY { get; set; }
        public string CFILENAME { get; set; }
    }
}
