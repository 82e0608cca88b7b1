using System;

namespace Model
{
    /// <summary>OpeningBalParam: the values DAL and BLL set and read on it.</summary>
    public class OpeningBalParam
    {
        public string icFirmnum { get; set; }
        public string icOpBalFile { get; set; }
        public string icLedgerFile { get; set; }
        public string icFaleddescrFile { get; set; }
        public string icExchange { get; set; }
        public string icBranch { get; set; }
        public string icFiledirectory { get; set; }
        public int inProductcode { get; set; }
    }
}
