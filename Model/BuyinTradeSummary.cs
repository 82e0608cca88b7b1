/*
 * Carries one row of figures as public auto-properties: codes and names as text, the settlement
 * and two short counts as int, and three allocation figures as double.
 */
namespace Model
{
    public class BuyinTradeSummary
    {
        public string CEXCHCODE { get; set; }
        public string CBOOKTYPECODE { get; set; }
        public string CBOOKTYPE { get; set; }
        public int NSETTLEMENT { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CFAMILY { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CTERMINALCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        /// <summary>
        /// NINTBUYSHORT and NINTSELLSHORT are int while the figures beside them are double, so
        /// combining them promotes the int to double; an unset count reads 0.
        /// </summary>
        public int NINTBUYSHORT { get; set; }
        public double NBUYALLOC { get; set; }
        public int NINTSELLSHORT { get; set; }
        public double NSELLALLOC { get; set; }
        public double NTOALCQTY { get; set; }
    }
}
