/*
 * Pairs a bank name with its code for lookups.
 */
namespace Model
{
    public class BankNameDetalis
    {
        public string BankName { get; set; }
        public string BankCode { get; set; }
    }
}
