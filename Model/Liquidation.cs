using System;

namespace Model
{
    /// <summary>Liquidation: the values DAL and BLL set and read on it.</summary>
    public class Liquidation
    {
        public string CLETTERNAME { get; set; }
        public byte[] CFOOTERBLOB { get; set; }
        public string CDEFAULT { get; set; }
    }
}
