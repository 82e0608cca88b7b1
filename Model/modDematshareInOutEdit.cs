using System;

namespace Model
{
    /// <summary>modDematshareInOutEdit: the values DAL and BLL set and read on it.</summary>
    public class modDematshareInOutEdit
    {
        public string TransDate { get; set; }
        public string tcClientfilter { get; set; }
        public string tcScripfilter { get; set; }
        public string tcDematsettlementfilter { get; set; }
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public string tcMethod { get; set; }
        public string tcDepository { get; set; }
        public string Qty { get; set; }
    }
}
