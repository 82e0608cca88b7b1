/*
 * Holds one market-rate record: scrip, series, exchange, instrument and option strings, an expiry
 * DateTime, and a double strike price and market rate.
 */
using System;

namespace Model
{
    public class ImpMktResponse
    {
        public string cScripcode { get; set; }
        public string cScripseries { get; set; }
        public string cExchcode { get; set; }
        public string cInstrumenttype { get; set; }
        public string cOptiontype { get; set; }
        public DateTime dExpirydate { get; set; }
        public double nStrikeprice { get; set; }
        public double nMarketrate { get; set; }
    }
}
