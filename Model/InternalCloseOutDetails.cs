/*
 * Describes one internal close-out line as auto-properties: exchange and book type, a settlement
 * number, mirrored sales-side and purchase-side client, name and branch fields, the scrip, and a
 * set of rates. Each rate is an independent double, and the class computes none of them from
 * another.
 */
namespace Model
{
    /// <summary>InternalCloseOutDetails: the values the BLL sets and reads on it.</summary>
    public class InternalCloseOutDetails
    {
        public string CEXCHCODE { get; set; }
        public string CBOOKTYPECODE { get; set; }
        public string CBOOKTYPE { get; set; }
        public int NSETTLEMENT { get; set; }
        public string CSALESCLICODE { get; set; }
        public string CSALESCLINAME { get; set; }
        public string CSALESBRCODE { get; set; }
        public string CPURCHCLICODE { get; set; }
        public string CPURCHCLINAME { get; set; }
        public string CPURCHBRCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        /// <summary>
        /// NSTKPICKUP is a double, while the product codes and NSETTLEMENT are int.
        /// </summary>
        public double NSTKPICKUP { get; set; }
        public int NPURCHPRODCODE { get; set; }
        public int NSALESPRODCODE { get; set; }
        public double NAVERAGERATE { get; set; }
        public double NMARKETRATE { get; set; }
        public double NTOPUPMARKETRATE { get; set; }
        public double NFINALMARKETRATE { get; set; }
        public double NSOLDTONETRATE { get; set; }
        public double nHighMarketrate { get; set; }
    }
}
