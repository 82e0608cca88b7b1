/*
 * Holds one exported position row: error text and code, exchange, remarks, client and dealer
 * codes, contract fields, and buy and sell quantities and values.
 */
namespace Model
{
    public class ModFTPositionExport
    {
        public string ERROR { get; set; }
        public string EXCHANGE { get; set; }
        public string CREMARKS { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CCLINAME { get; set; }
        public string CDEALERCODE { get; set; }
        public string CEXPIRYDATE { get; set; }
        public string COPTIONTYPE { get; set; }
        public string CSYMBOL { get; set; }
        public string CTERMCODE { get; set; }
        /// <summary>
        /// NBUYQTY and NSELLQTY are ints capped at 2,147,483,647. They are kept apart from
        /// NBUYVALUE and NSELLVALUE, and no average price is derived from them.
        /// </summary>
        public int NBUYQTY { get; set; }
        public double NBUYVALUE { get; set; }
        public double NERRORCODE { get; set; }
        public int NSELLQTY { get; set; }
        public double NSELLVALUE { get; set; }
        public double NSTRIKEPRICE { get; set; }
    }
}
