using System;

namespace Model
{
    /// <summary>UnPledgeReqDetails: the values the BLL sets and reads on it.</summary>
    public class UnPledgeReqDetails
    {
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public double NQUANTITYUNPLEDGE { get; set; }
        public double NDOCKETNUMBER { get; set; }
        public DateTime DEXECUTIONDATE { get; set; }
        public double NUNPLEDGESERIALNO { get; set; }
    }
}
