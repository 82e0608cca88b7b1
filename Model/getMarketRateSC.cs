/*
 * Holds one scrip's market rate row: price, circuit-limit, volume and 52-week fields as doubles,
 * plus last-update and transaction dates as DateTime.
 */
using System;

namespace Model
{
    /// <summary>getMarketRateSC: the values the BLL sets and reads on it.</summary>
    public class getMarketRateSC
    {
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public double NSTRIKEPRICE { get; set; }
        public string COPTIONTYPE { get; set; }
        public double NMARKET { get; set; }
        public double NPRVCLOSEPRICE { get; set; }
        public double NHIGHPRICE { get; set; }
        public double NLOWPRICE { get; set; }
        public double NOPENPRICE { get; set; }
        public double NLOWERCIRCUITLIMIT { get; set; }
        public double NUPPERCIRCUITLIMIT { get; set; }
        public double NNOOFTRADES { get; set; }
        public double NVOLTRADEDTODAY { get; set; }
        public double NVOLQUANTITY { get; set; }
        /// <summary>
        /// Both dates are non-nullable, so an unset date reads DateTime.MinValue and cannot be
        /// found by a null check.
        /// </summary>
        public DateTime DLASTUPDATEDATE { get; set; }
        public double N52WEEKLOW { get; set; }
        public double N52WEEKHIGH { get; set; }
        public double NFINALENDOFDAY { get; set; }
        public DateTime DTRANDATE { get; set; }
    }
}
