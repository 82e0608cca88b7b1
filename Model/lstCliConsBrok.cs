/*
 * Carries one record of codes, paired double rates and text fields as public auto-properties with
 * no behaviour. Each value is only what a caller assigns: strings default to null and doubles to
 * 0, so an unset rate cannot be told apart from a real zero.
 */
namespace Model
{
    public class lstCliConsBrok
    {
        public string OOWNCODE { get; set; }
        public string CEXCHANGE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        /// <summary>
        /// By name, the doubles from here to NCOMOPTMIN come in PERCENT/MIN pairs, but the class
        /// applies no link or limit between the two members of a pair.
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
        public double NCOMFUTPERCENT { get; set; }
        public double NCOMFUTMIN { get; set; }
        public double NCOMOPTPERCENT { get; set; }
        public double NCOMOPTMIN { get; set; }
        /// <summary>
        /// ONESIDE and DELIVERY are free strings, and no allowed values are checked here.
        /// </summary>
        public string ONESIDE { get; set; }
        public string DELIVERY { get; set; }
        public double nlotbrok { get; set; }
        public double nfarlotbrok { get; set; }
        public string ExchangeCode { get; set; }
        public string ConsBrokerageScheme { get; set; }
        public string ConsBrokerageSchemeCode { get; set; }
        /// <summary>
        /// The effective date is plain text, so no parsing or format check happens when it is set.
        /// </summary>
        public string ConsSchemeEffectiveDate { get; set; }
        public string ConsUDFClient1 { get; set; }
        public string ConsUDFClient2 { get; set; }
        public string ConsUDFClient3 { get; set; }
    }
}
