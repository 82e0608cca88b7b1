using System;

namespace Model
{
    public class FinQRCode
    {
        public string SLNO { get; set; }
        public string TRDATE { get; set; }
        public string PT { get; set; }
        public string DESC { get; set; }
        public string TYPE { get; set; }
        public string QTY { get; set; }
        public decimal PRICE { get; set; }
        public string BROKERAGE { get; set; }
        public string NET { get; set; }
        public string GSTONBROK { get; set; }
        public string TOTAL { get; set; }
        public string cBranchcode { get; set; }
        public string CTAXCODE { get; set; }
        public string CCANCELREASON { get; set; }
        public string CCANCELREMARKS { get; set; }
        public string CSUPPLYTYPE { get; set; }
        public string CDOCCATEGORY { get; set; }
        public string CDOCTYPE { get; set; }
        public string CINVOICENUMBER { get; set; }
        public DateTime DTRANSACTIONDATE { get; set; }
        public string CREVCHGFLAG { get; set; }
        public string CSUPPLIERGSTNUMBER { get; set; }
        public string CSUPPLIERTRDNAME { get; set; }
        public string TBLFIRMCREATIONNAME { get; set; }
        public string BRANCH_ADDRESS1 { get; set; }
        public string BRANCH_ADDRESS2 { get; set; }
        public string BRANCH_ADDRESS3 { get; set; }
        public double NBRANCH_PINCODE { get; set; }
        public string CSUPPLIERSTATECODE { get; set; }
        public string CSUPPLIERPHONE { get; set; }
        public string CSUPPLIEREMAIL { get; set; }
        public string CCLIENTGSTNUMBER { get; set; }
        public string CCUSTOMERTRADENAME { get; set; }
        public string CCLIENTNAME { get; set; }
        public string ADDRESS1 { get; set; }
        public string ADDRESS2 { get; set; }
        public string CCLIENTSTATE { get; set; }
        public int PINCODE { get; set; }
        public string CCUSTOMERSTATECODE { get; set; }
        public string CGSTPAYABLESTATE { get; set; }
        public double NITEMSERIAL { get; set; }
        public string ISSERVICE { get; set; }
        public string CHSNCODE { get; set; }
        public double NTAXABLEAMOUNT { get; set; }
        public double NTAXABLEAMOUNT1 { get; set; }
        public double NTAXABLEAMOUNT3 { get; set; }
        public double NIGSTPERCENT { get; set; }
        public double NIGSTAMOUNT { get; set; }
        public double NCGSTPERCENT { get; set; }
        public double NCGSTAMOUNT { get; set; }
        public double NSGSTPERCENT { get; set; }
        public double NSGSTAMOUNT { get; set; }
        public double NTOTALAMOUNT { get; set; }
        public double NTAXABLEAMOUNT2 { get; set; }
        public double NIGSTAMOUNT1 { get; set; }
        public double NCGSTAMOUNT2 { get; set; }
        public double NSGSTAMOUNT3 { get; set; }
        public double NTOTALAMOUNT2 { get; set; }
        public DateTime DTRANSACTIONDATE1 { get; set; }
        public DateTime DTRANSACTIONDATE2 { get; set; }
        public double NRETURNPERIOD { get; set; }
        public string cNameasPerpan { get; set; }
    }
}
