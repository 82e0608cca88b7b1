/*
 * Holds one detailed breakup line. The first block has supplier and voucher data with amounts and
 * numbers, bank details, security identity, unit and holding decimals, identifiers and dates. A
 * second block of upper-case client scrip and valuation fields follows, stored as doubles.
 */
using System;

namespace Model
{
    public class ClientBreakUpDetails
    {
        public string venshortname { get; set; }
        public string suppliername { get; set; }
        public string documenttype { get; set; }
        public string vounumber { get; set; }
        public string vousuffix { get; set; }
        /// <summary>
        /// vouamount is an int, so it holds no fractional part, unlike the decimal unit fields
        /// below.
        /// </summary>
        public int vouamount { get; set; }
        public int pothinno { get; set; }
        public int potchpgnum { get; set; }
        /// <summary>
        /// valuedate, Stampdate and Docdate are non-nullable DateTime, and each reads as
        /// DateTime.MinValue when unset.
        /// </summary>
        public DateTime valuedate { get; set; }
        public int vouver { get; set; }
        public string name { get; set; }
        public string miclode { get; set; }
        public string branchname { get; set; }
        public string bankaccno { get; set; }
        public string secshortname { get; set; }
        public string cliscripname { get; set; }
        public string isincode { get; set; }
        public string mkttype { get; set; }
        public string sharetype { get; set; }
        public string series { get; set; }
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
        /// bankcode is an int here, while bankaccno is a string.
        /// </summary>
        public int bankcode { get; set; }
        public DateTime Docdate { get; set; }
        /// <summary>
        /// The upper-case fields from here on use double, not decimal, so values such as
        /// NMARKETVALUE carry floating-point rounding. Nothing here computes NMARKETVALUE from
        /// QUANTITY and NMARKETRATE.
        /// </summary>
        public string CCLIENTCODE { get; set; }
        public string COMPCODE { get; set; }
        public string SCRIPNAME { get; set; }
        public string DPCODE { get; set; }
        public string DPID { get; set; }
        public double QUANTITY { get; set; }
        public double NMARKETRATE { get; set; }
        public double NMARKETVALUE { get; set; }
        public double NVALFACTOR { get; set; }
        public double NFACTORVALUE { get; set; }
        public double NSTOCKPICKUP { get; set; }
    }
}
