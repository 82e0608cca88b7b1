/*
 * Holds one instrument record: many codes as strings, plus sizing values in several numeric types.
 * MULTIPLIER, FOPERIOD, NBASEUNIT, NISSUESIZE, NPHYSICAL and NROWNUMBER are int, NTRADEABLELOT is
 * long, and the price and general numerator and denominator pairs are doubles.
 */
using System;

namespace Model
{
    /// <summary>GetDerivativesMarket: the values DAL and BLL set and read on it.</summary>
    public class GetDerivativesMarket
    {
        public string CODE { get; set; }
        public string FIBSACCT { get; set; }
        public string CSHORTNAME { get; set; }
        public string OOWNCODE { get; set; }
        public string DEMAT { get; set; }
        public string INSTRUTYP { get; set; }
        public string CATEGORY { get; set; }
        public int MULTIPLIER { get; set; }
        /// <summary>
        /// EXPIRYDATE is a DateTime, so when unset it reads DateTime.MinValue rather than null.
        /// </summary>
        public DateTime EXPIRYDATE { get; set; }
        public int FOPERIOD { get; set; }
        public string CCASHSEARCHCODE { get; set; }
        public int NBASEUNIT { get; set; }
        public string CUNITOFMEASUREMENT { get; set; }
        public string CUNITOFTRADING { get; set; }
        public int NISSUESIZE { get; set; }
        public string CBONDSCRIP { get; set; }
        /// <summary>
        /// NCOMMODITYT2T, NRSSFEE, NEXCLUDESTT, NAGRICOMMODITY and NOWCOMMODITYGROUP carry an N
        /// prefix but are strings, so they must be parsed before any arithmetic.
        /// </summary>
        public string NCOMMODITYT2T { get; set; }
        public string NRSSFEE { get; set; }
        public string NEXCLUDESTT { get; set; }
        /// <summary>
        /// NTRADEABLELOT is the only long and can hold values beyond int.MaxValue (2,147,483,647).
        /// Copying it into an int needs an explicit cast, which wraps on overflow in an unchecked
        /// context.
        /// </summary>
        public long NTRADEABLELOT { get; set; }
        /// <summary>
        /// The numerator and denominator pairs are doubles defaulting to 0. Dividing by an unset
        /// denominator gives infinity or NaN rather than an exception: 1.0 / 0.0 is positive
        /// infinity, and 0.0 / 0.0 is NaN.
        /// </summary>
        public double NPRICENUMERATOR { get; set; }
        public double NPRICEDENOMINATOR { get; set; }
        public double NGENERALNUMERATOR { get; set; }
        public double NGENERALDENOMINATOR { get; set; }
        public string CBLOOMBERGCODE { get; set; }
        public string CCUSIPCODE { get; set; }
        public string CSEEDOLCODE { get; set; }
        public string CREUTERSCODE { get; set; }
        public string NAGRICOMMODITY { get; set; }
        public string NOWCOMMODITYGROUP { get; set; }
        public string CCOMMODITYGROUP { get; set; }
        public int NPHYSICAL { get; set; }
        public string CEXCHANGETOKEN { get; set; }
        public string CCLEARINGCODE { get; set; }
        public string CBSEFTRADINGCODE { get; set; }
        public int NROWNUMBER { get; set; }
        /// <summary>
        /// lnScripCode uses camel case, unlike the upper-case names around it. Name-based lookups
        /// must match it exactly.
        /// </summary>
        public string lnScripCode { get; set; }
    }
}
