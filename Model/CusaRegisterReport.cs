/*
 * Holds one register report row in two field groups, one with the cr suffix plus dReceiptdate and
 * nSellquantity, and one with the dr suffix plus dBuydate and nBuyquantity. Quantities are double.
 * The dates are non-nullable DateTime, so an unset one reads DateTime.MinValue.
 */
using System;

namespace Model
{
    public class CusaRegisterReport
    {
        public string cClientcode { get; set; }
        public string cClientname { get; set; }
        public string cScripcode { get; set; }
        public string Scripname { get; set; }
        public string cExchangecr { get; set; }
        public string cBooktypecr { get; set; }
        public string cBookTypeCodecr { get; set; }
        public string cBookTypeCodedr { get; set; }
        public double nVallancr { get; set; }
        public DateTime dReceiptdate { get; set; }
        public double nSellquantity { get; set; }
        public string cExchangedr { get; set; }
        public string cBooktypedr { get; set; }
        public double nVallandr { get; set; }
        public DateTime dBuydate { get; set; }
        public double nBuyquantity { get; set; }
        public string cBranchCode { get; set; }
        public string cTermCode { get; set; }
        /// <summary>
        /// nErrorFlag is an int that starts at 0; the class gives no meaning to its values.
        /// </summary>
        public int nErrorFlag { get; set; }
        public double nStockQty { get; set; }
    }
}
