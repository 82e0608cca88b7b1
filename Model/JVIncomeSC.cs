using System;

namespace Model
{
    public class JVIncomeSC
    {
        public DateTime TRDATE { get; set; }
        public double NPROFEE { get; set; }
        public double NOTHERCHARGES { get; set; }
        public double NBROKERAGE { get; set; }
        public double NSERVICETAX { get; set; }
        public double NBROKAMTT { get; set; }
        public double NEXCHTXN { get; set; }
        public double NSLFEE { get; set; }
        public double NSTAMPDUTY { get; set; }
        public double NSTAXAPPLICABLE { get; set; }
        public double NSTAXPAYABLE { get; set; }
        public double NCHGEXCISEPAYABLE { get; set; }
        public double NKKEXCISEPAYABLE { get; set; }
        public double NCHGKKEXCISEPAYABLE { get; set; }
        public double NSTAXONOTHERS { get; set; }
        public double NSTT { get; set; }
        public double NCHGSTAXPAYABLE { get; set; }
        public string NINVOICENUMBER { get; set; }
        public string CACCOUNTCODE { get; set; }
        public string CACCOUNTNAME { get; set; }
        public string CBRANCHCODE { get; set; }
        public DateTime DINVOICEDATE { get; set; }
        public string CCLIENTSTATE { get; set; }
        public string CCLIENTGSTNO { get; set; }
        public double CINCOMECODE1 { get; set; }
        public double CINCOMECODE2 { get; set; }
        public double CINCOMECODE3 { get; set; }
        public double CINCOMECODE4 { get; set; }
        public double CINCOMECODE5 { get; set; }
        public double CINCOMECODE6 { get; set; }
        public double CINCOMECODE7 { get; set; }
        public double CINCOMECODE8 { get; set; }
        public double CINCOMECODE9 { get; set; }
        public double CINCOMECODE10 { get; set; }
        public double CINCOMECODE11 { get; set; }
        public double CINCOMECODE12 { get; set; }
        public double CINCOMECODE13 { get; set; }
        public double CINCOMECODE14 { get; set; }
        public double CINCOMECODE15 { get; set; }
        public double CINCOMECODE16 { get; set; }
        public double CINCOMECODE17 { get; set; }
        public double CINCOMECODE18 { get; set; }
        public double CINCOMECODE19 { get; set; }
        public double CINCOMECODE20 { get; set; }
        public double cIncomecode21 { get; set; }
        public double cIncomecode22 { get; set; }
        public double cIncomecode23 { get; set; }
        public double cIncomecode24 { get; set; }
        public double cIncomecode25 { get; set; }
        public double cIncomecode26 { get; set; }
        public double cIncomecode27 { get; set; }
        public double cIncomecode28 { get; set; }
        public double cIncomecode29 { get; set; }
        public double cIncomecode30 { get; set; }
        public double cIncomecode31 { get; set; }
        public double NINCOMEAMOUNT { get; set; }
        public double NCGSTAMOUNT { get; set; }
        public double NSGSTAMOUNT { get; set; }
        public double NIGSTAMOUNT { get; set; }
        public double NUGSTAMOUNT { get; set; }
        public long nRevInvoicenumber { get; set; }
        public string cJvtype { get; set; }
    }
}
