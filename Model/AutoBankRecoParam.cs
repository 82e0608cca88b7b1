/*
 * Carries one bank code, its name and a debit flag that is false by default.
 */
namespace Model
{
    public class AutoBankRecoParam
    {
        public string cashBankCode { get; set; }
        public string BankName { get; set; }
        public bool isDebit { get; set; }
    }
}
