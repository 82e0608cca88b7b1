namespace Model
{
    /// <summary>GetFIILookUpSC: the values the BLL sets and reads on it.</summary>
    public class GetFIILookUpSC
    {
        public string CSELECTION { get; set; }
        public string CCASHFIELDVALUE { get; set; }
        public string CCASHGROUP { get; set; }
        public string CFOFIELDVALUE { get; set; }
        public string CFOGROUP { get; set; }
    }
}
