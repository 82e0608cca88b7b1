namespace Model
{
    /// <summary>CashEquivalentBalance: the values the BLL sets and reads on it.</summary>
    public class CashEquivalentBalance
    {
        public string CommExch { get; set; }
    }
}
