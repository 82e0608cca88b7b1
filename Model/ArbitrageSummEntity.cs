/*
 * Holds one summary row for a client, optionally by scrip. It carries client hierarchy codes,
 * exchange and operation, current and previous profit and loss, charges, cash and futures-options
 * net positions, and market value totals, as settable properties with no derived members.
 */
namespace Model
{
    public class ArbitrageSummEntity
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CTERMCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CEXCHCODE { get; set; }
        public string COPERATION { get; set; }
        /// <summary>
        /// All amounts are doubles, so totals built by adding them can drift in the last digits;
        /// for example, 0.1 plus 0.2 gives 0.30000000000000004 rather than 0.3.
        /// </summary>
        public double NPREMIUMVALUE { get; set; }
        public double NMARKETVALUE_CUR { get; set; }
        public double NMARKETVALUE_PROLOSS_CUR { get; set; }
        public double NCUR_TOTALPROLOSS { get; set; }
        public double NPREVIOUS_TOTALPROLOSS { get; set; }
        public double NCHARGES_CUR { get; set; }
        public double NCHARGES_PREVIOUS { get; set; }
        public double NTODAYNETPROLOSS { get; set; }
        public double NPREVNETPROLOSS { get; set; }
        /// <summary>
        /// Till-date net profit and loss is stored as given; nothing here keeps it equal to today's
        /// net plus the previous net.
        /// </summary>
        public double NTILLDATENETPROLOSS { get; set; }
        public double NFUTURESMARKETVALUE_CUR { get; set; }
        public double NOPTIONSMARKETVALUE_CUR { get; set; }
        public double NCASHNETQTY { get; set; }
        public double NCASHNETVALUE { get; set; }
        public double NCASHNETAVG { get; set; }
        public double NCASHPROLOSS { get; set; }
        public double NFONETQTY { get; set; }
        public double NFONETVALUE { get; set; }
        public double NFONETAVG { get; set; }
        public double NFOPROLOSS { get; set; }
        public double NFINALNETQTY { get; set; }
        public double NFINALPROLOSS { get; set; }
        public double NOTHERCHARGES { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public double NPURCHNETQTY { get; set; }
        public double NPURCHNETVALUE { get; set; }
        public double NSALESNETQTY { get; set; }
        public double NSALESNETVALUE { get; set; }
        public double NMARKETRATE { get; set; }
        public double NTOTALAMOUNT { get; set; }
    }
}
