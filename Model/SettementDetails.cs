using System;

namespace Model
{
    /// <summary>SettementDetails: the values the BLL sets and reads on it.</summary>
    public class SettementDetails
    {
        public string ExchangeCode { get; set; }
        public string FirmNumber { get; set; }
        public string GroupCode { get; set; }
        public string GroupName { get; set; }
        public DateTime OPDate { get; set; }
        public DateTime CLDate { get; set; }
        public int Vallan { get; set; }
        public string Segment { get; set; }
    }
}
