namespace Model
{
    /// <summary>GetSourceDeliveryBrokerageDetails: the values the BLL sets and reads on it.</summary>
    public class GetSourceDeliveryBrokerageDetails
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
        public string ROWID { get; set; }
    }
}
