/*
 * Holds one trade row together with file and FTP connection settings on the same object, with no
 * logic.
 */
namespace Model
{
    /// <summary>TcsTradeTransmit: the values the BLL sets and reads on it.</summary>
    public class TcsTradeTransmit
    {
        public string CEXCHCODE { get; set; }
        public string CORDERNUMBER { get; set; }
        /// <summary>
        /// CORDERTIME and CTRADETIME are strings, so ordering by them follows their text, not a
        /// DateTime comparison.
        /// </summary>
        public string CORDERTIME { get; set; }
        public string CTRADENUMBER { get; set; }
        public string CTRADETIME { get; set; }
        public string CSCRIPCODE { get; set; }
        public double NSTRIKEPRICE { get; set; }
        public string COPTIONTYPE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CTERMINALCODE { get; set; }
        public string CTERMINAL { get; set; }
        public string CCTCLTERMINALID { get; set; }
        public string CBUYSELL { get; set; }
        public double NQUANTITY { get; set; }
        public double NMARKETRATE { get; set; }
        public double NNETRATE { get; set; }
        public string COLDCLIENTID { get; set; }
        public string CTRANSACTIONTYPE { get; set; }
        public string CTRADESTATUS { get; set; }
        public string CREASONFORFAILURE { get; set; }
        /// <summary>
        /// receiptno is an int and reads 0 when not set.
        /// </summary>
        public int receiptno { get; set; }
        public string FilePath { get; set; }
        /// <summary>
        /// The connection fields are all strings, Port included, so Port needs parsing before use
        /// as a number. int.Parse on a null Port throws ArgumentNullException.
        /// </summary>
        public string FtpUrl { get; set; }
        public string Port { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string RootPath { get; set; }
    }
}
