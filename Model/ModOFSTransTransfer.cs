/*
 * Holds one client's scrip line with its quantities, grouping codes, a second branch code and a
 * row-state string, all as plain properties. Nothing here relates one quantity to another.
 */
using System;

namespace Model
{
    public class ModOFSTransTransfer
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public DateTime DSAUDADATE { get; set; }
        public DateTime DDTOFTRAN { get; set; }
        public string CEXCHCODE { get; set; }
        public string CGROUPCODE { get; set; }
        public string CDPCODE { get; set; }
        public string CDPID { get; set; }
        /// <summary>
        /// NVALLAN and nClearvallan below are separate ints, as are CEXCHCODE and cClearexchcode.
        /// Setting one of a pair leaves the other unchanged.
        /// </summary>
        public int NVALLAN { get; set; }
        public double NQUANTITY { get; set; }
        public double NMARKET { get; set; }
        public double NNETRATE { get; set; }
        /// <summary>
        /// NACCEPTEDQTY, NRUNQTY and NSUMQTY are stored independently, and nothing here keeps them
        /// consistent with NQUANTITY.
        /// </summary>
        public double NACCEPTEDQTY { get; set; }
        public double NRUNQTY { get; set; }
        public double NSUMQTY { get; set; }
        public string CKEYCLIENTCODE { get; set; }
        public string CFAMILYCODE { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CTERMCODE { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CTrfBRANCHCODE { get; set; }
        public string cClearexchcode { get; set; }
        public string cClearbooktypecode { get; set; }
        public int nClearvallan { get; set; }
        /// <summary>
        /// A plain string with a leading underscore whose values are whatever the caller assigns.
        /// </summary>
        public string _RowState { get; set; }
    }
}
