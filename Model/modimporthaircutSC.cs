namespace Model
{
    /// <summary>modimporthaircutSC: the values the BLL sets and reads on it.</summary>
    public class modimporthaircutSC
    {
        public string CSCRIPCODE { get; set; }
        public string CISINCODE { get; set; }
        public double NVALFACTOR { get; set; }
        public double NHAIRCUT { get; set; }
        public string CSTKCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CRECORDFOUND { get; set; }
        public double nElmrate { get; set; }
    }
}
