/*
 * Holds ageing figures and per-client, per-scrip stock details in one wide mutable row with no
 * logic. The amount columns from AG through PK are decimal. The stock and valuation figures from
 * NMAINDPTRANSACTIONNO onward are double, so arithmetic that mixes the two needs an explicit cast.
 * Dates are non-nullable DateTime, so an unset TRANDATE, UPTO or DDTOFTRAN reads DateTime.MinValue
 * rather than null.
 */
using System;

namespace Model
{
    /// <summary>CuspaAgeingSC: the values the BLL sets and reads on it.</summary>
    public class CuspaAgeingSC
    {
        public string AGEING { get; set; }
        /// <summary>
        /// AGEINGNO and AGEINGNONEW are separate ints. Setting one leaves the other unchanged, at 0
        /// by default.
        /// </summary>
        public int AGEINGNO { get; set; }
        public int AGEINGNONEW { get; set; }
        public decimal AMOUNT { get; set; }
        public string CLCODE { get; set; }
        public string CLNAME { get; set; }
        /// <summary>
        /// ISNAMETEXTCODE is a bool that defaults to false.
        /// </summary>
        public bool ISNAMETEXTCODE { get; set; }
        public int OPENDAYS { get; set; }
        public string PHONE { get; set; }
        public DateTime TRANDATE { get; set; }
        public string TYPE { get; set; }
        public DateTime UPTO { get; set; }
        /// <summary>
        /// Each decimal column from here to PK starts at 0, so a column that is never assigned adds
        /// in as zero instead of failing.
        /// </summary>
        public decimal AG { get; set; }
        public decimal BGT { get; set; }
        public decimal CO { get; set; }
        public decimal DO { get; set; }
        public decimal FD { get; set; }
        public decimal GT { get; set; }
        public decimal JP { get; set; }
        public decimal LT { get; set; }
        public decimal PD { get; set; }
        public decimal SC { get; set; }
        public decimal SG { get; set; }
        public decimal SK { get; set; }
        public decimal SP { get; set; }
        /// <summary>
        /// TAMT is stored, not computed. The class does not total the other decimal columns into
        /// it, so a caller must set it.
        /// </summary>
        public decimal TAMT { get; set; }
        public decimal WF { get; set; }
        public decimal AX { get; set; }
        public decimal LW { get; set; }
        public decimal ZW { get; set; }
        public decimal PU { get; set; }
        public decimal PZ { get; set; }
        public decimal PY { get; set; }
        public decimal IB { get; set; }
        public decimal IC { get; set; }
        public decimal ID { get; set; }
        public decimal AS { get; set; }
        public decimal AT { get; set; }
        public decimal MK { get; set; }
        public decimal PX { get; set; }
        public decimal PK { get; set; }
        public string CCLIENTCODE { get; set; }
        public string COMPCODE { get; set; }
        public string ISINCODE { get; set; }
        public string CDPID { get; set; }
        public string CDPCODE { get; set; }
        public string CPLEDGEEDPID { get; set; }
        public string CPLEDGEEDPCODE { get; set; }
        public double NMAINDPTRANSACTIONNO { get; set; }
        public DateTime DDTOFTRAN { get; set; }
        public double NACCEPTEDQTY { get; set; }
        public double NRETURNEDQTY { get; set; }
        public double NCUSPASTOCK { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CFAMILY { get; set; }
        public string CTERMCODE { get; set; }
        public string CBRCODE { get; set; }
        public string CSUBCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        /// <summary>
        /// NCUSPVAL, NMARKETRATE, NNETVALUE and NRUNVALUE are independent doubles, and none is
        /// derived from the others in this class.
        /// </summary>
        public double NCUSPVAL { get; set; }
        public double NMARKETRATE { get; set; }
        public double NNETVALUE { get; set; }
        public double NRUNVALUE { get; set; }
        public string CSTKCODE { get; set; }
        public string CSYMBOL { get; set; }
        public string CSERIES { get; set; }
        public string CSMSCODE { get; set; }
        public double NNETFINALDRCR1 { get; set; }
        public double NSELLQTY { get; set; }
    }
}
