/*
 * Holds the dates and options for a margin upload. tdPoadate is a string while the other dates are
 * DateTime, and ageingLimit and grossExposerMultiplier are text that callers must parse.
 */
using System;

namespace Model
{
    public class OdinMarginUpload
    {
        public DateTime transactionDate { get; set; }
        public string tdPoadate { get; set; }
        public DateTime tdSpandate { get; set; }
        public DateTime cashPayinDate { get; set; }
        public DateTime financialDate { get; set; }
        public string toPeriodicity { get; set; }
        public string ageingLimit { get; set; }
        public string grossExposerMultiplier { get; set; }
        public bool isDataShowInGrid { get; set; }
        public int ignoreMaxFlag { get; set; }
    }
}
