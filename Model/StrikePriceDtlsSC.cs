namespace Model
{
    /// <summary>StrikePriceDtlsSC: the values the BLL sets and reads on it.</summary>
    public class StrikePriceDtlsSC
    {
        public double NOLDSTRIKEPRICE { get; set; }
        public double NNEWSTRIKEPRICE { get; set; }
    }
}
