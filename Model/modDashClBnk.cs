/*
 * Holds one client bank account row as string properties only.
 */
namespace Model
{
    public class modDashClBnk
    {
        public string CBANKCODE { get; set; }
        public string CBANKNAME { get; set; }
        public string CACCOUNTNUMBER { get; set; }
        public string CBANKACCOUNTTYPE { get; set; }
        public string CIFSICODE { get; set; }
        public string CDEFAULT { get; set; }
        public string CPOWEROFATTORNEY { get; set; }
        public string CNACHNO { get; set; }
        public string CMICRBANKCODE { get; set; }
        public string CCHEQUEPRINTNAME { get; set; }
        /// <summary>
        /// This second set of bank properties sits beside the upper-case set, and nothing copies
        /// values between the two sets.
        /// </summary>
        public string UCCCode { get; set; }
        public string BankName { get; set; }
        public string BankAccount { get; set; }
        public string BankAccountType { get; set; }
        public string BankIfscCode { get; set; }
        public string BankMicr { get; set; }
    }
}
