/*
 * Mutable row of charge settings with no logic. dStartDate and dEndDate are non-nullable, so an
 * unset one reads as DateTime.MinValue, and nothing here compares the start with the end.
 */
using System;

namespace Model
{
    /// <summary>modInstruCharges: the values the BLL sets and reads on it.</summary>
    public class modInstruCharges
    {
        public string cExchcode { get; set; }
        public string cIntstrumentType { get; set; }
        public string CHARGECODE { get; set; }
        public DateTime dStartDate { get; set; }
        public DateTime dEndDate { get; set; }
        public double nPercentage { get; set; }
        public int nrownumber { get; set; }
        public bool IsReadOnly { get; set; }
        public bool IsICReadOnly { get; set; }
    }
}
