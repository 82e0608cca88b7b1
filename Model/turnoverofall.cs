namespace Model
{
    /// <summary>turnoverofall: the values the BLL sets and reads on it.</summary>
    public class turnoverofall
    {
        public string UCCCLIENTCATEGORY { get; set; }
        public double NINSTTOTAL { get; set; }
        public double NFIITOTAL { get; set; }
        public double NPROTOTAL { get; set; }
        public double NRETAILTOTAL { get; set; }
    }
}
