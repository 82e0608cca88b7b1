namespace Model
{
    /// <summary>getInstrumentMaster: the values the BLL sets and reads on it.</summary>
    public class getInstrumentMaster
    {
        public string INSTRUMENT { get; set; }
        public string EXPIRYDAY { get; set; }
        public string SHORTVALUE { get; set; }
    }
}
