/*
 * Holds scrip, exchange, operation and book type codes along with market, symbol, series and
 * mutual fund values, all strings except nBookexist.
 */
using System;

namespace Model
{
    /// <summary>CompanyBookTypSC: the values DAL and BLL set and read on it.</summary>
    public class CompanyBookTypSC
    {
        public string cScripcode { get; set; }
        public string cInternalcode { get; set; }
        public string cExchcode { get; set; }
        public string cOperation { get; set; }
        public string cBooktypecode { get; set; }
        public string cBooktype { get; set; }
        /// <summary>
        /// nBookexist is an int, so it reads 0 when unset and has no range imposed here, while the
        /// string members read null.
        /// </summary>
        public int nBookexist { get; set; }
        public string cBrokshortbooktypecode { get; set; }
        public string cBrokbooktype { get; set; }
        public string cCategory { get; set; }
        public string cMarkettype { get; set; }
        public string cStkcode { get; set; }
        public string cSymbol { get; set; }
        public string cSeries { get; set; }
        public string cWapoperation { get; set; }
        public string cMutualfundcode { get; set; }
        public string cbookequalbrokerage { get; set; }
    }
}
