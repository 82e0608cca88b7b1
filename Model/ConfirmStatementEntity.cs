namespace Model
{
    /// <summary>ConfirmStatementEntity: the values the BLL sets and reads on it.</summary>
    public class ConfirmStatementEntity
    {
        public string ClientCode { get; set; }
        public System.Collections.Generic.List<TransactionEntity> ListOfTransactionEntity { get; set; }
        public System.Collections.Generic.List<NotionalProfitLossDerEntity> ListOfNotionalProfitLoss { get; set; }
    }
}
