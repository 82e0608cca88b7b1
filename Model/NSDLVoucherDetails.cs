/*
 * Groups journal, bill, cash and bank, and quantity fields in one class of plain properties with
 * no behaviour. All DateTime and double fields are non-nullable, so an unset one reads as
 * default(DateTime) or zero and cannot be told apart from a real zero. Several values appear twice
 * under different names, such as DBILLDATE and BILLDATE or NBILLNO and BILLNO, and nothing keeps
 * the pairs equal. Debit and credit are held both as separate amounts and as a side string, with
 * no check between them.
 */
using System;

namespace Model
{
    public class NSDLVoucherDetails
    {
        public string CACCOUNTCODE { get; set; }
        public string CACCOUNTNAME { get; set; }
        public string CSERIESCODE { get; set; }
        public string CJOURNALVOUCHER { get; set; }
        public double NLASTSERIESNO { get; set; }
        public DateTime DJOURNALDATE { get; set; }
        public double NDRAMOUNT { get; set; }
        public double NCRAMOUNT { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CBRANCHNAME { get; set; }
        public double NCASHBANKBALANCEAMOUNT { get; set; }
        public string CJOURNALDESCRIPTION { get; set; }
        public string CJOURNALDEBITCREDIT { get; set; }
        public double NJOURNALDEBIT { get; set; }
        public double NJOURNALCREDIT { get; set; }
        public DateTime DSTARTTRANSACTIONDATE { get; set; }
        public DateTime DENDTRANSACTIONDATE { get; set; }
        public string CCLIENTBOID { get; set; }
        public string CCLIENTNAME { get; set; }
        public DateTime DBILLDATE { get; set; }
        public double NBILLNO { get; set; }
        public string CFEESDESCRIPTION { get; set; }
        /// <summary>
        /// NBILLVALUE and NSDLCHARGE are separate values; nothing here adds one to the other.
        /// </summary>
        public double NBILLVALUE { get; set; }
        public double NSDLCHARGE { get; set; }
        public DateTime DTVOUCHERDATE { get; set; }
        public string CDOCUMENT { get; set; }
        public string CCRDR { get; set; }
        public string CENTRYDESCRIPTION { get; set; }
        public string CDEBITCREDIT { get; set; }
        public double NDEBITAMOUNT { get; set; }
        public double NCREDITAMOUNT { get; set; }
        public string CBANKCODE { get; set; }
        public string CACCOUNT { get; set; }
        public string CCHEQUE { get; set; }
        public string CNARRATION { get; set; }
        public double NDPID { get; set; }
        public string CBANKACCOUNTNUMBER { get; set; }
        public string CRECEIPTCHEQUENO { get; set; }
        public double NDRQTY { get; set; }
        public double NCRQTY { get; set; }
        /// <summary>
        /// NBALQTY is stored as given and is not computed from NDRQTY and NCRQTY.
        /// </summary>
        public double NBALQTY { get; set; }
        public DateTime DFROMDATE { get; set; }
        public double NCDSLAMT { get; set; }
        public double NVOUCHERNO { get; set; }
        public string CCHEQUENUMBER { get; set; }
        public DateTime DCASHBANKDATE { get; set; }
        public string CVOUCHERNUMBER { get; set; }
        public DateTime BILLDATE { get; set; }
        public double BILLNO { get; set; }
        public double NFEESCODE { get; set; }
        public DateTime DTRANSACTIONDATE { get; set; }
        public string CISINCODE { get; set; }
        public string ISINNAME { get; set; }
        public string CDRCR { get; set; }
        public double NQUANTITY { get; set; }
        public double NVALUE { get; set; }
        public double NCHARGES { get; set; }
        public double NVOUCHERAMOUNT { get; set; }
        public string CISINSHORTNAME { get; set; }
        public string ClientCode { get; set; }
        /// <summary>
        /// Fees is the only int among these amounts, so it holds whole numbers only, unlike
        /// NFEESCODE, which is a double.
        /// </summary>
        public int Fees { get; set; }
    }
}
