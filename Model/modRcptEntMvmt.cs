/*
 * One movement row of a receipt entry: date, voucher, account, credit and debit amounts, four
 * descriptions and transfer details.
 */
using System;

namespace Model
{
    /// <summary>modRcptEntMvmt: the values the BLL sets and reads on it.</summary>
    public class modRcptEntMvmt
    {
        /// <summary>
        /// dTransactionDate is non-nullable and reads DateTime.MinValue if never set.
        /// </summary>
        public DateTime dTransactionDate { get; set; }
        public string cVoucherNumber { get; set; }
        public string cAccountCode { get; set; }
        public string cAccountName { get; set; }
        /// <summary>
        /// nCramount and nDramount are separate doubles that are both 0 when unset, so a row can
        /// carry either one or both.
        /// </summary>
        public double nCramount { get; set; }
        public double nDramount { get; set; }
        public string cDescript1 { get; set; }
        public string cDescript2 { get; set; }
        public string cDescript3 { get; set; }
        public string cDescript4 { get; set; }
        public string nDescriptType { get; set; }
        public string cTransferCode { get; set; }
        public string cTransferClient { get; set; }
    }
}
