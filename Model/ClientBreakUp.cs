/*
 * Holds one line of a client breakup. It carries client and product codes, exchange, document and
 * voucher, security identity and type, units and holdings, book type, a stamp date and several
 * numeric identifiers.
 */
using System;

namespace Model
{
    public class ClientBreakUp
    {
        public string clicode { get; set; }
        public string protype { get; set; }
        public string venshortname { get; set; }
        public string exchangecode { get; set; }
        public string documenttype { get; set; }
        public string vounumber { get; set; }
        public string secshortname { get; set; }
        public string securitytype { get; set; }
        public string isincode { get; set; }
        public string mkttype { get; set; }
        public string sharetype { get; set; }
        public string series { get; set; }
        public string name { get; set; }
        /// <summary>
        /// unit, Depholding, rate, unitclo and unitsell are decimals, so these quantities and rates
        /// keep exact base-10 values.
        /// </summary>
        public decimal unit { get; set; }
        public decimal Depholding { get; set; }
        public decimal rate { get; set; }
        public decimal unitclo { get; set; }
        public decimal unitsell { get; set; }
        public string B2B { get; set; }
        public string clielegalphysical { get; set; }
        public string bookType { get; set; }
        public long seccode { get; set; }
        public DateTime Stampdate { get; set; }
        public long id { get; set; }
        public long tcode { get; set; }
        /// <summary>
        /// clicode_b2b is separate from clicode. Tcode_b2b is a double while tcode is a long, so
        /// comparing the two codes needs a conversion.
        /// </summary>
        public string clicode_b2b { get; set; }
        public double Tcode_b2b { get; set; }
        public string cliaccounttype { get; set; }
        public string pan { get; set; }
    }
}
