namespace Model
{
    /// <summary>SubBrokExchSC: the values the BLL sets and reads on it.</summary>
    public class SubBrokExchSC
    {
        public string Exchcode { get; set; }
        public string NPREFERENCE { get; set; }
        public string OPERATION { get; set; }
        public string CSEGMENTPERMITTED { get; set; }
    }
}
