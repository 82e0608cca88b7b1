using System;

namespace Model
{
    /// <summary>MasterFileTransmissionPara: the values DAL and BLL set and read on it.</summary>
    public class MasterFileTransmissionPara
    {
        public string icfirmnumber { get; set; }
        public string icfinancialyear { get; set; }
        public string icchecktransmission { get; set; }
    }
}
