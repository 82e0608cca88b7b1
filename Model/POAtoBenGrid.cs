namespace Model
{
    /// <summary>POAtoBenGrid: the values the BLL sets and reads on it.</summary>
    public class POAtoBenGrid
    {

        public string CCLIENTNAME { get; set; }
        public string CDPCODE { get; set; }
        public string CDPID { get; set; }
        public string CISINCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public double NSTKPICKUP { get; set; }
    }
}
