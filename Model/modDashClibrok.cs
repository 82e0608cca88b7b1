/*
 * Holds a client's brokerage settings for an exchange, together with scheme details and ten
 * user-defined slots. Rates are doubles and all other values are strings, with no logic attached.
 */
namespace Model
{
    public class modDashClibrok
    {
        public string OOWNCODE { get; set; }
        public string CEXCHANGE { get; set; }
        /// <summary>
        /// Percent and minimum values come in pairs per segment; nothing here applies a minimum to
        /// a percent.
        /// </summary>
        public double NJOBBPERCENT { get; set; }
        public double NJOBBMIN { get; set; }
        public double NDELPERCENT { get; set; }
        public double NDELMIN { get; set; }
        public double NFUTPERCENT { get; set; }
        public double NFUTMIN { get; set; }
        public double NOPTPERCENT { get; set; }
        public double NOPTMIN { get; set; }
        public double NCURFUTPERCENT { get; set; }
        public double NCURFUTMIN { get; set; }
        public double NCUROPTPERCENT { get; set; }
        public double NCUROPTMIN { get; set; }
        /// <summary>
        /// ONESIDE and DELIVERY are strings, so any value is accepted.
        /// </summary>
        public string ONESIDE { get; set; }
        public string DELIVERY { get; set; }
        public double nlotbrok { get; set; }
        public double nfarlotbrok { get; set; }
        public string ExchangeCode { get; set; }
        public string BrokerageScheme { get; set; }
        public string BrokerageSchemeCode { get; set; }
        public string SchemeEffectiveDate { get; set; }
        /// <summary>
        /// UDFClient1 to UDFClient10 are free string slots with no fixed meaning in this class.
        /// </summary>
        public string UDFClient1 { get; set; }
        public string UDFClient2 { get; set; }
        public string UDFClient3 { get; set; }
        public string UDFClient4 { get; set; }
        public string UDFClient5 { get; set; }
        public string UDFClient6 { get; set; }
        public string UDFClient7 { get; set; }
        public string UDFClient8 { get; set; }
        public string UDFClient9 { get; set; }
        public string UDFClient10 { get; set; }
    }
}
