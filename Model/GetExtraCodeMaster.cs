namespace Model
{
    /// <summary>GetExtraCodeMaster: the values the BLL sets and reads on it.</summary>
    public class GetExtraCodeMaster
    {
        public string CHARGECODE { get; set; }
        public string INTERNALDESCRIPTION { get; set; }
        public string POSTINGACCOUNT { get; set; }
    }
}
