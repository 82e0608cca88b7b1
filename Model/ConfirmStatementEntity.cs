namespace Model
{
    /// <summary>ConfirmStatementEntity: the values the BLL sets and reads on it.</summary>
    public class ConfirmStatementEntity
    {
        public string ClientCode { get; set; }
        public string ListOfTransactionEntity { get; set; }
        public string ListOfNotionalProfitLoss { get; set; }
    }
}
