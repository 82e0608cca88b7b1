/*
 * Gathers many groups of members on one class: referral fields, request and quantity fields,
 * turnover and ranking figures, and trade-line fields. Nothing marks which members belong together
 * or which were set. An unset number reads 0 and an unset date reads DateTime.MinValue, so these
 * cannot be told from stored values without outside knowledge.
 */
using System;

namespace Model
{
    /// <summary>physicalflag: the values the BLL sets and reads on it.</summary>
    public class physicalflag
    {
        public string cReferredbyclientcode { get; set; }
        public string cReferredbyclientname { get; set; }
        public string cNewclientMobile { get; set; }
        public string cNewClientcode { get; set; }
        public string cNewClientname { get; set; }
        public DateTime dNewAccountopeningdate { get; set; }
        public string cChooseyourrewards { get; set; }
        public string cInternalcode { get; set; }
        public string cScripcode { get; set; }
        public string cScripname { get; set; }
        public string cSymbol { get; set; }
        public string CPHYSICAL { get; set; }
        public int MULTIPLIER { get; set; }
        public string cStatus { get; set; }
        /// <summary>
        /// Two date forms coexist here: dexpirydate is a DateTime while CEXPDATE further down is a
        /// string, and the class neither compares nor converts them.
        /// </summary>
        public DateTime dexpirydate { get; set; }
        public long NBATCHNUMBER { get; set; }
        public DateTime DREQUESTDATE { get; set; }
        public string CPRFNUMBER { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CSEGMENTTYPE { get; set; }
        public string CPLEDGORDPID { get; set; }
        public string CPLEDGORDPCODE { get; set; }
        public string CISINCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        /// <summary>
        /// Quantities are doubles while the instruction and transaction numbers just below are
        /// long, so quantities can hold fractions and those longs cannot.
        /// </summary>
        public double NREQUESTEDQTY { get; set; }
        public double NACCEPTEDQTY { get; set; }
        public long NINSTRUCTIONNO { get; set; }
        public long NMAINDPTRANSACTIONNO { get; set; }
        public string CEXPORTEDUSERNAME { get; set; }
        public DateTime DEXPORTEDDATE { get; set; }
        public double nReturnedqty { get; set; }
        public string CDEALERCODE { get; set; }
        public string CDEALERNAME { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CBRANCHNAME { get; set; }
        public string CREGIONCODE { get; set; }
        public string CREGIONNAME { get; set; }
        public double NTURNOVER { get; set; }
        public double NBROKERAGE { get; set; }
        public double NGROSSPURCH { get; set; }
        public double NGROSSSALES { get; set; }
        /// <summary>
        /// Rank and count members are int and read 0 when unset, so an unset rank looks the same as
        /// a stored 0.
        /// </summary>
        public int NRANKBROK { get; set; }
        public int NRANKTURN { get; set; }
        public int NTRADES { get; set; }
        public int NUCC { get; set; }
        public double NTOTALREGIBROK { get; set; }
        public double NAVGBROK { get; set; }
        public int NRANKREGIONKBROK { get; set; }
        public int NRANKREGIONTURN { get; set; }
        public double NAVGBROKNATIONAL { get; set; }
        /// <summary>
        /// Unlike the other rank members, which are int, this one is a double.
        /// </summary>
        public double NNATIONALTRANK { get; set; }
        public DateTime DTOFTRAN { get; set; }
        public string OOWNCODE { get; set; }
        public string FIBSACCT { get; set; }
        public double BRKAMT { get; set; }
        public string myname { get; set; }
        public double TAXAMTSGN { get; set; }
        public string SYMBOL { get; set; }
        /// <summary>
        /// STRIKEPRICE and CEXPDATE are text, so ordering or comparing them follows string rules;
        /// for example "9" sorts after "10".
        /// </summary>
        public string STRIKEPRICE { get; set; }
        public string CEXPDATE { get; set; }
        public string COPT { get; set; }
        public string OP_TYPE { get; set; }
        public string CORDERNUMBER { get; set; }
        public string CORDERTIME { get; set; }
        public string CTRADENUMBER { get; set; }
        public string CTRADETIME { get; set; }
        /// <summary>
        /// These trade figures are all doubles; the class stores each one and never computes one
        /// from another.
        /// </summary>
        public double NQTY { get; set; }
        public double NQTY1 { get; set; }
        public double MKTRATE { get; set; }
        public double MTKRATE1 { get; set; }
        public double NETRATE { get; set; }
        public double NETVAL { get; set; }
        public double MTKVALUE { get; set; }
        public double BROKERAGE { get; set; }
        public double NCGSTTAX { get; set; }
        public double STT { get; set; }
        public string Ccode { get; set; }
        public string Filename { get; set; }
        public string cppflag { get; set; }
        public string ctcode { get; set; }
        /// <summary>
        /// An int that reads 0 when unset.
        /// </summary>
        public int alotdttoincur { get; set; }
    }
}
