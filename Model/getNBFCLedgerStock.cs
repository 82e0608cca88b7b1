using System;

namespace Model
{
    /// <summary>
    /// Holds one client stock or asset ledger row, mixing double stock and market values with
    /// decimal amounts and short quantities.
    /// </summary>
    public class getNBFCLedgerStock
    {
        public string CCLIENTCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public double NBENSTOCKS { get; set; }
        public double NOSETTLMENT { get; set; }
        public double NTOTALSTOCK { get; set; }
        public double NHAIRCUT { get; set; }
        public double MARKET { get; set; }
        public double NSTOCKVAL { get; set; }
        public string LOAEmiTerms { get; set; }
        public string CommodityDesc { get; set; }
        public string ASSETDESC { get; set; }
        public string ASSETDESC_HIN { get; set; }
        public string ENGINENO { get; set; }
        public string CASSETINVNO { get; set; }
        /// <summary>
        /// OPQTY and BASEqty are short, holding only -32768 to 32767; assigning a larger int needs
        /// an explicit cast, which wraps silently in unchecked code, so 40000 becomes -25536.
        /// </summary>
        public short OPQTY { get; set; }
        public decimal OPBALANCE { get; set; }
        public string STYPE { get; set; }
        public decimal DRAMOUNT { get; set; }
        /// <summary>
        /// VDATE and DINVOICEDATE are non-nullable and read DateTime.MinValue when unset.
        /// </summary>
        public DateTime VDATE { get; set; }
        public string SNARRATION { get; set; }
        public string SNARRATION_HIN { get; set; }
        public string CINVOICENO { get; set; }
        public DateTime DINVOICEDATE { get; set; }
        public decimal FTAX { get; set; }
        public decimal FHSNRATE { get; set; }
        public decimal FTAXABLEPRICE { get; set; }
        public string SCODE { get; set; }
        public short BASEqty { get; set; }
    }
}
