/*
 * Holds one transaction row with string identifiers, double taxable and tax amounts, and invoice
 * values as plain auto-properties.
 */
namespace Model
{
    public class ClientTransaction
    {
        public string CREQTYPE { get; set; }
        public string OOWNCODE { get; set; }
        public string BANKCODE { get; set; }
        public string CGSTNO { get; set; }
        public string CSERVICECODE { get; set; }
        public string CSECCODE { get; set; }
        public double NTAXABLEAMOUNT { get; set; }
        public double NTAXABLEAMOUNT1 { get; set; }
        /// <summary>
        /// DTRANSDATE is a string, not a DateTime, so its format is whatever the caller supplies
        /// and no date validation happens here.
        /// </summary>
        public string DTRANSDATE { get; set; }
        public string NINVOICENUMBER { get; set; }
        public string NFIRMSTATE { get; set; }
        public string CCURRENCY { get; set; }
        public string cflag { get; set; }
        /// <summary>
        /// The four tax amounts are separate doubles with nothing linking them to NTAXABLEAMOUNT or
        /// NTAXABLEAMOUNT1.
        /// </summary>
        public double NCGSTAMOUNT { get; set; }
        public double NSGSTAMOUNT { get; set; }
        public double NIGSTAMOUNT { get; set; }
        public double NUGSTAMOUNT { get; set; }
        public string CBANKACCOUNTNUMBER { get; set; }
        public string NINVOICENUMBER1 { get; set; }
        public string CACCOUNTNUMBER { get; set; }
        public string CCLIENTNAME { get; set; }
    }
}
