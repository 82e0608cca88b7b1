/*
 * Holds one client-scrip position row. It carries hierarchy codes, scrip and exchange, book type,
 * and purchase, sales and net quantities and values. It also has the market rate, segment and
 * category, final balance, and the client's exposure, turnover and combined limits.
 */
namespace Model
{
    public class BTSTDetailsSC
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CTERMCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CSUBCODE { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CEXCHCODE { get; set; }
        public string CBOOKTYPE { get; set; }
        public string CBOOKTYPECODE { get; set; }
        public int NVALLAN { get; set; }
        /// <summary>
        /// The transaction date is text, so ordering by it compares characters.
        /// </summary>
        public string DDTOFTRAN { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CSCRIPDOWNLOADCODE { get; set; }
        public string COPERATION { get; set; }
        /// <summary>
        /// Quantities, values and the market rate are ints, so they hold only whole numbers up to
        /// 2,147,483,647, and a fractional amount must be rounded before assignment. The balance
        /// and limits below are doubles.
        /// </summary>
        public int NPURCHQTY { get; set; }
        public int NPURCHVALUE { get; set; }
        public int NSALESQTY { get; set; }
        public int NSALESVALUE { get; set; }
        public int NNETQTY { get; set; }
        public int NNETVALUE { get; set; }
        public int NMARKETRATE { get; set; }
        public string CSEGMENT { get; set; }
        public string CCATEGORY { get; set; }
        public double NFINALBALANCE { get; set; }
        public double NFORTHDRCR { get; set; }
        public string cAlllevelcategory { get; set; }
        public string cUserlevelcategory { get; set; }
        public double nExposurelimit { get; set; }
        public double nTurnoverlimit { get; set; }
        public double nGrossexposurederlimit { get; set; }
        public double nCombinedlimit { get; set; }
    }
}
