/*
 * Holds an owner code, an account, StartDate and EndDate, and a transaction type as plain
 * properties.
 */
using System;

namespace Model
{
    public class DeleteBankRecoDetSc
    {
        public string Oowncode { get; set; }
        public string Fibsacct { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string TransactionType { get; set; }
    }
}
