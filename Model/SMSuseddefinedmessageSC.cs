using System;

namespace Model
{
    /// <summary>SMSuseddefinedmessageSC: the values DAL and BLL set and read on it.</summary>
    public class SMSuseddefinedmessageSC
    {
        public int NREPORTCODE { get; set; }
        public string CSMSMESSAGE { get; set; }
        public string CHEADERSMSMESSAGE { get; set; }
        public string CFOOTERSMSMESSAGE { get; set; }
        public string CREPORTNAME { get; set; }
        public string CSMSLEGEND { get; set; }
        public int NSERVICETAXAPPLY { get; set; }
        public int NGROUPTAXAPPLY { get; set; }
    }
}
