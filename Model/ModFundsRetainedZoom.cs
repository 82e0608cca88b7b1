/*
 * Holds one client and scrip row of retained-funds detail. It carries branchname, gstinnumber,
 * remarks and a document date, then the client's hierarchy codes, scrip identity, and quantity and
 * collateral figures in approved, unapproved, repledge and TM-suffixed variants.
 */
namespace Model
{
    public class ModFundsRetainedZoom
    {
        public string branchname { get; set; }
        public string gstinnumber { get; set; }
        public string Remarks { get; set; }
        /// <summary>
        /// DocDate is a string, so the date text is kept as given with no parsing.
        /// </summary>
        public string DocDate { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CFAMILYCODE { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CTERMCODE { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CSCRIPCODE { get; set; }
        public string SCRIPNAME { get; set; }
        public double NMARKETRATE { get; set; }
        public double NVALFACTOR { get; set; }
        public double NCASHAPPROVEDSCRIP { get; set; }
        public double NAPPROVED { get; set; }
        /// <summary>
        /// No figure is derived from another; for instance, NTOTALQTY is not summed from any fields
        /// here, and NREPLEDGETOTALQTY is set separately.
        /// </summary>
        public double NTOTALQTY { get; set; }
        public double NSTOCKCOLL { get; set; }
        public double NAPRSTOCKCASHCOLL { get; set; }
        public double NAPRSTOCKNONCASHCOLL { get; set; }
        public double NUNAPRSTOCKCOLL { get; set; }
        public double NREPLEDGETOTALQTY { get; set; }
        public double NREPLEDGESTOCKCOLL { get; set; }
        public double NREPLEDGEAPRSTOCKCASHCOLL { get; set; }
        public double NREPLEDGEAPRSTOCKNONCASHCOLL { get; set; }
        public double NREPLEDGEUNAPRSTOCKCOLL { get; set; }
        public double NAPRSTOCKCASHCOLLTM { get; set; }
        public double NAPRSTOCKNONCASHCOLLTM { get; set; }
        public double NUNAPRSTOCKCOLLTM { get; set; }
    }
}
