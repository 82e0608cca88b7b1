namespace Model
{
    /// <summary>NotionalTransferSC: the values the BLL sets and reads on it.</summary>
    public class NotionalTransferSC
    {
        public string CISINCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public double NQUANTITY { get; set; }
        public double NSERIAL { get; set; }
        public double NSERNUM { get; set; }
        public string CPREFIX { get; set; }
    }
}
