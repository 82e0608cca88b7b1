using System;

namespace Model
{
    /// <summary>FirmBehaviourEntity: the values DAL and BLL set and read on it.</summary>
    public class FirmBehaviourEntity
    {
        public string CurrencyMin { get; set; }
        public string RunSepformut { get; set; }
        public string DerivativeMin { get; set; }
        public string ADDSCRIPNAMEINCN { get; set; }
        public string ADDSCRIPNAMEINPARTYBILL { get; set; }
        public string ADDSCRIPNAMEINPARTYTAG { get; set; }
        public string SPLITSAUDABLEINCUSTAG { get; set; }
    }
}
