/*
 * Holds one balance row with current and previous net and final figures, a variance, a row
 * indicator, type fields and totals.
 */
namespace Model
{
    /// <summary>SCPeriodicalBalanceSC: the values the BLL sets and reads on it.</summary>
    public class SCPeriodicalBalanceSC
    {
        public string CACCOUNTCODE { get; set; }
        public string CACCOUNTNAME { get; set; }
        public double NNETFIGURE { get; set; }
        public double NFINALFIGURE { get; set; }
        public double NPREVNETFIGURE { get; set; }
        public double NPREVFINALFIGURE { get; set; }
        /// <summary>
        /// NVARIANCE is stored as given; nothing here computes it from NFINALFIGURE and
        /// NPREVFINALFIGURE.
        /// </summary>
        public double NVARIANCE { get; set; }
        /// <summary>
        /// NROWINDICATOR is a double, so the kinds of row it marks are numbers set by callers.
        /// </summary>
        public double NROWINDICATOR { get; set; }
        public string CACCOUNTTYPE { get; set; }
        public string CLIABASSET { get; set; }
        public double NFINTYPETOTAL { get; set; }
        public double NPREVFINTYPETOTAL { get; set; }
    }
}
