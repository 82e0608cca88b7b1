using System;

namespace Model
{
    /// <summary>InstrumentMaterParam: the values DAL and BLL set and read on it.</summary>
    public class InstrumentMaterParam
    {
        public string icFirmnumber { get; set; }
        public string icInstrument { get; set; }
        public string icExpiryday { get; set; }
        public string icuact { get; set; }
        public string icShortvalue { get; set; }
    }
}
