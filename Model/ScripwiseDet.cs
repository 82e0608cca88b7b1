using System;

namespace Model
{
    /// <summary>ScripwiseDet: the values the BLL sets and reads on it.</summary>
    public class ScripwiseDet
    {
        public string ScripCode { get; set; }
        public string ScripName { get; set; }
        public DateTime Bkdate { get; set; }
        public int MrktLot { get; set; }
        public string CorpAction { get; set; }
    }
}
