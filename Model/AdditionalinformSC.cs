/*
 * Holds one additional-information record, made up of holder and serial number plus identity and
 * address text, as plain properties with no validation.
 */
namespace Model
{
    public class AdditionalinformSC
    {
        /// <summary>
        /// Holder and serial number are ints, so an unset record reads as holder 0, serial 0 rather
        /// than null.
        /// </summary>
        public int CHOLDER { get; set; }
        public int CSRNO { get; set; }
        public string CUPDATECD { get; set; }
        public string CUIDDIN { get; set; }
        public string CPANNO { get; set; }
        public string CNAME { get; set; }
        public string CRELATION { get; set; }
        public string CPOLITICALCON { get; set; }
        public string CIDPROOF { get; set; }
        public string CADDRESS1 { get; set; }
        public string CADDRESS2 { get; set; }
        public string CADDRESS3 { get; set; }
        public string CCOUNTRY { get; set; }
        public string CSTATE { get; set; }
        public string CCITY { get; set; }
        public string CPINCODE { get; set; }
    }
}
