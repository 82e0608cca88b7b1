/*
 * Holds one account row with, for each month name from APR to MAR and for a quarter after every
 * third month, a current figure, a previous figure and a variance. These are followed by net and
 * final totals for both periods. All figures are doubles with no logic, so none is computed from
 * another, and a variance, quarter or total is only as consistent as the values the caller puts
 * in.
 */
namespace Model
{
    /// <summary>PLMonthPeriodicalBalanceSC: the values the BLL sets and reads on it.</summary>
    public class PLMonthPeriodicalBalanceSC
    {
        public string CACCOUNTNAME { get; set; }
        /// <summary>
        /// Each month uses a DRCR, PREVDRCR and VARIANCE triple. For example, a current 500 and a
        /// previous 300 leave NAPRVARIANCE at 0 unless the caller stores a value, because nothing
        /// here subtracts.
        /// </summary>
        public double NAPRDRCR { get; set; }
        public double NPREVAPRDRCR { get; set; }
        public double NAPRVARIANCE { get; set; }
        public double NMAYDRCR { get; set; }
        public double NPREVMAYDRCR { get; set; }
        public double NMAYVARIANCE { get; set; }
        public double NJUNDRCR { get; set; }
        public double NPREVJUNDRCR { get; set; }
        public double NJUNVARIANCE { get; set; }
        /// <summary>
        /// The quarter members sit after the three month triples they follow, but they hold their
        /// own values; changing NAPRDRCR does not update NQTR1DRCR.
        /// </summary>
        public double NQTR1DRCR { get; set; }
        public double NPREVQTR1DRCR { get; set; }
        public double NQTR1VARIANCE { get; set; }
        public double NJULDRCR { get; set; }
        public double NPREVJULDRCR { get; set; }
        public double NJULVARIANCE { get; set; }
        public double NAUGDRCR { get; set; }
        public double NPREVAUGDRCR { get; set; }
        public double NAUGVARIANCE { get; set; }
        public double NSEPDRCR { get; set; }
        public double NPREVSEPDRCR { get; set; }
        public double NSEPVARIANCE { get; set; }
        public double NQTR2DRCR { get; set; }
        public double NPREVQTR2DRCR { get; set; }
        public double NQTR2VARIANCE { get; set; }
        public double NOCTDRCR { get; set; }
        public double NPREVOCTDRCR { get; set; }
        public double NOCTVARIANCE { get; set; }
        public double NNOVDRCR { get; set; }
        public double NPREVNOVDRCR { get; set; }
        public double NNOVVARIANCE { get; set; }
        public double NDECDRCR { get; set; }
        public double NPREVDECDRCR { get; set; }
        public double NDECVARIANCE { get; set; }
        public double NQTR3DRCR { get; set; }
        public double NPREVQTR3DRCR { get; set; }
        public double NQTR3VARIANCE { get; set; }
        /// <summary>
        /// The months continue in the same triple pattern through MAR, with NQTR4 after MAR.
        /// </summary>
        public double NJANDRCR { get; set; }
        public double NPREVJANDRCR { get; set; }
        public double NJANVARIANCE { get; set; }
        public double NFEBDRCR { get; set; }
        public double NPREVFEBDRCR { get; set; }
        public double NFEBVARIANCE { get; set; }
        public double NMARDRCR { get; set; }
        public double NPREVMARDRCR { get; set; }
        public double NMARVARIANCE { get; set; }
        public double NQTR4DRCR { get; set; }
        public double NPREVQTR4DRCR { get; set; }
        public double NQTR4VARIANCE { get; set; }
        /// <summary>
        /// The net and final figures for both periods, and NVARIANCE, are independent stored values
        /// like the monthly ones.
        /// </summary>
        public double NNETFIGURE { get; set; }
        public double NFINALFIGURE { get; set; }
        public double NPREVNETFIGURE { get; set; }
        public double NPREVFINALFIGURE { get; set; }
        public double NVARIANCE { get; set; }
        /// <summary>
        /// A double rather than an int or string, so comparisons against it use numeric equality.
        /// </summary>
        public double NROWINDICATOR { get; set; }
        public string CACCOUNTTYPE { get; set; }
        public string CACCOUNTCODE { get; set; }
    }
}
