namespace Model
{
    /// <summary>modPayReq: the values the BLL sets and reads on it.</summary>
    public class modPayReq
    {
        public string Imagefile { get; set; }

    }
}
