/*
 * Holds one stock-pickup setting row with an attached file. CFILENAME carries the file name and
 * fileInByte the raw bytes, which stay null until assigned.
 */
namespace Model
{
    public class StockPickup
    {
        public string CBENDPCODE { get; set; }
        public string CBENDPID { get; set; }
        public string CDESCRIPTION { get; set; }
        public string CFILENAME { get; set; }
        public string CSEGMENT { get; set; }
        public double LMARGINACCOUNT { get; set; }
        public double NNBFCAPPROVEDSCRIPS { get; set; }
        public double NPRODUCTCODE { get; set; }
        public byte[] fileInByte { get; set; }
    }
}
