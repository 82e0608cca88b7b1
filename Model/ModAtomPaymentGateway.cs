using System;

namespace Model
{
    /// <summary>ModAtomPaymentGateway: the values DAL and BLL set and read on it.</summary>
    public class ModAtomPaymentGateway
    {
        public string cUserAction { get; set; }
        public string CFIRMNUMBER { get; set; }
        public string CMERCHANTID { get; set; }
        public int NTRANSACTIONAMT { get; set; }
        public string CLOGINID { get; set; }
        public string CPASSWORD { get; set; }
        public string CPRODUCTID { get; set; }
        public string CCURRENCY { get; set; }
        public string CCHANNELID { get; set; }
        public string CSIGNATURE_REQUEST { get; set; }
        public string CSIGNATURE_RESPONSE { get; set; }
        public string CDISCRIMINATOR { get; set; }
        public string CURL { get; set; }
        public string CUPDATEDIRECTLIMIT { get; set; }
        public string CVOUCHERSERIES { get; set; }
        public string CODE { get; set; }
        public string OOWNCODE { get; set; }
        public string CTPVKey { get; set; }
        public string CNTPVKey { get; set; }
    }
}
