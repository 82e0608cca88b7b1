namespace Model
{
    /// <summary>The SMS provider's link and the captions of its user, password, phone and text fields.</summary>
    public class SMSModel
    {
        public string cSmsproviderlink { get; set; }
        public string cSmsuseridcaption { get; set; }
        public string cSmsuserid { get; set; }
        public string cSmsuserpwdcaption { get; set; }
        public string cSmsuserpwd { get; set; }
        public string cPhonenocaption { get; set; }
        public string cTextcaption { get; set; }
        public string cMessagesender { get; set; }
        public int nFeedid { get; set; }
    }
}
