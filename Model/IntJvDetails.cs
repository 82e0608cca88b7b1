/*
 * Carries one client row with hierarchy and location codes and many double interest figures, none
 * of which is computed here.
 */
namespace Model
{
    /// <summary>IntJvDetails: the values the BLL sets and reads on it.</summary>
    public class IntJvDetails
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CTERMCODE { get; set; }
        public string CLOCATIONCODE { get; set; }
        /// <summary>
        /// Each interest figure is stored on its own; for example, setting NMARGININTEREST to 50
        /// and NSPANINTEREST to 20 leaves NTOTALINTEREST at 0.
        /// </summary>
        public double NMARGININTEREST { get; set; }
        public double NTOTALINTEREST { get; set; }
        public double NNORMALINTEREST { get; set; }
        public double NMTFINTEREST { get; set; }
        public double NSPANINTEREST { get; set; }
        /// <summary>
        /// nCreditInterest is spelled in mixed case, unlike its neighbours, and C# property names
        /// are case-sensitive.
        /// </summary>
        public double nCreditInterest { get; set; }
        public double NCHARGEINTEREST { get; set; }
        public double NMTFCHARGEINTEREST { get; set; }
        /// <summary>
        /// The NTOTAL group and the NCURRENT group below hold further separate figures, so a caller
        /// filling the totals must set each one.
        /// </summary>
        public double NTOTALSUMINTEREST { get; set; }
        public double NTOTALMTFINTEREST { get; set; }
        public double NTOTALMARGININTEREST { get; set; }
        public double NTOTALNORMALINTEREST { get; set; }
        public double NCURRENTMTFINTEREST { get; set; }
        public double NCURRENTSPANINTEREST { get; set; }
        public double NCURRENTCREDITINTEREST { get; set; }
        public double NCURRENTNORMALINTEREST { get; set; }
    }
}
