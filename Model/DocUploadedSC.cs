namespace Model
{
    /// <summary>DocUploadedSC: the values the BLL sets and reads on it.</summary>
    public class DocUploadedSC
    {
        public string CCLIENTCODE { get; set; }
        public int NEKYCDOUCMENTNO { get; set; }
        public byte[] DOCIMG { get; set; }
        public string CFILENAME { get; set; }
        public string cVideoUrl { get; set; }
    }
}
