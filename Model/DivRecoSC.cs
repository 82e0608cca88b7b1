namespace Model
{
    /// <summary>DivRecoSC: the values the BLL sets and reads on it.</summary>
    public class DivRecoSC
    {
        public string CACCOUNTCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public double NDRDIVIDEND { get; set; }
        public double NCRDIVIDEND { get; set; }
    }
}
