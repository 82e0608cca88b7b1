using System;

namespace Model
{
    /// <summary>The user row read for a forgotten password: contact details and the one-time code.</summary>
    public class ForgetPasswordUser
    {
        public string cUserID { get; set; }
        public string cUserName { get; set; }
        public string cOldPassword { get; set; }
        public string cEmailID { get; set; }
        public string cMobileNo { get; set; }
        public string cOtp { get; set; }
        public string cFirmNumber { get; set; }
        public DateTime dOtpValidTo { get; set; }
    }
}
