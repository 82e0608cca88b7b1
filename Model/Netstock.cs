/*
 * Holds stock figures in two styles: lower-case decimal fields and upper-case double fields, with
 * no conversion or link between them. netbought, netsold and totalrate are stored as given rather
 * than computed, and NNETSTOCKS is likewise not derived from NSECBEFORE or NSTOCKPAYIN. clientcode
 * and CCLIENTCODE are separate properties that can hold different values.
 */
namespace Model
{
    public class Netstock
    {
        public string clientcode { get; set; }
        public string scriptname { get; set; }
        public string tradecode { get; set; }
        public decimal totqty { get; set; }
        public decimal rate { get; set; }
        public decimal brokerage { get; set; }
        public decimal stax { get; set; }
        public decimal otherleviesflatamount { get; set; }
        public decimal netbought { get; set; }
        public decimal netsold { get; set; }
        public decimal activetrade { get; set; }
        public decimal totalrate { get; set; }
        public int rawklength { get; set; }
        public int sno { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public double NSECURITYVALUE { get; set; }
        public double NSECBEFORE { get; set; }
        public double NSTOCKPAYIN { get; set; }
        public double NNETSTOCKS { get; set; }
        public double NMARKETRATE { get; set; }
    }
}
