using System;

namespace Model
{
    /// <summary>PledgeDetails: the values the BLL sets and reads on it.</summary>
    public class PledgeDetails
    {
        public string CDPCODE { get; set; }
        public string CDPID { get; set; }
        public string CPLEDGEENAME { get; set; }
        public int NEXCHANGEMARGIN { get; set; }
    }
}
