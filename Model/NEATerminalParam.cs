using System;

namespace Model
{
    /// <summary>NEATerminalParam: the values DAL and BLL set and read on it.</summary>
    public class NEATerminalParam
    {
        public string iccomputer { get; set; }
        public string icfirmnumber { get; set; }
        public string iccashderivatives { get; set; }
        public string icuserid { get; set; }
        public string icuact { get; set; }
    }
}
