/*
 * Holds one bill line for a client, with parallel CR and DR members and address fields, all plain
 * auto-properties that compute nothing.
 */
using System;

namespace Model
{
    public class GetClientBill
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CBillnumber { get; set; }
        /// <summary>
        /// CBillDate and DEXPIRYDATE can be null and stay null when unset, while DCREDITDATE and
        /// DDREDITDATE below cannot and default to DateTime.MinValue, so a missing date looks
        /// different depending on the member.
        /// </summary>
        public DateTime? CBillDate { get; set; }
        public string CBOOKTYPECODE { get; set; }
        public string CEXCH { get; set; }
        public string CBOOKTYPE { get; set; }
        public string NSETTLEMENT { get; set; }
        public double NSTRIKPRICE { get; set; }
        public string COPTIONTYPE { get; set; }
        public string CDRMARKER { get; set; }
        public string CCRMARKER { get; set; }
        /// <summary>
        /// Quantities and rates are strings, but amounts are long?, so an amount holds whole
        /// numbers only, and a value such as 10.5 cannot be stored.
        /// </summary>
        public string NCRQTY { get; set; }
        public long? NCRAMOUNT { get; set; }
        public string NCRRATE { get; set; }
        public string PCSCRIPNAME { get; set; }
        public DateTime? DEXPIRYDATE { get; set; }
        public string NDRQTY { get; set; }
        public long? NDRAMOUNT { get; set; }
        public string NDRRATE { get; set; }
        public string NDRNOTINCL { get; set; }
        public string NCRNOTINCL { get; set; }
        public double NLedgerBalance { get; set; }
        public string CAddress1 { get; set; }
        public string CAddress2 { get; set; }
        public DateTime DCREDITDATE { get; set; }
        public DateTime DDREDITDATE { get; set; }
        public string CAddress3 { get; set; }
        public string City { get; set; }
    }
}
