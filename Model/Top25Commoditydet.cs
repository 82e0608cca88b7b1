namespace Model
{
    /// <summary>Top25Commoditydet: the values the BLL sets and reads on it.</summary>
    public class Top25Commoditydet
    {
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public double NTOTAL { get; set; }
    }
}
