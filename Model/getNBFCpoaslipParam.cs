/*
 * Carries slip book parameters keyed by client, depository, firm number and financial year, with
 * book number, cheque range, entries and page counts as long.
 */
using System;

namespace Model
{
    /// <summary>getNBFCpoaslipParam: the values DAL and BLL set and read on it.</summary>
    public class getNBFCpoaslipParam
    {
        public string icclientcode { get; set; }
        public string icdepository { get; set; }
        public string icfirmnumber { get; set; }
        public string infinancialyear { get; set; }
        public long inbooknumber { get; set; }
        public long instartchqnumber { get; set; }
        public long inendchqnumber { get; set; }
        public long inentriesallowed { get; set; }
        public long intotalpages { get; set; }
        /// <summary>
        /// icuact is a free string; the type does not restrict it to any set of values.
        /// </summary>
        public string icuact { get; set; }
    }
}
