using System;

namespace Model
{
    /// <summary>Beneficiaryupload: the values DAL and BLL set and read on it.</summary>
    public class Beneficiaryupload
    {
        public string dTransactiondate { get; set; }
        public string nDematTransact { get; set; }
        public string cIsincode { get; set; }
        public string cRecFromdpid { get; set; }
        public string cRecFromdpcode { get; set; }
        public string nErrorstatus { get; set; }
        public string cMessage { get; set; }
        public string cClientcode { get; set; }
        public string cClientname { get; set; }
        public string cScripcode { get; set; }
        public string cScripname { get; set; }
        public string cRemark { get; set; }
    }
}
