/*
 * Plain settable properties for one client's collateral record, with no logic; System is imported
 * for the DateTime fields.
 */
using System;

namespace Model
{
    /// <summary>tblCollateral: the values the BLL sets and reads on it.</summary>
    public class tblCollateral
    {
        public string CCLIENTCODE { get; set; }
        /// <summary>
        /// Like EXPIRYDATE, this is non-nullable, so an unset date reads DateTime.MinValue rather
        /// than null.
        /// </summary>
        public DateTime RECDATE { get; set; }
        public string INSTRUMENTTYPE { get; set; }
        public string INSTNUMBER { get; set; }
        public double NCOLLATERALBEFORE { get; set; }
        public string COLLATERALREMARKS { get; set; }
        public double NCOLLATERAL { get; set; }
        public DateTime EXPIRYDATE { get; set; }
    }
}
