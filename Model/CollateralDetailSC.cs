/*
 * Holds one collateral entry for a client and exchange group: instrument, dates, value and
 * remarks, plus quantity, haircut, scrip and market rate, a DeleteFlag string and an email id.
 */
using System;

namespace Model
{
    public class CollateralDetailSC
    {
        public string COOWNCODE { get; set; }
        public string FIBSACCT { get; set; }
        public string CEXCHCODE { get; set; }
        public string CEGROUP { get; set; }
        public int NTRANSACTION { get; set; }
        /// <summary>
        /// DCOLRECDATE and DINSTDATE are nullable and can hold no date. DEXPIRYDATE below is a
        /// plain DateTime and reads as default(DateTime) when unset.
        /// </summary>
        public DateTime? DCOLRECDATE { get; set; }
        public string CINSTRUMENTTYPE { get; set; }
        public string CCASHEQUIVAL { get; set; }
        public string NINSTNUMBER { get; set; }
        public DateTime? DINSTDATE { get; set; }
        public double NCOLLVALUE { get; set; }
        public DateTime DEXPIRYDATE { get; set; }
        public string CISSUEBANK { get; set; }
        public double NESTVALUE { get; set; }
        public string CCOLLATERALREMARKS { get; set; }
        public int NCOLTYPE { get; set; }
        public int NQUANTITY { get; set; }
        public double NHAIRCUT { get; set; }
        public string CSCRIPCODE { get; set; }
        public int NPRODUCTCODE { get; set; }
        public string DeleteFlag { get; set; }
        public string CSCRIPNAME { get; set; }
        public double NMARKETRATE { get; set; }
        public string EMAILID { get; set; }
    }
}
