/*
 * Holds terminal, exchange and date fields with brokerage and turnover pairs for several segments,
 * plus gross, sub and net figures and order and trade counts.
 */
using System;

namespace Model
{
    public class SCCTCLTerminalBrok
    {
        public string CCTCLTERMINALID { get; set; }
        public string CEXCHCODE { get; set; }
        public DateTime DTRANSACTIONDATE { get; set; }
        public double NNORMALBROK { get; set; }
        public double NDELIVERYBROK { get; set; }
        public double NNORMALTURNOVER { get; set; }
        public double NDELIVERYTURNOVER { get; set; }
        public double NFUTBROK { get; set; }
        public double NFUTTURNOVER { get; set; }
        public double NOPTBROK { get; set; }
        public double NOPTTURNOVER { get; set; }
        public double NCURRFUTBROK { get; set; }
        public double NCURRFUTTURNOVER { get; set; }
        public double NCURROPTBROK { get; set; }
        public double NCURROPTTURNOVER { get; set; }
        /// <summary>
        /// NGROSSBROK, NGROSSTURNOVER and NNETBROKERAGE are stored values; nothing here sums the
        /// per-segment figures into them, so they must be set alongside the parts.
        /// </summary>
        public double NGROSSBROK { get; set; }
        public double NGROSSTURNOVER { get; set; }
        public double NSUBBROKERAGE { get; set; }
        public double NNETBROKERAGE { get; set; }
        public string CONLINETRADES { get; set; }
        /// <summary>
        /// NORDERCOUNT and NTRADECOUNT are doubles rather than integer types, while CONLINETRADES
        /// is a string.
        /// </summary>
        public double NORDERCOUNT { get; set; }
        public double NTRADECOUNT { get; set; }
    }
}
