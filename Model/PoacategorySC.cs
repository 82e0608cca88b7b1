namespace Model
{
    /// <summary>PoacategorySC: the values the BLL sets and reads on it.</summary>
    public class PoacategorySC
    {
        public string CCATEGORYCODE { get; set; }
        public string CCATEGORYNAME { get; set; }
        public double NMAXPOABENEFIT { get; set; }
    }
}
