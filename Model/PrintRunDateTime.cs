using System;

namespace Model
{
    /// <summary>Whether reports print the run date and time, and the firm's ignore-decimal setting (Y/N).</summary>
    public class PrintRunDateTime
    {
        public bool ShowRunDate { get; set; }
        public bool ShowRunTime { get; set; }
        public string IgnoreDecimal { get; set; }
    }
}
