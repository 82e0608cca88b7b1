using System;

namespace Model
{
    /// <summary>DelDemaEntyExParm: the values DAL and BLL set and read on it.</summary>
    public struct DelDemaEntyExParm
    {
        public string icfirmnumber { get; set; }
        public string icexchcode { get; set; }
        public string icbooktype { get; set; }
        public string icbooktypecode { get; set; }
        public int insettlement { get; set; }
        public string idstartdate { get; set; }
        public string idenddate { get; set; }
        public string ictransactiontype { get; set; }
    }
}
