using System;

namespace Model
{
    /// <summary>FirmBehaviourEntity: the values DAL and BLL set and read on it.</summary>
    public class FirmBehaviourEntity
    {
        public int CurrencyMin { get; set; }
        public int RunSepformut { get; set; }
        public int DerivativeMin { get; set; }
        public int ADDSCRIPNAMEINCN { get; set; }
        public int ADDSCRIPNAMEINPARTYBILL { get; set; }
        public int ADDSCRIPNAMEINPARTYTAG { get; set; }
        public int SPLITSAUDABLEINCUSTAG { get; set; }
    }
}
