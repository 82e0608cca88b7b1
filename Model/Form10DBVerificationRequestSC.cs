using System;

namespace Model
{
    /// <summary>Form10DBVerificationRequestSC: the values DAL and BLL set and read on it.</summary>
    public class Form10DBVerificationRequestSC
    {
        public string strOptionName { get; set; }
        public string intAngleSelection { get; set; }
        public DateTime dtStartDate { get; set; }
        public string dtEndDate { get; set; }
        public string intIgnoreFirmNumber { get; set; }
        public string strFirmNumber { get; set; }
    }
}
