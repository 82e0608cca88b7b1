/*
 * Holds one record as public settable properties with no logic or validation; callers fill it and
 * read it directly.
 */
namespace Model
{
    public class getBankmaster
    {
        public string PaymentMode { get; set; }
        public string Oowncode { get; set; }
        public string Fibsacct { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public string City { get; set; }
        /// <summary>
        /// PinCode, ACCOUNTNOLENGTH, NMAPPING, NDUALMAPPING, NROWNUMBER, NATOMBANK and nrtgsamount
        /// are non-nullable ints, so any never assigned reads 0 rather than null.
        /// </summary>
        public int PinCode { get; set; }
        public int ACCOUNTNOLENGTH { get; set; }
        public string RTGSBANKNAME { get; set; }
        public string CODINBANKCODE { get; set; }
        public string CLIENCODE { get; set; }
        public int NMAPPING { get; set; }
        public int NDUALMAPPING { get; set; }
        public string CCOMMONIFSCCODE { get; set; }
        public string CALPHAACCOUNT { get; set; }
        public int NROWNUMBER { get; set; }
        public int NATOMBANK { get; set; }
        public string catombankcode { get; set; }
        public string CASBABANK { get; set; }
        public int nrtgsamount { get; set; }
    }
}
