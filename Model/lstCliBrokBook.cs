/*
 * Carries one record of string codes and double rates as public auto-properties with no logic, so
 * unset strings stay null and unset doubles stay 0.
 */
namespace Model
{
    public class lstCliBrokBook
    {
        public string OOWNCODE { get; set; }
        public string CEXCHANGE { get; set; }
        public string CBOOKTYPE { get; set; }
        public double NJOBBPERCENT { get; set; }
        public double NJOBBMIN { get; set; }
        public double nlotbrok { get; set; }
        public double nfarlotbrok { get; set; }
        /// <summary>
        /// ExchangeCode is kept apart from CEXCHANGE, and nothing here keeps the two in step.
        /// </summary>
        public string ExchangeCode { get; set; }
        public string Segment { get; set; }
        public string BrokerageSchCode { get; set; }
        public string EffectiveDate { get; set; }
        public string BrokerageSchemeName { get; set; }
    }
}
