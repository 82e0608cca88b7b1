/*
 * Records one file-handling entry as settable properties, with counts held as long and two
 * nullable members, iline and actiondate, that start as null rather than a default value.
 */
using System;

namespace Model
{
    /// <summary>Fileimpexpstat: the values the BLL sets and reads on it.</summary>
    public class Fileimpexpstat
    {
        public DateTime dTransactiondate { get; set; }
        public string cFiletype { get; set; }
        public string cFilename { get; set; }
        public string cExchcode { get; set; }
        public string cBooktype { get; set; }
        public int nSettlement { get; set; }
        public long nTotalrecords { get; set; }
        public long nSuccess { get; set; }
        public long nFailure { get; set; }
        public DateTime dFiledate { get; set; }
        public string cUsername { get; set; }
        public string cmachineip { get; set; }
        public long nLengthoffile { get; set; }
        public string cModulename { get; set; }
        /// <summary>
        /// cexchcode is a separate property from cExchcode because C# names are case-sensitive, so
        /// the two can hold different values.
        /// </summary>
        public string cexchcode { get; set; }
        public string cexchfunc { get; set; }
        public decimal? iline { get; set; }
        public string csonline { get; set; }
        public string cactive { get; set; }
        public string cmessage { get; set; }
        public DateTime? actiondate { get; set; }
    }
}
