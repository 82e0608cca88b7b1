/*
 * Carries request values for terminal and charge settings as plain string properties, with no
 * logic.
 */
using System;

namespace Model
{
    /// <summary>SqOffEltalioTerminalParam: the values DAL and BLL set and read on it.</summary>
    public class SqOffEltalioTerminalParam
    {
        public string icfirmnumber { get; set; }
        public string icexchange { get; set; }
        public string icterminalid { get; set; }
        public string icNewTerminalid { get; set; }
        public string icuact { get; set; }
        public string CINTERNALBOOKTYPECODE { get; set; }
        /// <summary>
        /// NPERCENTAGE, NFROMTURNOVER and NTOTURNOVER are strings here but double in
        /// SqOffEltalioTerminalSC. Moving a value between the two needs a parse or a format, and a
        /// parse of empty or non-numeric text fails.
        /// </summary>
        public string NPERCENTAGE { get; set; }
        public string CCHARGECODE { get; set; }
        public string CBANKACCOUNTNUMBER { get; set; }
        public string CREFERENCE { get; set; }
        public string CNARRATION { get; set; }
        public string CBANKCODE { get; set; }
        public string CGROUPCODE { get; set; }
        public string NFROMTURNOVER { get; set; }
        public string NTOTURNOVER { get; set; }
    }
}
