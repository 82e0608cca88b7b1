/*
 * Holds one row of per-client figures. The C-prefixed members are strings and every N-prefixed
 * member is a double. None is computed from another, so NNETBILL, NRUNNETBILL and NSUMNETBILL, for
 * example, hold whatever was assigned and are not kept consistent here.
 */
namespace Model
{
    public class UpStreamDownStreamSC
    {
        public string CCLIENTCODE { get; set; }
        public string CCMCCCODE { get; set; }
        /// <summary>
        /// If a double such as NMTFFLAG is set from an integer it is exact, so comparing it with 1
        /// or 0 is reliable; values produced by division may not be.
        /// </summary>
        public double NMTFFLAG { get; set; }
        public double NLEDBALANCE { get; set; }
        public double NGROSSBILL { get; set; }
        public double NNETBILL { get; set; }
        public double NRUNNETBILL { get; set; }
        public double NSUMNETBILL { get; set; }
        public double NNETLEDGER { get; set; }
        public double NSTAMPAMOUNT { get; set; }
        public double NSTTAMOUNT { get; set; }
        public double NBROKERAGE { get; set; }
        public double NGSTAMOUNT { get; set; }
        public double NTURNOVERCHG { get; set; }
        public double NOTHERCHG { get; set; }
        public double NSTTSTAMP { get; set; }
        public double NNONSTTSTAMP { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CTERMCODE { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CSUBCODE { get; set; }
        public string CDEALERCODE { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        /// <summary>
        /// NMTFPROP and NNONMTFPROP are separate doubles, and nothing here requires them to add up
        /// to any particular total.
        /// </summary>
        public double NMTFPROP { get; set; }
        public double NNONMTFPROP { get; set; }
        public double NCLIENTDOWN { get; set; }
        public double NPRVALLOCATION { get; set; }
    }
}
