namespace Model
{
    /// <summary>modUBOMaster: the values the BLL sets and reads on it.</summary>
    public class modUBOMaster
    {
        public string cUBOCode { get; set; }
        public string cDescription { get; set; }
    }
}
