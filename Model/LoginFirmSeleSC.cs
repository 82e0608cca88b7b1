/*
 * Holds one firm selection row as string properties: year, firm, service, exchange segment, codes,
 * DP details and address. There are no checks, and any unset value stays null.
 */
namespace Model
{
    public class LoginFirmSeleSC
    {
        public string fayear { get; set; }
        public string cfirmname { get; set; }
        public string cservicename { get; set; }
        public string fayearService { get; set; }
        public string Exchseg { get; set; }
        public string CPcode { get; set; }
        public string Pan { get; set; }
        public string DpTypeS { get; set; }
        public string DpId { get; set; }
        public string DpName { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public string City { get; set; }
        public string Pincode { get; set; }
        public string State { get; set; }
        public string Country { get; set; }
        public string CBillFlag { get; set; }
        public string ActCode { get; set; }
        /// <summary>
        /// This is kept as a string, so any date in it is not parsed here.
        /// </summary>
        public string TradingEnableDateTo { get; set; }
    }
}
