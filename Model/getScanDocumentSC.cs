namespace Model
{
    /// <summary>getScanDocumentSC: the values the BLL sets and reads on it.</summary>
    public class getScanDocumentSC
    {
        public string cDocID { get; set; }
        public string cDescription { get; set; }
    }
}
