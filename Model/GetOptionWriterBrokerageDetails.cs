namespace Model
{
    /// <summary>GetOptionWriterBrokerageDetails: the values the BLL sets and reads on it.</summary>
    public class GetOptionWriterBrokerageDetails
    {
        public string BROKCODE { get; set; }
        public double STARTS { get; set; }
        public double ENDRS { get; set; }
        public double BROKRATE { get; set; }
        public string BROKRS { get; set; }
        public string ROWID { get; set; }
    }
}
