using System;

namespace Model
{
    /// <summary>DisplayJvInvoicenumberSC: the values the BLL sets and reads on it.</summary>
    public class DisplayJvInvoicenumberSC
    {
        public string JVNUMBER { get; set; }
        public DateTime JVDATE { get; set; }
        public string JVOOWNCODE { get; set; }
        public string FIBSACCT { get; set; }
        public double NINVOICENO { get; set; }
        public int NINCOMEFLAG { get; set; }
    }
}
