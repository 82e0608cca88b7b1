using System;

namespace Model
{
    public class getContractClientMaster
    {
        public string EXCHCODE { get; set; }
        public string BOOKTYPE { get; set; }
        public DateTime TRDATE { get; set; }
        public string Settlement { get; set; }
    }
}
