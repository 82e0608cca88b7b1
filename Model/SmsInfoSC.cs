/*
 * Plain string members plus one bool, with no logic.
 */
namespace Model
{
    public class SmsInfoSC
    {
        public string csmsno { get; set; }
        public string csmsno1 { get; set; }
        public string csmsno2 { get; set; }
        /// <summary>
        /// csmspwd and cconfirmpwd are independent strings, and nothing here compares them.
        /// </summary>
        public string csmspwd { get; set; }
        public string cconfirmpwd { get; set; }
        public string cIndFname { get; set; }
        public string cIndMname { get; set; }
        public string cIndLname { get; set; }
        public string cRefCode1 { get; set; }
        public string cRefCode2 { get; set; }
        public string cRefCode3 { get; set; }
        public string cRefName1 { get; set; }
        public string cRefName2 { get; set; }
        public string cRefName3 { get; set; }
        public string cBseCust { get; set; }
        public string cNseCust { get; set; }
        public string greportcode { get; set; }
        public string gReportName { get; set; }
        /// <summary>
        /// gIndicator is a bool that defaults to false, while the similar-looking Cindicator in
        /// SmsDetailsSC is text, so moving values between them needs a conversion.
        /// </summary>
        public bool gIndicator { get; set; }
        public string gValue { get; set; }
        public string gSend { get; set; }
    }
}
