using System;

namespace Model
{
    /// <summary>FirmLvlSecurityParam: the values DAL and BLL set and read on it.</summary>
    public class FirmLvlSecurityParam
    {
        public string icfilename { get; set; }
        public string icfilederectory { get; set; }
    }
}
