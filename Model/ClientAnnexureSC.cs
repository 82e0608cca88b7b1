/*
 * Holds one numbered row of a client annexure with identity, contact, bank and proof details.
 */
namespace Model
{
    public class ClientAnnexureSC
    {
        public int NSERIALNO { get; set; }
        public string CLIENTCODE { get; set; }
        public string CLIENTNAME { get; set; }
        /// <summary>
        /// AGREEMENTDATE and DATEOFBIRTH are strings, so they carry whatever text format they are
        /// filled with. NSERIALNO is the only numeric field.
        /// </summary>
        public string AGREEMENTDATE { get; set; }
        public string REFERRED { get; set; }
        public string ADDRESS { get; set; }
        public string TELEPHONE1 { get; set; }
        public string MOBILE { get; set; }
        public string FAX { get; set; }
        public string EMAIL { get; set; }
        public string DATEOFBIRTH { get; set; }
        public string BANKACCOUNTNUMBER { get; set; }
        public string BANKNAME { get; set; }
        public string BANKBRANCH { get; set; }
        public string PROOF { get; set; }
        public string IDENTITYNO { get; set; }
    }
}
