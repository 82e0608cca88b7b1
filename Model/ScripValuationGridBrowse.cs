/*
 * Exposes the same valuation members as ScripValuationGrid but names the client members
 * CCLIENTCODE and CCLIENTNAME, and it has no ChangedStatus, NDELRECORD or rowhandle. It has no
 * logic, and DVALIDITYDATE defaults to DateTime.MinValue.
 */
using System;
namespace Model
{
    /// <summary>ScripValuationGridBrowse: the values the BLL sets and reads on it.</summary>
    public class ScripValuationGridBrowse
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CNBFCELIGIBLE { get; set; }
        public double NHAIRCUT { get; set; }
        public double NMAXPOSITIONLIMIT { get; set; }
        public DateTime DVALIDITYDATE { get; set; }
        public double NDPNORMALHAIRCUT { get; set; }
        public double NDPSHORTHAIRCUT { get; set; }
    }
}
