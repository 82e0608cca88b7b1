namespace Model
{
    /// <summary>GetSourceDeliveryBrokerageBrowse: the values the BLL sets and reads on it.</summary>
    public class GetSourceDeliveryBrokerageBrowse
    {
        public string NORDERSOURCE { get; set; }
    }
}
