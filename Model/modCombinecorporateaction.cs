/*
 * Describes one corporate action on a scrip as plain auto-properties, with nothing that computes
 * or validates a value.
 */
using System;

namespace Model
{
    public class modCombinecorporateaction
    {
        public string cScripcode { get; set; }
        public string cInternalpurpose { get; set; }
        public DateTime dTransactiondate { get; set; }
        public double nStartratio { get; set; }
        public double nEndratio { get; set; }
        public double nDividend { get; set; }
        /// <summary>
        /// A double rather than a flag, so any numeric value is accepted, while cSuccess records
        /// its outcome separately as text.
        /// </summary>
        public double nProcessed { get; set; }
        public string cSuccess { get; set; }
        public string cNewscripcode { get; set; }
        public string cNewscripname { get; set; }
        public string cNewisincode { get; set; }
    }
}
