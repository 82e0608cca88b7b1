/*
 * Holds one client's margin row: four double values first, then client grouping codes, then many
 * figures stored as text.
 */
namespace Model
{
    /// <summary>ModPeakMarginSC: the values the BLL sets and reads on it.</summary>
    public class ModPeakMarginSC
    {
        /// <summary>
        /// These four are doubles, unlike the string figures below, and they default to 0.
        /// </summary>
        public double ExchCapApplicable { get; set; }
        public double CPCApplicable { get; set; }
        public double LiquidApplicable { get; set; }
        public double MTMApplicable { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CFAMILY { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        /// <summary>
        /// From here every figure is a string, not a double, so sums, comparisons and sorting need
        /// parsing first. An unset figure is null rather than 0.
        /// </summary>
        public string NFINALBALANCE { get; set; }
        public string NESTVALUE { get; set; }
        public string NOSSALES { get; set; }
        public string NFINALDRCR { get; set; }
        public string NCOLLATERAL { get; set; }
        public string NCASHCOMPONENT { get; set; }
        public string NCOLLATERALCOMPONENT { get; set; }
        public string NNAM { get; set; }
        /// <summary>
        /// NPEAKPERCENTAGE is stored as given, not computed from NPEAKMARGIN or any other property
        /// here.
        /// </summary>
        public string NPEAKMARGIN { get; set; }
        public string NPEAKPERCENTAGE { get; set; }
        public string NEXCESSMARGIN { get; set; }
        public string NINTEREST1 { get; set; }
        public string NINTEREST2 { get; set; }
        public string NINTEREST3 { get; set; }
        public string NCASHBROKERAGE { get; set; }
        public string NREFUND { get; set; }
        public string NNETBROKERAGE { get; set; }
    }
}
