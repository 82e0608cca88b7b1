namespace Model
{
    /// <summary>BOOKDUALLTP: the values the BLL sets and reads on it.</summary>
    public class BOOKDUALLTP
    {
        public string CSYMBOL { get; set; }
        public string CSERIES { get; set; }
        public double CLTP { get; set; }
    }
}
