/*
 * Carries one transaction type as the string TrType, which is null until set.
 */
namespace Model
{
    public class GetTransactionType
    {
        public string TrType { get; set; }
    }
}
