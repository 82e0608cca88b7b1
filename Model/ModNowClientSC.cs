/*
 * Holds one client row with its grouping codes and a set of whole-number figures as plain
 * properties.
 */
namespace Model
{
    public class ModNowClientSC
    {
        public string CCLIENTCODE { get; set; }
        public int NPRODUCTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CFAMILY { get; set; }
        public string CTERMCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        /// <summary>
        /// These figures are ints, so they hold no fractional part and are limited to the int range
        /// of about plus or minus 2.1 billion, with each unset one reading 0.
        /// </summary>
        public int NNETFIGURE { get; set; }
        public int NOSSALES { get; set; }
        public int NTRADINGNETFIGURE { get; set; }
        public int NFOMARGINNETFIGURE { get; set; }
        public int NCASHMARGINNETFIGURE { get; set; }
        public string CASIANSEGMENTACCOUNT { get; set; }
    }
}
