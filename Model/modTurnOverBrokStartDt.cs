using System;

namespace Model
{
    /// <summary>modTurnOverBrokStartDt: the values the BLL sets and reads on it.</summary>
    public class modTurnOverBrokStartDt
    {
        public string OOWNCODE { get; set; }
        public string FIBSACCT { get; set; }
        public string TERMINALCODE { get; set; }
        public string BRANCHCODE { get; set; }
        public DateTime DSTARTDATE { get; set; }
    }
}
