namespace Model
{
    /// <summary>BrokDPC: the values the BLL sets and reads on it.</summary>
    public class BrokDPC
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CUCCCLIENTCATEGORY { get; set; }
        public string CPANNUMBER { get; set; }
        public double BROKERAGE { get; set; }
        public double NDPCINCOME { get; set; }
    }
}
