/*
 * Holds one row of an e-mail log grid: client, contact and e-mail fields, subject, send status and
 * SMS fields. It also carries bill-to details, company, menu, settlement, firm and transaction
 * date text.
 */
namespace Model
{
    public class EmailLogGrid
    {
        public string CCLIENTCODE { get; set; }
        public string CNAME1 { get; set; }
        public string CCONTACTPERSON1 { get; set; }
        public string CEMAILID1 { get; set; }
        public string Subject { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CSENDSTATUS { get; set; }
        public string OptionName { get; set; }
        public string CMOBILE { get; set; }
        public string CSMSMESSAGE { get; set; }
        public string CSENDSMS { get; set; }
        /// <summary>
        /// billtoclcode is the only non-string member, an int that reads 0 until set.
        /// TransactionDate and Settlementno are strings in this type.
        /// </summary>
        public int billtoclcode { get; set; }
        public string email { get; set; }
        public string billtoname { get; set; }
        public string freezestatus { get; set; }
        public string Companyname { get; set; }
        public string Menucode { get; set; }
        public string Settlementno { get; set; }
        public string Firm { get; set; }
        public string EmailID { get; set; }
        public string TransactionDate { get; set; }
        public string Emailent { get; set; }
    }
}
