/*
 * Holds one row with exchange, book type, settlement and scrip, a purchase side and a sales side
 * with client and branch codes, several rates, order and trade identifiers, and running balance
 * and quantity values. Rates and balances are double; order and trade numbers and times are
 * strings.
 */
namespace Model
{
    public class BuyInReversal
    {
        public string CEXCHCODE { get; set; }
        public string CBOOKTYPECODE { get; set; }
        public string CBOOKTYPE { get; set; }
        public int NSETTLEMENT { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CPURCHCLICODE { get; set; }
        public string CBUYCLIENTNAME { get; set; }
        public string CSALESCLICODE { get; set; }
        public string CSALESCLIENTNAME { get; set; }
        /// <summary>
        /// NPURCHPRODCODE is a double while NSALESPRODCODE is an int, so the two product codes
        /// compare across types.
        /// </summary>
        public double NPURCHPRODCODE { get; set; }
        public int NSALESPRODCODE { get; set; }
        public double NAVERAGERATE { get; set; }
        public double NMARKETRATE { get; set; }
        /// <summary>
        /// NAVERAGERATE, NMARKETRATE, NTOPUPMARKETRATE and NFINALMARKETRATE are stored separately;
        /// nothing here derives the final rate from the others.
        /// </summary>
        public double NTOPUPMARKETRATE { get; set; }
        public double NFINALMARKETRATE { get; set; }
        public string CORDERNUMBER { get; set; }
        /// <summary>
        /// Order and trade times are strings, so ordering by time compares text unless parsed
        /// first.
        /// </summary>
        public string CORDERTIME { get; set; }
        public string CTRADENUMBER { get; set; }
        public string CTRADETIME { get; set; }
        /// <summary>
        /// NRUNNINGBALANCE and NBREAKRUNNINGBALANCE are stored values that default to 0 and are not
        /// computed by this class.
        /// </summary>
        public double NRUNNINGBALANCE { get; set; }
        public double NSTKPICKUP { get; set; }
        public double NBREAKRUNNINGBALANCE { get; set; }
        public double NORIGQUANTITY { get; set; }
        public string CSALESBRANCHCODE { get; set; }
        public string CPURCHBRANCHCODE { get; set; }
        public double NQUANTITY { get; set; }
    }
}
