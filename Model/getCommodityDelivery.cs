/*
 * Holds one row as settable properties with no behaviour: NPURQTY and NSALQTY are ints while the
 * other numeric members are doubles, and the total members are stored values that nothing here
 * computes from the others.
 */
using System;

namespace Model
{
    public class getCommodityDelivery
    {
        public string CEXCHCODE { get; set; }
        /// <summary>
        /// Non-nullable, so an unset instance holds DateTime.MinValue.
        /// </summary>
        public DateTime DTRANSACTIONDATE { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public int NPURQTY { get; set; }
        public double NPURDEL { get; set; }
        public int NSALQTY { get; set; }
        public double NSALDEL { get; set; }
        public double NCLIPURTOTAL { get; set; }
        public double NCLISALTOTAL { get; set; }
        public double NSCRIPPURTOTAL { get; set; }
        public double NSCRIPSALTOTAL { get; set; }
        public double NCLISCRIPPURTOTAL { get; set; }
        public double NCLISCRIPSALTOTAL { get; set; }
    }
}
