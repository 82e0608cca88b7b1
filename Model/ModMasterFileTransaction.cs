using System;

namespace Model
{
    /// <summary>ModMasterFileTransaction: the values the BLL sets and reads on it.</summary>
    public class ModMasterFileTransaction
    {
        public int SUBCODE { get; set; }
        public string OPERATIONNAME { get; set; }
        public DateTime STARTTIME { get; set; }
        public DateTime ENDTIME { get; set; }
        public double TOTALROWS { get; set; }
        public string TIMEINSECONDS { get; set; }
    }
}
