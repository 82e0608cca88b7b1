using System;

namespace Model
{
    /// <summary>DelSebiPayout: the values DAL and BLL set and read on it.</summary>
    public class DelSebiPayout
    {
        public string icexchcode { get; set; }
        public DateTime ictransactiondate { get; set; }
        public DateTime icvoucherdate { get; set; }
        public string icbooktypecode { get; set; }
        public int insettlement { get; set; }
        public string icfirmnumber { get; set; }
    }
}
