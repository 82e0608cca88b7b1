/*
 * Carries one record's name, date and address fields, all as strings. CDTOFBIRTH, CDTOAGREE and
 * CDTOCLOSE hold dates as text, so ordering and validating them is up to the code that reads them.
 * cflag is also free text.
 */
namespace Model
{
    public class ClientMastDet
    {
        public string cflag { get; set; }
        public string CFIRSTNAME { get; set; }
        public string CTERMCODE { get; set; }
        public string CSECONDNAME { get; set; }
        public string CLASTNAME { get; set; }
        public string CDTOFBIRTH { get; set; }
        public string CDTOAGREE { get; set; }
        public string CDTOCLOSE { get; set; }
        public string ADDRESS1 { get; set; }
        public string ADDRESS2 { get; set; }
        public string ADDRESS3 { get; set; }
        public string PINCODE { get; set; }
        public string CITY { get; set; }
        public string CSTATE { get; set; }
        public string EMAIL { get; set; }
    }
}
