namespace Model
{
    /// <summary>RegdoffoceandbranchDetails: the values the BLL sets and reads on it.</summary>
    public class RegdoffoceandbranchDetails
    {
        public string CBRANCHCODE { get; set; }
        public string CADDRESS { get; set; }
        public string CAUTHORIZEDPERSON { get; set; }
        public string CDESIGNATION { get; set; }
        public string CLEASEDRENTEDOROWNED { get; set; }
        public double NNOOFTERMINALS { get; set; }
        public double NBRTURNOVER { get; set; }
    }
}
