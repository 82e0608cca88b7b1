/*
 * Carries one login message record: start and end DateTimes, the message text, and string values
 * for target, type, exchange, category and firm. Unset dates read as DateTime.MinValue.
 */
using System;

namespace Model
{
    /// <summary>LoginMessageMaster: the values DAL and BLL set and read on it.</summary>
    public class LoginMessageMaster
    {
        public DateTime tdStartdt { get; set; }
        public DateTime tdEnddt { get; set; }
        public string LoginMessage { get; set; }
        public string cLoginmessageFor { get; set; }
        public string Lognname { get; set; }
        public string Logntypemsg { get; set; }
        public string TypeOfMsg { get; set; }
        public string Exchange { get; set; }
        public string Category { get; set; }
        public string tcFirm { get; set; }
    }
}
