/*
 * Holds one row of values as plain auto-properties with no logic or checks. Debit and credit
 * measures appear as plain and FINAL pairs, and many measures also have an EX counterpart. None of
 * them is computed here, so any totals, differences or error values are exactly what the filling
 * code assigns. Numbers are doubles that default to zero, and TRANSACTIONDATE defaults to
 * DateTime.MinValue.
 */
using System;

namespace Model
{
    public class ExchObligation
    {
        public string TABLENAME { get; set; }
        public string EXCHOPERATION { get; set; }
        public string EXCHCODE { get; set; }
        public string BOOKTYPECODE { get; set; }
        public string BOOKTYPE { get; set; }
        public double SETTLEMENT { get; set; }
        public DateTime TRANSACTIONDATE { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string SCRIPCODE { get; set; }
        public string SCRIPNAME { get; set; }
        /// <summary>
        /// DRVALUE and FINALDRVALUE are separate stored values; nothing here derives one from the
        /// other.
        /// </summary>
        public double DRQUANTITY { get; set; }
        public double DRVALUE { get; set; }
        public double FINALDRVALUE { get; set; }
        /// <summary>
        /// The credit side repeats the debit pattern with CRQUANTITY, CRVALUE and FINALCRVALUE.
        /// </summary>
        public double CRQUANTITY { get; set; }
        public double CRVALUE { get; set; }
        public double FINALCRVALUE { get; set; }
        public double OUTSTANDINGQTY { get; set; }
        public double HAVALARATE { get; set; }
        public double NETVALUE_AT_STDRATE { get; set; }
        public double BALANCEQTY { get; set; }
        public double NETVALUE { get; set; }
        public double FINALNETVALUE { get; set; }
        /// <summary>
        /// STANDARDDIFF, NETPAYREC and FINALNETPAYREC are stored as assigned, not computed from the
        /// net values above.
        /// </summary>
        public double STANDARDDIFF { get; set; }
        public double NETPAYREC { get; set; }
        public double FINALNETPAYREC { get; set; }
        public double EXOBLIGATION { get; set; }
        public double ERROR { get; set; }
        public string CFAMILY { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public double NCLIENTPURCHASE { get; set; }
        public double NCLIENTSALESVALUE { get; set; }
        public double NEXPURCHASE { get; set; }
        public double NEXSALES { get; set; }
        /// <summary>
        /// NDIFFERENCE is not calculated from the purchase and sales values; it holds only what a
        /// caller sets.
        /// </summary>
        public double NDIFFERENCE { get; set; }
        /// <summary>
        /// The quantities come as four OUR values and four matching EX values; NQTYERROR is stored
        /// separately rather than derived from them.
        /// </summary>
        public double NOURHDDRQTY { get; set; }
        public double NOURCUSTDRQTY { get; set; }
        public double NOURHDCRQTY { get; set; }
        public double NOURCUSTCRQTY { get; set; }
        public double NEXHDDRQTY { get; set; }
        public double NEXCUSTDRQTY { get; set; }
        public double NEXHDCRQTY { get; set; }
        public double NEXCUSTCRQTY { get; set; }
        public double NQTYERROR { get; set; }
        /// <summary>
        /// These three string values use mixed-case names, unlike the rest of the class.
        /// </summary>
        public string cBsecode { get; set; }
        public string cNseseries { get; set; }
        public string cNseSymbol { get; set; }
    }
}
