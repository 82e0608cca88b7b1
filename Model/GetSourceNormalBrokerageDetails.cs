namespace Model
{
    /// <summary>GetSourceNormalBrokerageDetails: the values the BLL sets and reads on it.</summary>
    public class GetSourceNormalBrokerageDetails
    {
        public string NORDERSOURCE { get; set; }
        public string BROKCODE { get; set; }
        public string CDEVICE { get; set; }
        public string STARTS { get; set; }
        public string ENDRS { get; set; }
        public string BROKRATE { get; set; }
        public string BROKRS { get; set; }
        public string DSQUARE { get; set; }
        public string DSQRS { get; set; }
        public string VSQUARE { get; set; }
        public string VSQAURERS { get; set; }
        public string OPENPOS { get; set; }
        public string OPPOSRS { get; set; }
        public string ROWID { get; set; }
    }
}
