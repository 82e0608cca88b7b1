/*
 * Carries one client's bank-guarantee amounts and guarantee details as settable properties with no
 * behaviour.
 */
namespace Model
{
    public class BankGuarantee
    {
        public string CCLIENTCODE { get; set; }
        public double NBANKGUARANTEE { get; set; }
        public double NFDRVALUE { get; set; }
        public long BG_partycode { get; set; }
        /// <summary>
        /// BG_Category is nullable while BG_partycode is not, so an unassigned party code reads 0.
        /// </summary>
        public long? BG_Category { get; set; }
        /// <summary>
        /// Issue, margin and validity dates are strings, so no format is enforced here.
        /// </summary>
        public string BG_issueddate { get; set; }
        public string BG_margindate { get; set; }
        public string BG_SerialNo { get; set; }
        public string BG_Validity { get; set; }
        public string BG_Margin { get; set; }
        public string BG_Party { get; set; }
        public string BG_bank_guarantee_no { get; set; }
        public string BG_Qualified_Bank { get; set; }
    }
}
