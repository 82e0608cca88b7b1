/*
 * Gathers one client's profile row: account, terminal, exchange and category codes, identity and
 * contact text, depository and charge fields, a balance, dealer details and branch markers.
 */
using System;

namespace Model
{
    /// <summary>ModIVrMaster: the values the BLL sets and reads on it.</summary>
    public class ModIVrMaster
    {
        public string FIBSACCT { get; set; }
        public string CTERMCODE { get; set; }
        /// <summary>
        /// CTERMCODE1 is a separate value from CTERMCODE and is never filled from it.
        /// </summary>
        public string CTERMCODE1 { get; set; }
        public string OOWNCODE { get; set; }
        public string CEXCHANGE { get; set; }
        public string CUCCCLIENTCATEGORY { get; set; }
        public string PANGIR { get; set; }
        public string ADDRESS { get; set; }
        public string PADDRESS { get; set; }
        public string EMAIL { get; set; }
        /// <summary>
        /// DATEOFBIRTH, ACOPENINGDATE and CLOSINGDATE are DateTime?, so null marks a missing date
        /// instead of DateTime.MinValue.
        /// </summary>
        public DateTime? DATEOFBIRTH { get; set; }
        public string MOBILE { get; set; }
        public string TEL1 { get; set; }
        public string CAPPLICATIONNUMBER { get; set; }
        public DateTime? ACOPENINGDATE { get; set; }
        public string DPSCHEME { get; set; }
        public string POA { get; set; }
        public string DPCHARGES { get; set; }
        /// <summary>
        /// LEDBAL is a double?, so null and 0 are distinct: a zero balance has HasValue true.
        /// </summary>
        public double? LEDBAL { get; set; }
        public string CECONFIRMATION { get; set; }
        public string LASTQS { get; set; }
        public string DEALERNAME { get; set; }
        public string DEALERCONTACNO { get; set; }
        public DateTime? CLOSINGDATE { get; set; }
        public string ACTIVE { get; set; }
        public string BRANCHTYPE { get; set; }
        public string BRCODE { get; set; }
    }
}
