namespace Model
{
    /// <summary>SpnRisk: the values the BLL sets and reads on it.</summary>
    public class SpnRisk
    {
        public string Clientcode { get; set; }
        public string Clientname { get; set; }
        public string Ledgeramount { get; set; }
        public string Financeamount { get; set; }
        public string Benstock { get; set; }
        public string Poastock { get; set; }
        public string nFreePoabvalue { get; set; }
        public string Margin { get; set; }
        public string Foexposure { get; set; }
        public string Ossale { get; set; }
        public string Netmargin { get; set; }
        public string Netmarginb { get; set; }
        public string Dpcharges { get; set; }
    }
}
