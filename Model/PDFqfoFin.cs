/*
 * Holds one row with debit, credit and running amounts as doubles, plus the same address members
 * as PDFqfoDemat. The running amounts are stored values; nothing here adds DAMOUNT or CAMOUNT into
 * them.
 */
using System;

namespace Model
{
    public class PDFqfoFin
    {
        public int RowId { get; set; }
        public DateTime DTOFTRAN { get; set; }
        public string VOUCHER { get; set; }
        public string CLIENTNAME { get; set; }
        public double DAMOUNT { get; set; }
        public double CAMOUNT { get; set; }
        /// <summary>
        /// Kept separate from DAMOUNT. For example, with rows whose DAMOUNT is 100 and then 50, a
        /// running figure of 150 must be set by the caller, because nothing here sums them.
        /// </summary>
        public double NDRRUNNING { get; set; }
        public double NCRRUNNING { get; set; }
        public string DESCRIPT { get; set; }
        public string EXCHANGE { get; set; }
        public string BOOKTYPE { get; set; }
        public int VALLAN { get; set; }
        public string SPECIAL { get; set; }
        public string CHEQUE { get; set; }
        public string BANKCODE { get; set; }
        public string BANKRECO { get; set; }
        public string OOWNCODE { get; set; }
        public string CTERMCODE { get; set; }
        public int NPRODUCTCODE { get; set; }
        public string CVOUCHERTYPE { get; set; }
        /// <summary>
        /// An int code next to string codes, so it defaults to 0 rather than null.
        /// </summary>
        public int NDESCRIPTTYPE { get; set; }
        public string ADDRESS1 { get; set; }
        public string ADDRESS2 { get; set; }
        public string ADDRESS3 { get; set; }
        public string CSTATE { get; set; }
        public string CITY { get; set; }
        public int PINCODE { get; set; }
        public string COUNTRY { get; set; }
    }
}
