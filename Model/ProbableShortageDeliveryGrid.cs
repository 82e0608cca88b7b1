namespace Model
{
    /// <summary>ProbableShortageDeliveryGrid: the values the BLL sets and reads on it.</summary>
    public class ProbableShortageDeliveryGrid
    {

        public string CBOOKTYPE { get; set; }
        public string CEXCHCODE { get; set; }
        public double NSETTLEMENT { get; set; }
    }
}
