/*
 * Carries bank master fields together with an account holder's three name parts, all as
 * independent strings.
 */
namespace Model
{
    public class BankMasterDetailSC
    {
        public string CBankCode { get; set; }
        public string CBankName { get; set; }
        public string CBankMICRNo { get; set; }
        public string CBankaccno { get; set; }
        public string Cbankacctypecode { get; set; }
        public string CIfsccode { get; set; }
        public string Cfirstname { get; set; }
        public string Cmiddlename { get; set; }
        public string Clastname { get; set; }
        /// <summary>
        /// BankCode and BankName are separate from CBankCode and CBankName, and nothing here copies
        /// one pair into the other.
        /// </summary>
        public string BankCode { get; set; }
        public string BankName { get; set; }
    }
}
