/*
 * Holds exchange, terminal and client codes with names and descriptions as strings. ProductCode,
 * NROWNUMBER and nIgnoreCompletely are ints.
 */
using System;

namespace Model
{
    /// <summary>GetEltalioTerminalMaster: the values DAL and BLL set and read on it.</summary>
    public class GetEltalioTerminalMaster
    {
        public string Exchange { get; set; }
        public string Terminal { get; set; }
        public string ClientStartCode { get; set; }
        public string ReplaceCode { get; set; }
        /// <summary>
        /// ProductCode is an int while ProductDescription is its text companion. Both are set
        /// separately.
        /// </summary>
        public int ProductCode { get; set; }
        public string ELTALIOTerminalID { get; set; }
        public string ClientName { get; set; }
        public string ProductDescription { get; set; }
        public string CDealercode { get; set; }
        public string cCustodian { get; set; }
        public int NROWNUMBER { get; set; }
        /// <summary>
        /// nIgnoreCompletely is an int, not a bool, so any nonzero value is possible, and it reads
        /// 0 until set.
        /// </summary>
        public int nIgnoreCompletely { get; set; }
    }
}
