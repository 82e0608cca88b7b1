using System;

namespace Model
{
    /// <summary>modOpeningStockparam: the values DAL and BLL set and read on it.</summary>
    public class modOpeningStockparam
    {
        public string filename { get; set; }
        public string ClientCode { get; set; }
        public string BranchCode { get; set; }
        public string StockCtgry { get; set; }
        public string tcOptionname { get; set; }
        public string OptionClicked { get; set; }
    }
}
