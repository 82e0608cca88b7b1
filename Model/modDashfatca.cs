namespace Model
{
    public class modDashfatca
    {
        public string CCLIENTCODE { get; set; }
        public string PAN { get; set; }
        public string DDATEOFBIRTH { get; set; }
        public string CTAXSTATUS { get; set; }
        public string CCOUNTRYOFBIRTH { get; set; }
        public string CIDTYPE1 { get; set; }
        public string CIDTYPE2 { get; set; }
        public string CIDTYPE3 { get; set; }
        public string CIDTYPE4 { get; set; }
        public string CTAXPAYIDNUMBER1 { get; set; }
        public string CTAXPAYIDNUMBER2 { get; set; }
        public string CTAXPAYIDNUMBER3 { get; set; }
        public string CTAXPAYIDNUMBER4 { get; set; }
        public string CSOURCEOFWEALTH { get; set; }
        public string CFHCKYCRESPONSEREFNO { get; set; }
        public string CINVESTORNAME { get; set; }
        public string CFATHERHUSBANDNAME { get; set; }
        public string CADDRESSTYPE { get; set; }
        public string CPLACEOFBIRTH { get; set; }
        public string CTAXRESIDENCE1 { get; set; }
        public string CPEPFLAG { get; set; }
        public string CANNUALINCOME { get; set; }
        public string COCCUPATION { get; set; }
    }
}
