using System;

namespace Model
{
    public class B2cDetails
    {
        public double NOTHERCHARGES { get; set; }
        public string NSERVICETAX { get; set; }
        public string CDESC { get; set; }
        public DateTime TRDATE { get; set; }
        public string NAMOUNT { get; set; }
        public string CPLACEOFSUPPLY { get; set; }
        public double NBROKERAGE { get; set; }
        public double NEXCLBROKERAGE { get; set; }
        public double NINCLCGST { get; set; }
        public double NINCLSGST { get; set; }
        public double NINCLIGST { get; set; }
        public double NINCLUGST { get; set; }
        public double NINCLSTAMP { get; set; }
        public double NINCLOTHER { get; set; }
        public double NINCLSTT { get; set; }
        public double NNETBROK { get; set; }
        public double NPROFEE { get; set; }
        public double NSTAXONOTHERS { get; set; }
        public double NGSTAPPLICABLE { get; set; }
        public double NCGSTPERCENT { get; set; }
        public double NSGSTPERCENT { get; set; }
        public double NIGSTPERCENT { get; set; }
        public double NUGSTPERCENT { get; set; }
        public double NCGSTPAYABLE { get; set; }
        public double NSGSTPAYABLE { get; set; }
        public double NIGSTPAYABLE { get; set; }
        public double NUGSTPAYABLE { get; set; }
        public double NCHGCGSTPAYABLE { get; set; }
        public double NCHGSGSTPAYABLE { get; set; }
        public double NCHGIGSTPAYABLE { get; set; }
        public double NCHGUGSTPAYABLE { get; set; }
    }
}
