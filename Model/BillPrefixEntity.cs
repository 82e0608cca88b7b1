/*
 * Holds one record tying an exchange, group code and settlement to three prefix strings and two
 * non-nullable dates that read as DateTime.MinValue when unset.
 */
using System;

namespace Model
{
    public class BillPrefixEntity
    {
        public string Exchange { get; set; }
        public string GroupCode { get; set; }
        public int Settlement { get; set; }
        public string BillPrefix { get; set; }
        public string DelPrefix { get; set; }
        public string ContPrefix { get; set; }
        public DateTime LastBillDate { get; set; }
        public DateTime LastExasDate { get; set; }
    }
}
