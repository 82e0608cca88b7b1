/*
 * Holds five string codes and six doubles with no logic. NMARKETVALUE and NFACTORVALUE are stored
 * rather than computed from QUANTITY, NMARKETRATE or NVALFACTOR, so they hold only what was
 * assigned.
 */
namespace Model
{
    public class beneficiaryholdingSC
    {
        public string CLIENTOCODE { get; set; }
        public string DPCODE { get; set; }
        public string DPID { get; set; }
        public string COMPCODE { get; set; }
        public string SCRIPNAME { get; set; }
        public double QUANTITY { get; set; }
        public double NMARKETRATE { get; set; }
        public double NMARKETVALUE { get; set; }
        public double NVALFACTOR { get; set; }
        public double NFACTORVALUE { get; set; }
        public double NSTOCKPICKUP { get; set; }
    }
}
