using System;

namespace Model
{
    /// <summary>ModPositionLimit: the values DAL and BLL set and read on it.</summary>
    public class ModPositionLimit
    {
        public string cExchange { get; set; }
        public string cSymbol { get; set; }
        public long nClientLimit { get; set; }
        public long nScripLimit { get; set; }
        public long nTMmeberLimit { get; set; }
    }
}
