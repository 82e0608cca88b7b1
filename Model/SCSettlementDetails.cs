/*
 * Holds an exchange, a group and two integer settlement numbers with six DateTime values.
 */
using System;

namespace Model
{
    /// <summary>SCSettlementDetails: the values the BLL sets and reads on it.</summary>
    public class SCSettlementDetails
    {
        public string Exchcode { get; set; }
        public string Groupname { get; set; }
        public int Vallan { get; set; }
        public int Settlevallan { get; set; }
        /// <summary>
        /// No ordering is enforced among the dates, for example Op_date before Cl_Date, and any
        /// unset one reads as DateTime.MinValue.
        /// </summary>
        public DateTime Op_date { get; set; }
        public DateTime Cl_Date { get; set; }
        public DateTime Payin_date_f { get; set; }
        public DateTime Payin_date_s { get; set; }
        public DateTime Payout_date_f { get; set; }
        public DateTime Payout_date_s { get; set; }
    }
}
