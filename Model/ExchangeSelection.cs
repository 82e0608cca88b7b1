namespace Model
{
    /// <summary>ExchangeSelection: the values the BLL sets and reads on it.</summary>
    public class ExchangeSelection
    {
        public string EXCHANGE { get; set; }
    }
}
