namespace Model
{
    /// <summary>
    /// Holds stamp, broker, charge and company codes with their descriptions and CCHARGEON as
    /// strings, plus the int NROWNUMBER. There is no logic.
    /// </summary>
    public class GetCommoditySpecific
    {
        public string CSTAMPCODE { get; set; }
        public string BROKCODE { get; set; }
        public string BROKNAME { get; set; }
        public string CHARGECODE { get; set; }
        public string CSTAMPDESC { get; set; }
        public string CCOMPCODE { get; set; }
        public string CCOMPNAME { get; set; }
        public string CDESCRIPTION { get; set; }
        public string CCHARGEON { get; set; }
        public int NROWNUMBER { get; set; }
    }
}
