/*
 * Holds AML profile figures: int turnover counts, double receipt and payment amounts, the strings
 * icuact and mError, and a row number. It has only auto-properties and no logic.
 */
using System;

namespace Model
{
    /// <summary>GetAMLProfileCode: the values DAL and BLL set and read on it.</summary>
    public class GetAMLProfileCode
    {
        public int AMLCode { get; set; }
        public int DailyJobTurn { get; set; }
        public int TotalJobTurn { get; set; }
        public int DailyDeliTurn { get; set; }
        public int TotalDeliTurn { get; set; }
        public int DeliTotTurn { get; set; }
        public int TillDateTotTurn { get; set; }
        /// <summary>
        /// The receipt and payment amounts are double, so sums are binary floating point. For
        /// example, 0.1 + 0.2 does not compare equal to 0.3.
        /// </summary>
        public double DailyReceipts { get; set; }
        public double TotalReceipts { get; set; }
        public double DailyPayments { get; set; }
        public double TotalPayments { get; set; }
        public string icuact { get; set; }
        public string mError { get; set; }
        public int NROWNUMBER { get; set; }
    }
}
