/*
 * Holds one client and scrip row of collateral data: codes, names and identifiers as strings, and
 * rates, factors and quantities as doubles. Nothing is computed here, so NSEBIMTFCOLLATERAL is not
 * derived from NSEBIMTFCOLLATQTY or NMARKETRATE and each must be set on its own.
 */
namespace Model
{
    /// <summary>ModCollateral: the values the BLL sets and reads on it.</summary>
    public class ModCollateral
    {
        public string CCLIENTCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public double NMARKETRATE { get; set; }
        public double NVALFACTOR { get; set; }
        public double NELMRATE { get; set; }
        public double NPERSONALVALFACTOR { get; set; }
        public double NSEBIMTFCOLLATQTY { get; set; }
        public double NSEBIMTFCOLLATERAL { get; set; }
        public double NSEBIMTFCOLLATBVAL { get; set; }
        public string CISINCODE { get; set; }
        public string cNseseries { get; set; }
        public string cNseSymbol { get; set; }
        public string cBsecode { get; set; }
        /// <summary>
        /// PARTY_CODE, SECURITY_CODE and ISIN are separate from CCLIENTCODE, CSCRIPCODE and
        /// CISINCODE; assigning one of a pair leaves the other unchanged.
        /// </summary>
        public string PARTY_CODE { get; set; }
        public string DATE { get; set; }
        public string SECURITY_CODE { get; set; }
        public string ISIN { get; set; }
        public string DESCRIPTION { get; set; }
    }
}
