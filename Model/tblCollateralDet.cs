/*
 * Carries one collateral detail row almost entirely as strings: dates, rates and margin figures
 * are text, and only NESTVALUE is a double. Any arithmetic on the other figures therefore has to
 * parse the text first.
 */
namespace Model
{
    public class tblCollateralDet
    {
        public string ClientCode { get; set; }
        public string ISSUEBANK { get; set; }
        public string INSTRUMENTTYPE { get; set; }
        /// <summary>
        /// EXCHCODE and ExchangeCode are two unrelated members, so assigning one leaves the other
        /// null.
        /// </summary>
        public string EXCHCODE { get; set; }
        public string INSTNUMBER { get; set; }
        /// <summary>
        /// These dates are held as text, so they compare and sort as strings, not in calendar
        /// order.
        /// </summary>
        public string EXPIRYDATE { get; set; }
        public string COLRECDATE { get; set; }
        /// <summary>
        /// NESTVALUE is the only double in the class and reads 0 until set.
        /// </summary>
        public double NESTVALUE { get; set; }
        public string Bifdate { get; set; }
        public string Clscode { get; set; }
        public string ExchangeCode { get; set; }
        public string DepType { get; set; }
        public string SecCode { get; set; }
        public string NoInDlvry { get; set; }
        /// <summary>
        /// Rate and margin members are strings: a value like "12.5" stays text until parsed, and an
        /// unset one is null, not 0.
        /// </summary>
        public string LtpScrip { get; set; }
        public string ScripValue { get; set; }
        public string MarginValue { get; set; }
        public string Margin { get; set; }
        public string LeadmarginAppliedValue { get; set; }
        public string ClearMarVal { get; set; }
        public string EntryOffMin { get; set; }
        public string VarMarginValue { get; set; }
        public string ELMargin { get; set; }
        public string FixedLoanMarginValue { get; set; }
        public string FixedLoanMargin { get; set; }
        public string LowValueMarginValue { get; set; }
        public string LowValueMargin { get; set; }
        public string VarMargin { get; set; }
        public string LongvarmarginValue { get; set; }
        public string AdditionalMarginReal { get; set; }
        public string CollateralScrip { get; set; }
        public string CollateralSeries { get; set; }
        public string Datasource { get; set; }
        public string Datavalues { get; set; }
        public string ColSrnKey { get; set; }
        public string dMinHcuttapl { get; set; }
        public string bAPPLMIN { get; set; }
        public string ISIN { get; set; }
        public string ScripType { get; set; }
        public string issuer { get; set; }
    }
}
