/*
 * Holds one company search hit: codes, name, symbol, exchange codes, instrument fields and an
 * EXPIRYDATE that cannot be null, so it reads as DateTime.MinValue when no expiry was set.
 */
using System;

namespace Model
{
    public class GetCashCompanySearch
    {
        public string COMPANYCODE { get; set; }
        public string COMPANYNAME { get; set; }
        public string INTERNALCODE { get; set; }
        public string COMPULSORYDEMAT { get; set; }
        public DateTime EXPIRYDATE { get; set; }
        public string SYMBOL { get; set; }
        public string CBSECODE { get; set; }
        public string CNSECODE { get; set; }
        public string CNSESERIES { get; set; }
        public string CINSTRUMENT { get; set; }
        public string INSTRUTYPE { get; set; }
        public string CEXPIRYDAY { get; set; }
        public string CISINCODE { get; set; }
    }
}
