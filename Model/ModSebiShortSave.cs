/*
 * Holds one client scrip row with net quantity and value, a running value and square-off amounts,
 * identified by a long GRECORDID. The type carries no summary and no logic.
 */
namespace Model
{
    public class ModSebiShortSave
    {
        public long GRECORDID { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CTERMCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public double NNETQTY { get; set; }
        public double NNETVALUE { get; set; }
        public double NRUNVALUE { get; set; }
        public double NSQOFFVALUE { get; set; }
        /// <summary>
        /// SQOFFQTY lacks the N prefix the other numeric members use, yet it is a double like them.
        /// </summary>
        public double SQOFFQTY { get; set; }
    }
}
