/*
 * Gathers the filter and option values for a client listing: integer switches, string criteria and
 * filters, and one transaction date. None of them is checked or tied to another.
 */
using System;

namespace Model
{
    /// <summary>ModClientlist: the values the BLL sets and reads on it.</summary>
    public class ModClientlist
    {
        public int tnAngleselection { get; set; }
        public string tcOrdercriteria { get; set; }
        public string tcMainstring { get; set; }
        public string tcSubstring { get; set; }
        public string tcFirmFilter { get; set; }
        public int tnEconfirmflag { get; set; }
        public int tnPrintonlybounced { get; set; }
        public int tnPrintonlyFailures { get; set; }
        public string tcClientfilter { get; set; }
        public string tcClientnamefilter { get; set; }
        /// <summary>
        /// Unset, tdTransactiondate reads as DateTime.MinValue rather than null.
        /// </summary>
        public DateTime tdTransactiondate { get; set; }
    }
}
