/*
 * Holds one row of tax-related values as plain properties with no logic. It mixes doubles,
 * decimals and strings, and nothing here computes any amount or total from the others.
 */
namespace Model
{
    public class ExciseTaxPayableSC
    {
        /// <summary>
        /// TRDATE is written with its full System.DateTime name because this file has no using
        /// directive; it reads as DateTime.MinValue when unset.
        /// </summary>
        public System.DateTime TRDATE { get; set; }
        public double NBROKERAGE { get; set; }
        public double NINCLSTAX { get; set; }
        public double NINCLSTAMP { get; set; }
        public double NINCLOTHER { get; set; }
        public double NINCLSTT { get; set; }
        public double NNETBROK { get; set; }
        public double NPROFEE { get; set; }
        public double NOTHERCHARGES { get; set; }
        public double NSTAXAPPLICABLE { get; set; }
        public double NSERVICETAX { get; set; }
        public double NEXCISE { get; set; }
        public double NSTAXPAYABLE { get; set; }
        public double NEXCISEPAYABLE { get; set; }
        public string ExAcNo { get; set; }
        public string ExField1 { get; set; }
        public string ExVou_No { get; set; }
        /// <summary>
        /// ExTranDate is a string, unlike TRDATE, so it carries no date checking.
        /// </summary>
        public string ExTranDate { get; set; }
        public double ExNetAmount { get; set; }
        /// <summary>
        /// Each rate-like value such as ExSat is a decimal while its amount such as ExSatAmount is
        /// a double; C# has no implicit conversion between the two, so any arithmetic across a pair
        /// needs an explicit cast.
        /// </summary>
        public decimal ExSat { get; set; }
        public double ExSatAmount { get; set; }
        public double ExSat_Ser_Amt { get; set; }
        public decimal ExPat { get; set; }
        public double ExPatAmount { get; set; }
        public decimal ExSerTax { get; set; }
        public double ExSerTaxAmount { get; set; }
        public decimal ExSBCess { get; set; }
        /// <summary>
        /// exSBCessAmount and exEdCessAmount start with a lowercase prefix and must be used exactly
        /// as spelled.
        /// </summary>
        public double exSBCessAmount { get; set; }
        public decimal ExKKCess { get; set; }
        public double ExKKCessAmount { get; set; }
        public decimal ExEdCess { get; set; }
        public double exEdCessAmount { get; set; }
        public decimal ExHedCess { get; set; }
        public double ExHedCessAmount { get; set; }
        /// <summary>
        /// ExSerTotAmount is stored, not summed from the separate tax amounts.
        /// </summary>
        public double ExSerTotAmount { get; set; }
        public string ExClientcode { get; set; }
        public string ExField2 { get; set; }
        public string ExSAccNo { get; set; }
    }
}
