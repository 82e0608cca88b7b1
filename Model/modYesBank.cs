/*
 * Holds one record that mixes text, whole numbers, two dates, a double amount and a raw byte
 * array. Nothing ties one member to another.
 */
namespace Model
{
    /// <summary>modYesBank: the values the BLL sets and reads on it.</summary>
    public class modYesBank
    {
        public string ReturnValue { get; set; }
        public string CCORPORATIONCODE { get; set; }
        public string CFIRMCODE { get; set; }
        public string CPICKUPLOCATIONCODE { get; set; }
        public string NPICKUPPOINTCODE { get; set; }
        public string CPRODUCTCODE { get; set; }
        public string CPRODUCTDESCRIPTION { get; set; }
        public int NDEPOSITNUMBER { get; set; }
        /// <summary>
        /// DateTime is a value type, so both dates here read DateTime.MinValue (midnight, 1 January
        /// of year 1) when unset, never null.
        /// </summary>
        public System.DateTime DDEPOSITDATE { get; set; }
        public string CCHEQUENO { get; set; }
        public System.DateTime DREQUESTDATE { get; set; }
        /// <summary>
        /// A binary double, so decimal amounts may not be exact; adding 0.1 and 0.2 gives
        /// 0.30000000000000004.
        /// </summary>
        public double NINSTRUMENTAMOUNT { get; set; }
        public string CDRAWEEBANK { get; set; }
        public string CDRAWERDESCRIPTION { get; set; }
        public string CLOCATIONDESCRIPTION { get; set; }
        public string CDRAWEEACCTNO { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CBRCODE { get; set; }
        public string CACCOUNTNUMBER { get; set; }
        public string CCLIBANKCODE { get; set; }
        public string CLOCATIONNAME { get; set; }
        /// <summary>
        /// Null until assigned; the property stores the array reference itself, so later changes a
        /// caller makes to that array show through here.
        /// </summary>
        public byte[] image { get; set; }
        public string cVoucher { get; set; }
        public string cDescription { get; set; }
        public string Difference { get; set; }
        public string cVouchervalue { get; set; }
        public int CSTATUS { get; set; }
    }
}
