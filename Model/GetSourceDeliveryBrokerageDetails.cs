/*
 * Holds one detail row for an order source as settable properties with no checks. It has a STARTS
 * and ENDRS pair, BROKRATE with BROKRS, DSQUARE with DSQRS, and a ROWID string.
 */
namespace Model
{
    /// <summary>GetSourceDeliveryBrokerageDetails: the values the BLL sets and reads on it.</summary>
    public class GetSourceDeliveryBrokerageDetails
    {
        public double NORDERSOURCE { get; set; }
        public string BROKCODE { get; set; }
        public string CDEVICE { get; set; }
        public double STARTS { get; set; }
        public double ENDRS { get; set; }
        public double BROKRATE { get; set; }
        public string BROKRS { get; set; }
        public double DSQUARE { get; set; }
        public string DSQRS { get; set; }
        public string ROWID { get; set; }
    }
}
