/*
 * Plain data holder with no logic; numbers default to zero and strings to null.
 */
namespace Model
{
    /// <summary>ExposureMarginSC: the values the BLL sets and reads on it.</summary>
    public class ExposureMarginSC
    {
        public string SettCat { get; set; }
        public string Title { get; set; }
        public string ISIN { get; set; }
        public string Unique_Scrip_Name { get; set; }
        /// <summary>
        /// Exposure_Margin is a decimal while NMVMMARGIN and the position values are doubles, so
        /// combining them requires an explicit cast.
        /// </summary>
        public decimal Exposure_Margin { get; set; }
        public int NSRNO { get; set; }
        public string CSYMBOL { get; set; }
        public double NMARKPOSITION { get; set; }
        public double NCLIPOSITION { get; set; }
        public double NFIIPOSITION { get; set; }
        /// <summary>
        /// CRECORDFOUND is a string, not a bool, so no fixed values are enforced here.
        /// </summary>
        public string CRECORDFOUND { get; set; }
        public string Exchange { get; set; }
        public double NMVMMARGIN { get; set; }
    }
}
