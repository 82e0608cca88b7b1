/*
 * Holds one row of ledger and collateral values as plain properties. ledgerbal is decimal while
 * NCOLLATERALBEFORE and NCOLLATERAL are double, so combining them needs an explicit cast such as
 * (double)ledgerbal.
 */
using System;

namespace Model
{
    public class OtherthanShares
    {
        public string clinameformat { get; set; }
        public string instname { get; set; }
        /// <summary>
        /// A non-nullable DateTime, so unset means DateTime.MinValue; the same holds for DRECDATE
        /// and EXPIRYDATE.
        /// </summary>
        public DateTime voucherdate { get; set; }
        public string narration { get; set; }
        public decimal ledgerbal { get; set; }
        public string CCLIENTCODE { get; set; }
        public DateTime DRECDATE { get; set; }
        public string CINSTRUMENTTYPE { get; set; }
        public string CINSTNUMBER { get; set; }
        public double NCOLLATERALBEFORE { get; set; }
        public string CCOLLATERALREMARKS { get; set; }
        public double NCOLLATERAL { get; set; }
        public DateTime EXPIRYDATE { get; set; }
    }
}
