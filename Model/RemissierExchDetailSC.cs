/*
 * Holds one record of string-typed business flags, exchange and segment codes, and numeric
 * contract values as a plain mutable object with no logic, validation or derived members.
 */
using System;

namespace Model
{
    /// <summary>RemissierExchDetailSC: the values DAL and BLL set and read on it.</summary>
    public class RemissierExchDetailSC
    {
        public string Ccashsegmentbusiness { get; set; }
        public string Futuresbusiness { get; set; }
        public string Optionbusiness { get; set; }
        public string csdoNiftybaseorfloor { get; set; }
        public string csdoBankbaseorfloor { get; set; }
        public string csdoStockBaseorfloor { get; set; }
        public string Exchcode { get; set; }
        public int Id { get; set; }
        public string Activeflag { get; set; }
        public string Segment { get; set; }
        public string Symbol { get; set; }
        public string ExchContractNo { get; set; }
        public DateTime ContractDate { get; set; }
        /// <summary>
        /// Qty, AvgPrice and the two brokerage values are decimal, so sums of them keep base-10
        /// digits exactly; nothing here relates them to one another, and an unset ContractDate
        /// reads as DateTime.MinValue.
        /// </summary>
        public decimal Qty { get; set; }
        public decimal AvgPrice { get; set; }
        public decimal Brokerage1 { get; set; }
        public decimal Brokerage2 { get; set; }
    }
}
