namespace Model
{
    /// <summary>modIntialMargStatPosition: the values the BLL sets and reads on it.</summary>
    public class modIntialMargStatPosition
    {
        public string cClientcode { get; set; }
        public string cDescription { get; set; }
        public string cExchange { get; set; }
        public double? nAmount { get; set; }
    }
}
