using System;

namespace Model
{
    /// <summary>ScIBTLookup: the values DAL and BLL set and read on it.</summary>
    public class ScIBTLookup
    {
        public string ExchangeOperation { get; set; }
        public string ELTALIOTerminalID { get; set; }
        public string NROWNUMBER { get; set; }
    }
}
