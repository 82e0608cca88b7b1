using System;

namespace Model
{
    /// <summary>getBSETransDtls: the values DAL and BLL set and read on it.</summary>
    public class getBSETransDtls
    {
        public string CEXCHANGECODE { get; set; }
        public string NSTARTTRADES { get; set; }
        public string NENDTRADES { get; set; }
        public string NCHARGEINRS { get; set; }
        public string OOWNCODE { get; set; }
        public int NROWNUMBER { get; set; }
    }
}
