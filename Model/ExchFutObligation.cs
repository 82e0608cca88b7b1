/*
 * Holds one row of values as plain auto-properties with no logic, validation or derived members.
 * Most measures come in pairs, a plain property and one prefixed EX or EX_, such as BFLONGQTY and
 * EXBFLONGQTY. The class never compares or links the two halves of a pair. Every number is a
 * double, so an unset value reads as zero. The two dates are non-nullable and read as
 * DateTime.MinValue when unset.
 */
using System;

namespace Model
{
    public class ExchFutObligation
    {
        public string TABLENAME { get; set; }
        public string EXCHOPERATION { get; set; }
        public string EXCHCODE { get; set; }
        public string BOOKTYPECODE { get; set; }
        public string BOOKTYPE { get; set; }
        public double SETTLEMENT { get; set; }
        public DateTime TRANSACTIONDATE { get; set; }
        public string CLIENTCODE { get; set; }
        public string CLIENTNAME { get; set; }
        public string OPERATION { get; set; }
        public string BRANCHCODE { get; set; }
        public string TERMCODE { get; set; }
        public string TEAMLEADER { get; set; }
        public string FAMILY { get; set; }
        public string DEALERCODE { get; set; }
        public string INTRODUCERCODE { get; set; }
        public string RELATIONSHIPCODE { get; set; }
        public string SUBFAMILY { get; set; }
        public string SCRIPCODE { get; set; }
        public string SCRIPNAME { get; set; }
        /// <summary>
        /// STRIKEPRICE defaults to zero, so a row whose strike price was never set looks the same
        /// as one explicitly set to zero.
        /// </summary>
        public double STRIKEPRICE { get; set; }
        public string OPTIONTYPE { get; set; }
        public string SYMBOL { get; set; }
        public double BASEUNIT { get; set; }
        public string UNITOFTRADING { get; set; }
        public string UNITOFMEASUREMENT { get; set; }
        /// <summary>
        /// These four are doubles defaulting to zero; if a caller divides by a denominator that was
        /// never set, double division yields infinity or NaN rather than throwing.
        /// </summary>
        public double GENERALNUMERATOR { get; set; }
        public double GENERALDENOMINATOR { get; set; }
        public double PRICENUMERATOR { get; set; }
        public double PRICEDENOMINATOR { get; set; }
        public double TRADEABLELOT { get; set; }
        /// <summary>
        /// Brought-forward quantities and values each appear in a plain and an EX form; all are
        /// independent settable doubles.
        /// </summary>
        public double BFLONGQTY { get; set; }
        public double EXBFLONGQTY { get; set; }
        public double BFLONGVALUE { get; set; }
        public double EXBFLONGVALUE { get; set; }
        public double BFSHORTQTY { get; set; }
        public double EXBFSHORTQTY { get; set; }
        public double BFSHORTVALUE { get; set; }
        public double EXBFSHORTVALUE { get; set; }
        public double DAYLONGQTY { get; set; }
        public double EXDAYLONGQTY { get; set; }
        public double DAYLONGVALUE { get; set; }
        public double EXDAYLONGVALUE { get; set; }
        public double DAYSHORTQTY { get; set; }
        public double EXDAYSHORTQTY { get; set; }
        public double DAYSHORTVALUE { get; set; }
        public double EXDAYSHORTVALUE { get; set; }
        public double EXCERCISEDQTY { get; set; }
        public double EX_EXCERCISEDQTY { get; set; }
        public double ASSIGNEDQTY { get; set; }
        public double EX_ASSIGNEDQTY { get; set; }
        public double ERRORRECORD { get; set; }
        /// <summary>
        /// NPREMDIFF is stored rather than computed, so it holds whatever a caller assigns and may
        /// disagree with NNETPREMIUM and NEXNETPREMIUM.
        /// </summary>
        public double NNETPREMIUM { get; set; }
        public double NEXNETPREMIUM { get; set; }
        public double NPREMDIFF { get; set; }
        /// <summary>
        /// NMTMDIFF is likewise stored, not derived from NDAYMTM and NEXDAYMTM.
        /// </summary>
        public double NDAYMTM { get; set; }
        public double NEXDAYMTM { get; set; }
        public double NMTMDIFF { get; set; }
        /// <summary>
        /// dExpirydate is non-nullable, so a row with no expiry still holds DateTime.MinValue.
        /// </summary>
        public DateTime dExpirydate { get; set; }
        /// <summary>
        /// Exercised, assigned and total values follow the same plain and nEx_ pairing, again with
        /// no link between the two halves.
        /// </summary>
        public double nExcercisedvalue { get; set; }
        public double nEx_Excercisedvalue { get; set; }
        public double nAssignedvalue { get; set; }
        public double nEx_Assignedvalue { get; set; }
        public double nExastotal { get; set; }
        public double nEx_Exastotal { get; set; }
        public string CEXCHANGEOPERATION { get; set; }
        /// <summary>
        /// NBFLONGVAL, NBFSHORTVAL, NDAYLONGVAL and NDAYSHORTVAL are properties separate from
        /// BFLONGVALUE, BFSHORTVALUE, DAYLONGVALUE and DAYSHORTVALUE; setting one leaves the other
        /// untouched.
        /// </summary>
        public double NBFLONGVAL { get; set; }
        public double NBFSHORTVAL { get; set; }
        public double NDAYLONGVAL { get; set; }
        public double NDAYSHORTVAL { get; set; }
    }
}
