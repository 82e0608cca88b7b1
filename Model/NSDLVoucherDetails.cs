namespace Model
{
    public class NSDLVoucherDetails
    {
        public string CACCOUNTCODE { get; set; }
        public string CACCOUNTNAME { get; set; }
        public string CSERIESCODE { get; set; }
        public string CJOURNALVOUCHER { get; set; }
        public string NLASTSERIESNO { get; set; }
        public string DJOURNALDATE { get; set; }
        public string NDRAMOUNT { get; set; }
        public string NCRAMOUNT { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CBRANCHNAME { get; set; }
        public string NCASHBANKBALANCEAMOUNT { get; set; }
        public string CJOURNALDESCRIPTION { get; set; }
        public string CJOURNALDEBITCREDIT { get; set; }
        public string NJOURNALDEBIT { get; set; }
        public string NJOURNALCREDIT { get; set; }
        public string DSTARTTRANSACTIONDATE { get; set; }
        public string DENDTRANSACTIONDATE { get; set; }
        public string CCLIENTBOID { get; set; }
        public string CCLIENTNAME { get; set; }
        public string DBILLDATE { get; set; }
        public string NBILLNO { get; set; }
        public string CFEESDESCRIPTION { get; set; }
        public string NBILLVALUE { get; set; }
        public string NSDLCHARGE { get; set; }
        public string DTVOUCHERDATE { get; set; }
        public string CDOCUMENT { get; set; }
        public string CCRDR { get; set; }
        public string CENTRYDESCRIPTION { get; set; }
        public string CDEBITCREDIT { get; set; }
        public string NDEBITAMOUNT { get; set; }
        public string NCREDITAMOUNT { get; set; }
        public string CBANKCODE { get; set; }
        public string CACCOUNT { get; set; }
        public string CCHEQUE { get; set; }
        public string CNARRATION { get; set; }
        public string NDPID { get; set; }
        public string CBANKACCOUNTNUMBER { get; set; }
        public string CRECEIPTCHEQUENO { get; set; }
        public string NDRQTY { get; set; }
        public string NCRQTY { get; set; }
        public string NBALQTY { get; set; }
        public string DFROMDATE { get; set; }
        public string NCDSLAMT { get; set; }
        public string NVOUCHERNO { get; set; }
        public string CCHEQUENUMBER { get; set; }
        public string DCASHBANKDATE { get; set; }
        public string CVOUCHERNUMBER { get; set; }
        public string BILLDATE { get; set; }
        public string BILLNO { get; set; }
        public string NFEESCODE { get; set; }
        public string DTRANSACTIONDATE { get; set; }
        public string CISINCODE { get; set; }
        public string ISINNAME { get; set; }
        public string CDRCR { get; set; }
        public string NQUANTITY { get; set; }
        public string NVALUE { get; set; }
        public string NCHARGES { get; set; }
        public string NVOUCHERAMOUNT { get; set; }
        public string CISINSHORTNAME { get; set; }
        public string ClientCode { get; set; }
        public int Fees { get; set; }
    }
}
