/*
 * Holds one client-and-scrip line for a notice: pledge details, email recipients, exchange and
 * book type, quantity and value, mobile number, SMS flag, message text and mail status.
 */
namespace Model
{
    public class AutoBenSms
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public double NVALLAN { get; set; }
        public string CPLEDGEEDPID { get; set; }
        public string CPLEDGEEDPCODE { get; set; }
        public string CEMAILADDRESS { get; set; }
        public string CEMAILCC { get; set; }
        public string CEMAILBCC { get; set; }
        public string CEXCHCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CISINCODE { get; set; }
        public double NQUANTITY { get; set; }
        public string CMAILSTATUS { get; set; }
        public string CBOOKTYPECODE { get; set; }
        public string CBOOKTYPE { get; set; }
        public string CMOBILE { get; set; }
        /// <summary>
        /// The send flag, indicator and mail status are free strings, so their accepted values are
        /// set by whatever code reads and writes them.
        /// </summary>
        public string CSENDSMS { get; set; }
        public string CINDICATOR { get; set; }
        public double NVALUE { get; set; }
        public string CSMSMESSAGE { get; set; }
        public string CTERMCODE { get; set; }
    }
}
