using System;

namespace Model
{
    /// <summary>SMSuseddefinedmesParam: the values DAL and BLL set and read on it.</summary>
    public class SMSuseddefinedmesParam
    {
        public string icfirmnumber { get; set; }
        public string icFileDirectory { get; set; }
        public string icsmsusedfile { get; set; }
    }
}
