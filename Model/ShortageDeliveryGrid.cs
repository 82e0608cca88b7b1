namespace Model
{
    /// <summary>ShortageDeliveryGrid: the values the BLL sets and reads on it.</summary>
    public class ShortageDeliveryGrid
    {

        public string BookType { get; set; }
        public string ExchangeCode { get; set; }
        public string Settlement { get; set; }
    }
}
