using System;

namespace Model
{
    /// <summary>ClientAdhocDtl: the values the BLL sets and reads on it.</summary>
    public class ClientAdhocDtl
    {
        public DateTime DTRANSACTIONDATE { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CBRANCH { get; set; }
        public double NCHARGEAMOUNT { get; set; }
        public double NPISAMOUNT { get; set; }
    }
}
