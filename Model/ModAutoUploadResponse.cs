/*
 * Carries one uploaded trade row with its result: exchange, order and trade identifiers, scrip,
 * client, side, quantity and rates. It also holds a status string, a failure reason string, and
 * ints for the row number and success count.
 */
namespace Model
{
    public class ModAutoUploadResponse
    {
        public double NSTRIKEPRICE { get; set; }
        public string COPTIONTYPE { get; set; }
        /// <summary>
        /// Ints that read 0 when unset; the two are stored independently.
        /// </summary>
        public int SuccessCnt { get; set; }
        public int RowNo { get; set; }
        public string CEXCHANGE { get; set; }
        public string CORDERNUMBER { get; set; }
        public string CORDERTIME { get; set; }
        public string CTRADENUMBER { get; set; }
        public string CTRADETIME { get; set; }
        public string CTERMINAL { get; set; }
        public string CCTCLTERMINALID { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CBUYSELL { get; set; }
        public double NQUANTITY { get; set; }
        public double NMARKETRATE { get; set; }
        public string CTRADESTATUS { get; set; }
        /// <summary>
        /// An int flag that reads 0 when unset.
        /// </summary>
        public int NENABLEEDITING { get; set; }
        public string CSAUDATYPE { get; set; }
        public string COLDCLIENTID { get; set; }
        /// <summary>
        /// NFINALRATE is held apart from NMARKETRATE and is not derived from it here.
        /// </summary>
        public double NFINALRATE { get; set; }
        public double NBROKPERCONTRACT { get; set; }
        public string CCLIENTNAME { get; set; }
        public double nLotquantity { get; set; }
        public string CBRCODE { get; set; }
        public int NPRODUCTCODE { get; set; }
        public int NAOPOFLAG { get; set; }
        public string CTRADINGMEMBERCODE { get; set; }
        /// <summary>
        /// Free text, with no link to CTRADESTATUS.
        /// </summary>
        public string CREASONFORFAILURE { get; set; }
        public string CINTERNALBOOKCODE { get; set; }
    }
}
