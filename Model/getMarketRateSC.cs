using System;

namespace Model
{
    /// <summary>getMarketRateSC: the values the BLL sets and reads on it.</summary>
    public class getMarketRateSC
    {
        public string CSCRIPNAME { get; set; }
        public double NSTRIKEPRICE { get; set; }
        public string COPTIONTYPE { get; set; }
        public string NMARKET { get; set; }
        public string NPRVCLOSEPRICE { get; set; }
        public string NHIGHPRICE { get; set; }
        public string NLOWPRICE { get; set; }
        public string NOPENPRICE { get; set; }
        public string NLOWERCIRCUITLIMIT { get; set; }
        public string NUPPERCIRCUITLIMIT { get; set; }
        public string NNOOFTRADES { get; set; }
        public string NVOLTRADEDTODAY { get; set; }
        public string NVOLQUANTITY { get; set; }
        public DateTime DLASTUPDATEDATE { get; set; }
        public string N52WEEKLOW { get; set; }
        public string N52WEEKHIGH { get; set; }
        public string NFINALENDOFDAY { get; set; }
        public DateTime DTRANDATE { get; set; }
    }
}
