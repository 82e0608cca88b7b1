/*
 * Carries row values as settable properties with no logic of their own.
 */
using System;
namespace Model
{
    /// <summary>ScripValuationGrid: the values the BLL sets and reads on it.</summary>
    public class ScripValuationGrid
    {
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CNBFCELIGIBLE { get; set; }
        public double NHAIRCUT { get; set; }
        public double NMAXPOSITIONLIMIT { get; set; }
        public DateTime DVALIDITYDATE { get; set; }
        public double NDPNORMALHAIRCUT { get; set; }
        public double NDPSHORTHAIRCUT { get; set; }
        public string cClientcode { get; set; }
        public string cClientName { get; set; }
        /// <summary>
        /// ChangedStatus defaults to false, and NDELRECORD and rowhandle default to 0. Nothing in
        /// this class updates them, so callers must set each one explicitly.
        /// </summary>
        public bool ChangedStatus { get; set; }
        public int NDELRECORD { get; set; }
        public int rowhandle { get; set; }
    }
}
