using System;

namespace Model
{
    /// <summary>BrokCodeMasterSC: the values DAL and BLL set and read on it.</summary>
    public class BrokCodeMasterSC
    {
        public string BrokCode { get; set; }
        public string BrokName { get; set; }
        public string Cbrokcode { get; set; }
        public string Cbrokname { get; set; }
    }
}
