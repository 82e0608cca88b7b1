/*
 * Holds one client ledger row with client and firm addresses, three firm balances, the period, and
 * a transaction's invest, withdrawal and balance values. There is no logic, so BALVALUE is not
 * computed from INVEST and WITHDRAWAL here.
 */
using System;

namespace Model
{
    public class getNBFCLedgerDtl
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string ADDRESS1 { get; set; }
        public string ADDRESS2 { get; set; }
        public string ADDRESS3 { get; set; }
        public string CITY { get; set; }
        public string CSTATE { get; set; }
        public string COUNTRY { get; set; }
        public double NFIRM1BAL { get; set; }
        public double NFIRM2BAL { get; set; }
        public double NFIRM3BAL { get; set; }
        public string FIRMNAME { get; set; }
        public string ADD1 { get; set; }
        public string ADD2 { get; set; }
        public string ADD3 { get; set; }
        public string ADD4 { get; set; }
        public string PANACNO { get; set; }
        public string CLTACNO { get; set; }
        public string SETTNO { get; set; }
        public string CLTACNAME { get; set; }
        public string DESCRIPTION { get; set; }
        public string NSEPSET { get; set; }
        /// <summary>
        /// All dates in this row are non-nullable, so unset ones read DateTime.MinValue; nothing
        /// checks that FROMPERIOD comes before TOPERIOD.
        /// </summary>
        public DateTime FROMPERIOD { get; set; }
        public DateTime TOPERIOD { get; set; }
        public DateTime TRANSDATE { get; set; }
        public double INVEST { get; set; }
        public double WITHDRAWAL { get; set; }
        public double BALVALUE { get; set; }
        public string SEBITURNONO { get; set; }
        /// <summary>
        /// The rate fields, including their 1 variants, are strings, so no number is parsed or
        /// range checked.
        /// </summary>
        public string INTCONTRATE { get; set; }
        public string SERVICERATE { get; set; }
        public string CLTTYPE { get; set; }
        public string REFCODE { get; set; }
        public string REFBRANCH { get; set; }
        public string INTCONTRATE1 { get; set; }
        public string SERVICERATE1 { get; set; }
        public string CLIENTREFNO { get; set; }
        /// <summary>
        /// ISNRIFLAG is a string, so any text is accepted, not only a yes or no value.
        /// </summary>
        public string ISNRIFLAG { get; set; }
        public DateTime CONFDATE { get; set; }
        public DateTime PAODATE { get; set; }
    }
}
