namespace Model
{
    /// <summary>ImportExtBrankSC: the values the BLL sets and reads on it.</summary>
    public class ImportExtBrankSC
    {
        public string CCLIENTCODE { get; set; }
        public string CTRANSACTIONID { get; set; }
        public string DTRANSACTIONDATE { get; set; }
        public double NAMOUNT { get; set; }
        public string CBANKCODE { get; set; }
        public double NREFERENCENUMBER { get; set; }
        public string CTERMINALCODE { get; set; }
        public string CRECORDPROCESSED { get; set; }
    }
}
