using System;

namespace Model
{
    /// <summary>EmailFaxAutomateParam: the values DAL and BLL set and read on it.</summary>
    public class EmailFaxAutomateParam
    {
        public string icFirmnumber { get; set; }
        public string icemailfaxfile { get; set; }
        public string icFileDirectory { get; set; }
        public string icuact { get; set; }
    }
}
