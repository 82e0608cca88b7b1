/*
 * Holds one client's buy and sell quantities in a scrip, with the day's buy and sell values,
 * profit or loss, and hierarchy codes. Quantities are ints and values are doubles, and none of
 * them are computed here.
 */
namespace Model
{
    public class BTSTInfoSC
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CFAMILYCODE { get; set; }
        public string CSUBCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CTERMINALCODE { get; set; }
        public int NBUYQTY { get; set; }
        public int NSELLQTY { get; set; }
        public double NTDAYVALUE { get; set; }
        public double NTDAYSELLVALUE { get; set; }
        public double NPROFITLOSS { get; set; }
    }
}
