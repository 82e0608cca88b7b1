namespace Model
{
    /// <summary>NarrationEntity: the values the BLL sets and reads on it.</summary>
    public class NarrationEntity
    {
        public string NarrationCode { get; set; }
        public string Narration1 { get; set; }
        public string Narration2 { get; set; }
        public string Narration3 { get; set; }
        public string Narration4 { get; set; }
    }
}
