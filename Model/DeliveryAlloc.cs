/*
 * Holds one delivery allocation row, keyed by exchange, book type and settlement. It carries
 * client depository identifiers and scrip identifiers in several exchange forms.
 */
namespace Model
{
    public class DeliveryAlloc
    {
        public string CEXCHCODE { get; set; }
        public string CEXCHOPERATION { get; set; }
        public string CDOWNCODE { get; set; }
        public string CBOOKTYPECODE { get; set; }
        public string CBOOKTYPE { get; set; }
        /// <summary>
        /// NSETTLEMENT is an int and reads 0 when unset.
        /// </summary>
        public int NSETTLEMENT { get; set; }
        public string CMEMBERSHIPCODE { get; set; }
        public string CCLIENTDPCODE { get; set; }
        public string CCLIENTDPID { get; set; }
        public string CGIVDEPOSITORY { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CISINCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CBSECODE { get; set; }
        public string CNSESYMBOL { get; set; }
        public string CNSESERIES { get; set; }
        /// <summary>
        /// NTOTALRECORD, NTOTALQTY and NQUANTITY are independent doubles; NTOTALQTY is not summed
        /// from NQUANTITY here.
        /// </summary>
        public double NTOTALRECORD { get; set; }
        public double NTOTALQTY { get; set; }
        public double NQUANTITY { get; set; }
        public string CDEPOSITORYFLAG { get; set; }
    }
}
