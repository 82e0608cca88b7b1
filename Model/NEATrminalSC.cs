namespace Model
{
    /// <summary>NEATrminalSC: the values the BLL sets and reads on it.</summary>
    public class NEATrminalSC
    {
        public string CCASHDERIVATIVES { get; set; }
        public string CCOMPUTER { get; set; }
        public string CUSERID { get; set; }
    }
}
