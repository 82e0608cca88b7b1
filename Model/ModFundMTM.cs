/*
 * Holds one client and scrip row of funded-stock figures. Rates, quantities, cost, market value,
 * NSEBIMTFMTM, factors and margins are doubles, alongside code and ISIN strings.
 */
namespace Model
{
    /// <summary>ModFundMTM: the values the BLL sets and reads on it.</summary>
    public class ModFundMTM
    {
        public string CCLIENTCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public double NMARKETRATE { get; set; }
        public double NSEBIMTFTODEL { get; set; }
        public double NSEBIMTFDEMATCOST { get; set; }
        public double NSEBIMTFMARKETVALUE { get; set; }
        /// <summary>
        /// NSEBIMTFMTM and mtm are separate doubles, and neither is computed from
        /// NSEBIMTFMARKETVALUE or NSEBIMTFDEMATCOST; each holds only what was assigned.
        /// </summary>
        public double NSEBIMTFMTM { get; set; }
        public double NELMRATE { get; set; }
        public double NTTIMES { get; set; }
        public double NVALFACTOR { get; set; }
        public double NVARMARGIN { get; set; }
        public double NOSSTOCK { get; set; }
        public string CISINCODE { get; set; }
        public string cNseseries { get; set; }
        public string cNseSymbol { get; set; }
        public string cBsecode { get; set; }
        public string PARTY_CODE { get; set; }
        public double mtm { get; set; }
        public double tdaycred { get; set; }
        public double tdaydeb { get; set; }
    }
}
