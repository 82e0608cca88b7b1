/*
 * Carries one report row per client as settable properties: identifier strings, flag strings kept
 * as text rather than bool, a ledger balance and a row number. It has no behaviour of its own.
 */
namespace Model
{
    /// <summary>ModJavellianWMSReport: the values the BLL sets and reads on it.</summary>
    public class ModJavellianWMSReport
    {
        public string CCLIENTCODE { get; set; }
        public string CTERMCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CFAMILYCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CTEAMLEADERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CDEALERCODE { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CINTERNALCODE { get; set; }
        public string CDPID { get; set; }
        public string CDPCODE { get; set; }
        /// <summary>
        /// A string rather than a bool, so whatever value the caller stores is kept as given and
        /// reading it is a plain string test.
        /// </summary>
        public string CDPWMSFLAG { get; set; }
        public string CBANKACNUMBER { get; set; }
        public string CBANKWMSFLAG { get; set; }
        public string C2OR3INONE { get; set; }
        public double NLEDBAL { get; set; }
        /// <summary>
        /// A double, so it accepts fractional values, and nothing here keeps it unique or ordered.
        /// </summary>
        public double NROWNUM { get; set; }
    }
}
