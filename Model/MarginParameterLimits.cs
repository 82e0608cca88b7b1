/*
 * Holds one set of margin limit parameters: periodicity as both an int and a string, amount limits
 * and percentages, many multipliers, three alert percentages for each of several measures, a
 * selection flag and a product name. Values are stored as given, and nothing checks that the three
 * alert levels rise or that percentages lie in a range.
 */
namespace Model
{
    public class MarginParameterLimits
    {
        public int periodicity { get; set; }
        /// <summary>
        /// nmtfAmtlim and nmtfpercent are ints, so they cannot hold fractions, unlike the double
        /// limits below.
        /// </summary>
        public int nmtfAmtlim { get; set; }
        public int nmtfpercent { get; set; }
        public string cactive { get; set; }
        public string cPeriodicity { get; set; }
        public double ClientLimit { get; set; }
        public double GEMultiplier { get; set; }
        /// <summary>
        /// GrossCheck and grossCheck are two separate int properties that differ only in case, so
        /// setting one leaves the other at its own value.
        /// </summary>
        public int GrossCheck { get; set; }
        public double IEMargin { get; set; }
        public double IMMultiplier { get; set; }
        public double IncludeMTMP { get; set; }
        public double INPremium { get; set; }
        public double MOQuantity { get; set; }
        public double MOValue { get; set; }
        public double MTMOrderMultiplier { get; set; }
        public double NEMultiplier { get; set; }
        public double NPMultiplier { get; set; }
        public double NSMultiplier { get; set; }
        public double NQLimit { get; set; }
        public double POrderMultiplier { get; set; }
        public double RetainMultiplier { get; set; }
        public double SingleTrnLimit { get; set; }
        public double SingleTrnQty { get; set; }
        public double TurnOverMultiplier { get; set; }
        public double BEMultiplier { get; set; }
        /// <summary>
        /// Each measure has three alert percentages, numbered 1 to 3, held as independent doubles.
        /// </summary>
        public double GEAlertPercent1 { get; set; }
        public double GEAlertPercent2 { get; set; }
        public double GEAlertPercent3 { get; set; }
        public double MTMAlertPercent1 { get; set; }
        public double MTMAlertPercent2 { get; set; }
        public double MTMAlertPercent3 { get; set; }
        public double NEAlertPercent1 { get; set; }
        public double NEAlertPercent2 { get; set; }
        public double NEAlertPercent3 { get; set; }
        public double PenAlertPercent1 { get; set; }
        public double PenAlertPercent2 { get; set; }
        public double PenAlertPercent3 { get; set; }
        public double SEAlertPercent1 { get; set; }
        public double SEAlertPercent2 { get; set; }
        public double SEAlertPercent3 { get; set; }
        public double TurnAlertPercent1 { get; set; }
        public double TurnAlertPercent2 { get; set; }
        public double TurnAlertPercent3 { get; set; }
        /// <summary>
        /// UseMultiplier is a string and Multiplier an int, and the class does not tie them
        /// together.
        /// </summary>
        public string UseMultiplier { get; set; }
        public int Multiplier { get; set; }
        public bool IsSelected { get; set; }
        public string productName { get; set; }
        public int grossCheck { get; set; }
        public double POValue { get; set; }
        public double NMAREXPLIMITINCLUSION { get; set; }
        public double NMTMLIMITINCLUSION { get; set; }
        public double NOPTIONLIMITINCLUSION { get; set; }
        public double NOPTIONPREMULTIPLIER { get; set; }
        public double NOPTIONWRITERMULTIPLIER { get; set; }
    }
}
