using System;

namespace Model
{
    /// <summary>SMSuseddefinedmessageSC: the values DAL and BLL set and read on it.</summary>
    public class SMSuseddefinedmessageSC
    {
        public string NREPORTCODE { get; set; }
        public string CSMSMESSAGE { get; set; }
        public string CHEADERSMSMESSAGE { get; set; }
        public string CFOOTERSMSMESSAGE { get; set; }
        public string CREPORTNAME { get; set; }
        public string CSMSLEGEND { get; set; }
        public string NSERVICETAXAPPLY { get; set; }
        public string NGROUPTAXAPPLY { get; set; }
    }
}
