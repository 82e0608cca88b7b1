/*
 * Holds one analyst call on a scrip: analyst and scrip codes and names, call type, side, stop
 * loss, target price and a time window.
 */
using System;

namespace Model
{
    public class getScripAnalystMaster
    {
        public string CANALYSTCODE { get; set; }
        public string CANALYSTNAME { get; set; }
        /// <summary>
        /// ANALYSTCODE and ANALYSTNAME sit beside CANALYSTCODE and CANALYSTNAME, with no link
        /// between the two pairs.
        /// </summary>
        public string ANALYSTCODE { get; set; }
        public string ANALYSTNAME { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CCALLTYPE { get; set; }
        public string CBUYSELL { get; set; }
        public double NSTOPLOSS { get; set; }
        public double NTARGETPRICE { get; set; }
        public DateTime DSTARTTIME { get; set; }
        public DateTime DENDTTIME { get; set; }
        public int NROWNUMBER { get; set; }
    }
}
