/*
 * Holds four numbered groups, suffixed 11 to 14, each with a subrok code and name, jobbing,
 * delivery, futures and option rates, and their types. These are followed by base-or-floor values,
 * a validity date, notes, four cvolbrok values and contract fields. The class has no logic, and
 * nothing here keeps the groups consistent with one another.
 */
using System;

namespace Model
{
    /// <summary>RemissierDetail1SC: the values DAL and BLL set and read on it.</summary>
    public class RemissierDetail1SC
    {
        /// <summary>
        /// Group 11 names its option type Optiontype11 while groups 12 to 14 use Opttype, so
        /// bindings must use these exact names.
        /// </summary>
        public string Csubrok11 { get; set; }
        public string Csubrokname11 { get; set; }
        /// <summary>
        /// Each rate is a double with its type as a string beside it. When unset, a rate reads 0
        /// and its type reads null.
        /// </summary>
        public double Jobbingrate11 { get; set; }
        public string Jobbingtype11 { get; set; }
        public double Deliveryrate11 { get; set; }
        public string Deltype11 { get; set; }
        public double Futuresrate11 { get; set; }
        public string Futtype11 { get; set; }
        public double Optionrate11 { get; set; }
        public string Optiontype11 { get; set; }
        public string Csubrok12 { get; set; }
        public string Csubrokname12 { get; set; }
        public double Jobbingrate12 { get; set; }
        public string Jobbingtype12 { get; set; }
        public double Deliveryrate12 { get; set; }
        public string Deltype12 { get; set; }
        public double Futuresrate12 { get; set; }
        public string Futtype12 { get; set; }
        public double Optionrate12 { get; set; }
        public string Opttype12 { get; set; }
        /// <summary>
        /// Groups 13 and 14 name their code Subrok13 and Subrok14, without the leading C used in
        /// groups 11 and 12.
        /// </summary>
        public string Subrok13 { get; set; }
        public string Csubrokname13 { get; set; }
        public double Jobbingrate13 { get; set; }
        public string Jobbingtype13 { get; set; }
        public double Deliveryrate13 { get; set; }
        public string Deltype13 { get; set; }
        public double Futuresrate13 { get; set; }
        public string Futtype13 { get; set; }
        public double Optionrate13 { get; set; }
        public string Opttype13 { get; set; }
        public string Subrok14 { get; set; }
        public string Csubrokname14 { get; set; }
        public double Jobbingrate14 { get; set; }
        public string Jobbingtype14 { get; set; }
        public double Deliveryrate14 { get; set; }
        public string Deltype14 { get; set; }
        public double Futuresrate14 { get; set; }
        public string Futtype14 { get; set; }
        public double Optionrate14 { get; set; }
        public string Opttype14 { get; set; }
        public string Baseorfloor { get; set; }
        public string Futbaseorfloor { get; set; }
        public string Optbaseorfloor { get; set; }
        /// <summary>
        /// dtvalidupto is nullable, so unset means null rather than DateTime.MinValue, unlike
        /// ContractDate.
        /// </summary>
        public DateTime? dtvalidupto { get; set; }
        public string cClientnotes { get; set; }
        public string cvolbrok11 { get; set; }
        public string cvolbrok12 { get; set; }
        public string cvolbrok13 { get; set; }
        public string cvolbrok14 { get; set; }
        public int Id { get; set; }
        public string Activeflag { get; set; }
        public string Symbol { get; set; }
        public string ContractNo { get; set; }
        public DateTime ContractDate { get; set; }
        /// <summary>
        /// Qty, AvgPrice, Brokerage1 and Brokerage2 are decimals stored as given, and nothing here
        /// computes brokerage from Qty and AvgPrice.
        /// </summary>
        public decimal Qty { get; set; }
        public decimal AvgPrice { get; set; }
        public decimal Brokerage1 { get; set; }
        public decimal Brokerage2 { get; set; }
        /// <summary>
        /// The three csdo* base-or-floor strings sit beside Baseorfloor, Futbaseorfloor and
        /// Optbaseorfloor, and nothing relates them.
        /// </summary>
        public string csdoNiftybaseorfloor { get; set; }
        public string csdoBankbaseorfloor { get; set; }
        public string csdoStockBaseorfloor { get; set; }
    }
}
