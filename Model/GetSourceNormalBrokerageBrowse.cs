namespace Model
{
    /// <summary>GetSourceNormalBrokerageBrowse: the values the BLL sets and reads on it.</summary>
    public class GetSourceNormalBrokerageBrowse
    {
        public string NORDERSOURCE { get; set; }
    }
}
