/*
 * Carries one holding line with scrip, client, hierarchy, quantity and settlement fields and no
 * logic. Quantities are doubles that default to 0, TRANSFERDATE defaults to DateTime.MinValue and
 * strings default to null.
 */
using System;

namespace Model
{
    public class HoldingStatementSC
    {
        public string BENDPID { get; set; }
        public string BENDPCODE { get; set; }
        public string SCRIPCODE { get; set; }
        public string SCRIPNAME { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CBRANCHCODE { get; set; }
        public DateTime TRANSFERDATE { get; set; }
        /// <summary>
        /// NRECQTY, NGIVQTY, NMATCHQTY and NMISMATCH are independent values. Nothing here derives
        /// one from the others, so a caller that changes one must set the rest itself.
        /// </summary>
        public double NRECQTY { get; set; }
        public double NGIVQTY { get; set; }
        public string CCLIENTID { get; set; }
        public string CCLIENTDPCODE { get; set; }
        public string CNSDLCMBPID { get; set; }
        public double NMATCHQTY { get; set; }
        public double NMISMATCH { get; set; }
        public double NQUANTITY { get; set; }
        public double NTRANSACTIONNO { get; set; }
        public string CFAMILY { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALER { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string ISINCODE { get; set; }
        /// <summary>
        /// OURQUANTITY, BENQUANTITY and ERRORQTY are also stored rather than computed; for example,
        /// setting OURQUANTITY to 100 and BENQUANTITY to 90 leaves ERRORQTY at 0 until it is
        /// assigned.
        /// </summary>
        public double OURQUANTITY { get; set; }
        public double BENQUANTITY { get; set; }
        public double ERRORQTY { get; set; }
        public double nFreequantity { get; set; }
        public double nPledgequantity { get; set; }
        public string cBooktype { get; set; }
        public string cBooktypeCode { get; set; }
        public string cSettlement { get; set; }
        public string CDSLCLIENTID { get; set; }
        /// <summary>
        /// EXCHANGE, BOOKTYPE and SETTLEMENT sit beside ACTUALEXCHANGE, ACTUALBOOKTYPE and
        /// ACTUALSETTLEMENT. Both settlement members are held as long, while cSettlement above is a
        /// string.
        /// </summary>
        public string EXCHANGE { get; set; }
        public string BOOKTYPE { get; set; }
        public long SETTLEMENT { get; set; }
        public string ACTUALEXCHANGE { get; set; }
        public string ACTUALBOOKTYPE { get; set; }
        public long ACTUALSETTLEMENT { get; set; }
        public string CMATCHFLAG { get; set; }
        public string CRECDEPOSITORY { get; set; }
    }
}
