/*
 * Holds one client's interest row: product, date, ledger balances, day count and interest figures,
 * followed by branch, family and other grouping codes with their names. All members are
 * independent auto-properties, so NINTEREST, NLEDBALANCE and nLedrunningbalance hold only what the
 * caller stores.
 */
using System;

namespace Model
{
    /// <summary>tblInterestCalculation: the values the BLL sets and reads on it.</summary>
    public class tblInterestCalculation
    {
        public string CCLIENTCODE { get; set; }
        public int NPRODUCTCODE { get; set; }
        /// <summary>
        /// This date is non-nullable, so an unset value reads DateTime.MinValue.
        /// </summary>
        public DateTime DTRANDATE { get; set; }
        /// <summary>
        /// Debit and credit balances are separate doubles, and NLEDBALANCE is not computed from
        /// NDRLEDBALANCE and NCRLEDBALANCE.
        /// </summary>
        public double NDRLEDBALANCE { get; set; }
        public double NCRLEDBALANCE { get; set; }
        public double NLEDBALANCE { get; set; }
        /// <summary>
        /// NNOOFDAYS is a double, so a fractional count such as 0.5 is stored as given.
        /// </summary>
        public double NNOOFDAYS { get; set; }
        /// <summary>
        /// Charge and credit interest are separate members, and NINTEREST is not their difference
        /// unless a caller sets it that way.
        /// </summary>
        public double NCHARGEINTEREST { get; set; }
        public double NCREDITINTEREST { get; set; }
        public double NINTEREST { get; set; }
        public double NACTUALLEDGERDEBIT { get; set; }
        public double NACTUALLEDGERCREDIT { get; set; }
        public double NPAYSTOPDEBIT { get; set; }
        public double NPAYSTOPCREDIT { get; set; }
        public double NEPICREDIT { get; set; }
        public double NCOLLATERALCREDIT { get; set; }
        public double NMARGINDEBIT { get; set; }
        public double NPLEDGESTOCKCREDIT { get; set; }
        public double NEPIDEBIT { get; set; }
        public double NACTUALLEDBALANCE { get; set; }
        public double NPLEDGETSTOCK { get; set; }
        public double nLedrunningbalance { get; set; }
        /// <summary>
        /// Grouping codes here drop the C prefix used in sibling models, as with BRCODE and FAMILY
        /// versus CBRCODE and CFAMILY, so mapping members by identical names finds no match.
        /// </summary>
        public string BRCODE { get; set; }
        public string Cbranchname { get; set; }
        public string FAMILY { get; set; }
        public string Cfamilyname { get; set; }
        public string FIBSACCT { get; set; }
        public string SUBFAMILY { get; set; }
        public string SUBCODE { get; set; }
        public string CTERMCODE { get; set; }
        public string DEALERCODE { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        /// <summary>
        /// From here, each hierarchy level is a code string followed by its name string, and the
        /// two are stored independently.
        /// </summary>
        public string Crocode { get; set; }
        public string Croname { get; set; }
        public string Czocode { get; set; }
        public string Czoname { get; set; }
        public string Csubfamilyname { get; set; }
        public string Cdealername { get; set; }
        public string Cteamleadername { get; set; }
        public string Cintroducername { get; set; }
        public string Crelationshipname { get; set; }
        public string Cnationalheadcode { get; set; }
        public string Cnationalheadname { get; set; }
        public string Cregionalheadcode { get; set; }
        public string Cregionalheadname { get; set; }
        public string Cregionalmanagercode { get; set; }
        public string Cregionalmanagername { get; set; }
        public string Careamanagercode { get; set; }
        public string Careamanagername { get; set; }
        public string Cbranchmanagercode { get; set; }
        public string Cbranchmanagername { get; set; }
        public string Cclusterheadcode { get; set; }
        public string Cclusterheadname { get; set; }
        public string Cteammanagercode { get; set; }
        public string Cteammanagername { get; set; }
    }
}
