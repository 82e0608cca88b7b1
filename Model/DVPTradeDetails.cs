/*
 * Holds one trade line with a non-nullable DateTime date, string client and scrip identifiers, and
 * double figures.
 */
using System;

namespace Model
{
    /// <summary>DVPTradeDetails: the values the BLL sets and reads on it.</summary>
    public class DVPTradeDetails
    {
        public DateTime DTRANSACTIONDATE { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CSCRIPCODE { get; set; }
        /// <summary>
        /// CBUYSELL is a free string; the class enforces no set of allowed values.
        /// </summary>
        public string CBUYSELL { get; set; }
        public double NQUANTITY { get; set; }
        public double NMARKETRATE { get; set; }
        public double NINSTITUTIONALMARKER { get; set; }
    }
}
