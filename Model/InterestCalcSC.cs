namespace Model
{
    /// <summary>InterestCalcSC: the values the BLL sets and reads on it.</summary>
    public class InterestCalcSC
    {
        public string CFIRMNUM { get; set; }
        public string CFIRMNAME { get; set; }
        public bool NSELECT { get; set; }
        public string CNARRCODE { get; set; }
        public string CNARRATION1 { get; set; }
        public string CNARRATION2 { get; set; }
        public string CNARRATION3 { get; set; }
        public string CNARRATION4 { get; set; }
    }
}
