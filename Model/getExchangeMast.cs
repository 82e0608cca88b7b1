/*
 * Auto-property holder for one row, with no behaviour of its own.
 */
using System;

namespace Model
{
    /// <summary>getExchangeMast: the values DAL and BLL set and read on it.</summary>
    public class getExchangeMast
    {
        public string CODE { get; set; }
        public string EXCHANGE { get; set; }
        public string OPERATION { get; set; }
        public string CODETYPE { get; set; }
        public string WAPOPERATION { get; set; }
        public string CSEGMENTPERMITTED { get; set; }
        /// <summary>
        /// icuact and iCCMCCCODE keep their lower-case start. C# is case-sensitive, so every
        /// reference must match that casing exactly.
        /// </summary>
        public string icuact { get; set; }
        /// <summary>
        /// The four N-prefixed numeric members are doubles. They start at 0, and when used as keys
        /// they compare by floating-point value.
        /// </summary>
        public double NPREFERENCE { get; set; }
        public double NMARGINPREFERENCE { get; set; }
        public double NFTEXCHANGECODE { get; set; }
        public double NFTAPIEXCHANGECODE { get; set; }
        public string iCCMCCCODE { get; set; }
        public string cmembershipcode { get; set; }
        public string cfuturesclearingcode { get; set; }
        public int NROWNUMBER { get; set; }
    }
}
