using System;

namespace Model
{
    /// <summary>InsertStockTransferparam: the values DAL and BLL set and read on it.</summary>
    public class InsertStockTransferparam
    {
        public string ExchCode { get; set; }
        public string TransDate { get; set; }
        public getSettlementMaster SelectedBseEXchItem { get; set; }
        public string Qty { get; set; }
    }
}
