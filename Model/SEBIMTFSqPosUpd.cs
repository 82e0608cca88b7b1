/*
 * Carries a flat set of public auto-properties with no behaviour, and outside code sets and reads
 * every value. Strings start as null, numbers as 0 and DTOFTRAN as DateTime.MinValue.
 */
using System;

namespace Model
{
    public class SEBIMTFSqPosUpd
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public double NQUANTITY { get; set; }
        public string CEXCHCODE { get; set; }
        public double NMARKET { get; set; }
        public double FINAL_RAT1 { get; set; }
        public double NTRANSACTION { get; set; }
        /// <summary>
        /// This type names it NSUBTRANS where SEBIMTFSqPosSplit uses NSUBTRANSACTION, so copying
        /// between the two types needs explicit mapping.
        /// </summary>
        public double NSUBTRANS { get; set; }
        public double NVALLAN { get; set; }
        public string CBOOKTYPECODE { get; set; }
        public string CBOOKTYPE { get; set; }
        public string STERMINAL { get; set; }
        public string CPARENTBROKER { get; set; }
        public string CBRANCHCODE { get; set; }
        public double NBROKPERCONTRACT { get; set; }
        public string CCLEAREXCHCODE { get; set; }
        public string CCLEARBOOKTYPECODE { get; set; }
        /// <summary>
        /// This is a double here, while the NCLEARVALLAN of the same name in SEBIMTFSqPosSplit is
        /// an int.
        /// </summary>
        public double NCLEARVALLAN { get; set; }
        public DateTime DTOFTRAN { get; set; }
        public double NINSTMARK { get; set; }
        public double NTOTQUANTITY { get; set; }
        public double NRUNQUANTITY { get; set; }
        public double NNETQUANTITY { get; set; }
        public double NFIRNETQUANTITY { get; set; }
        public double NSECNETQUANTITY { get; set; }
        public double NFIRSQQTY { get; set; }
        public double NSECSQQTY { get; set; }
    }
}
