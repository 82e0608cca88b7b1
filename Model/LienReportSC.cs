/*
 * Carries one row of a lien report as a flat set of settable properties. Client and hierarchy
 * codes are strings, balance and margin figures are doubles, references, dates and bank details
 * are strings, and there is one integer product code. No member computes or checks anything, so
 * any relation between the figures is left to whoever fills the row.
 */
namespace Model
{
    /// <summary>LienReportSC: the values the BLL sets and reads on it.</summary>
    public class LienReportSC
    {
        public string OOWNCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CTERMCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        /// <summary>
        /// Numeric fields are doubles, so an unset figure reads as 0 and cannot be told apart from
        /// a real zero balance.
        /// </summary>
        public double NLEDGERBALANCE { get; set; }
        public double PROJBALANCE { get; set; }
        /// <summary>
        /// Expiry and block dates are kept as strings, not DateTime, so their format is whatever
        /// the setter supplies, and date arithmetic needs parsing first.
        /// </summary>
        public string CTAWEXPIRYDATE { get; set; }
        public string CTAWREFERENCENUMBER { get; set; }
        public string CEBBSREFERENCENUMBER { get; set; }
        public string CEBBSBLOCKDATE { get; set; }
        public string CCURRENCYCODE { get; set; }
        public string CBANKACCOUNTNUMBER { get; set; }
        public double NETFIGURE { get; set; }
        public double NAMOUNTBLOCKED { get; set; }
        public double NMTMPROLOSS { get; set; }
        public double NPREMIUM { get; set; }
        public double NCHARGES { get; set; }
        public double NTOTALMARGIN { get; set; }
        public double NTOTALSTOCKVALUE { get; set; }
        /// <summary>
        /// This is the only int field, and it reads 0 when not set.
        /// </summary>
        public int NPRODUCTCODE { get; set; }
        public double nPeakmargin { get; set; }
        public double NRELEASE { get; set; }
        public double NMARGINBALANCE { get; set; }
        public string BANKBRANCHCODE { get; set; }
        public string BANKNAME { get; set; }
        public string ACNUMBER { get; set; }
        public double NT2LEDGERBALANCE { get; set; }
        public double NT2MARGINBALANCE { get; set; }
        public double NT1LEDGERBALANCE { get; set; }
        public double NT1MARGINBALANCE { get; set; }
        public double PROJ1BALANCE { get; set; }
        public double NPREVBALANCE { get; set; }
        public double NTDAYBALANCE { get; set; }
        public double NTPLUS1DAYBALANCE { get; set; }
        public double NTPLUS2DAYBALANCE { get; set; }
        public double NTPLUS1NSEFDAYBALANCE { get; set; }
        public double NTPLUS1NSECDAYBALANCE { get; set; }
        public double NTPLUS1MARNSEFOBALANCE { get; set; }
        public double NTPLUS1MARNSECFOBALANCE { get; set; }
        public double NPICKUPDRBALANCE { get; set; }
        public double NPICKUPCRBALANCE { get; set; }
        public string CDEFAULTEXCHANGE { get; set; }
    }
}
