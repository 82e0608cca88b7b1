/*
 * Holds a bank change as matching NEW and OLD sets. Each set has a bank code, name, account,
 * account type, branch code, MICR code, IFSC code, cheque name and name as per response.
 * CINDICATION and CDEFAULTBANK are held alongside them.
 */
namespace Model
{
    /// <summary>REKYCBankDetails: the values the BLL sets and reads on it.</summary>
    public class REKYCBankDetails
    {
        public string CNEWBANKCODE { get; set; }
        public string CNEWBANKNAME { get; set; }
        public string CNEWBANKACC { get; set; }
        public string CNEWBANKACCTYPE { get; set; }
        public string CNEWBRANCHCODE { get; set; }
        public string CNEWBRANCHMICRCODE { get; set; }
        public string CNEWIFSCCODE { get; set; }
        public string CNEWCHEQUENAME { get; set; }
        public string CNEWNAMEASPERRESPONCE { get; set; }
        /// <summary>
        /// CINDICATION and CDEFAULTBANK are strings, so their accepted values are not fixed here.
        /// </summary>
        public string CINDICATION { get; set; }
        public string CDEFAULTBANK { get; set; }
        public string COLDBANKCODE { get; set; }
        public string COLDBANKNAME { get; set; }
        public string COLDBANKACC { get; set; }
        public string COLDBANKACCTYPE { get; set; }
        /// <summary>
        /// The old branch code is COldBRANCHCODE, in mixed case unlike its NEW partner, so it must
        /// be spelled exactly that way.
        /// </summary>
        public string COldBRANCHCODE { get; set; }
        public string COLDBRANCHMICRCODE { get; set; }
        public string COLDIFSCCODE { get; set; }
        public string COLDCHEQUENAME { get; set; }
        public string COLDNAMEASPERRESPONCE { get; set; }
    }
}
