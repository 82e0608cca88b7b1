/*
 * Holds an exchange code and four numbered groups, 1 to 4, each with a subrok code, jobbing,
 * delivery, futures and option rates, and their types. It also holds four cvolbrok values,
 * contract fields and an nFreezeaccount flag. It has the shape of RemissierDetail1SC without the
 * name fields or base-or-floor values, and its suffixes run 1 to 4 instead of 11 to 14.
 */
using System;

namespace Model
{
    /// <summary>RemissierDetailSC: the values DAL and BLL set and read on it.</summary>
    public class RemissierDetailSC
    {
        public string Exchcode { get; set; }
        public string Csubrok1 { get; set; }
        /// <summary>
        /// Dtvalidupto is nullable, so null means unset.
        /// </summary>
        public DateTime? Dtvalidupto { get; set; }
        public double Jobbingrate1 { get; set; }
        public string Jobbingtype1 { get; set; }
        public double Deliveryrate1 { get; set; }
        public string Deltype1 { get; set; }
        public double Futuresrate1 { get; set; }
        public string Futtype1 { get; set; }
        public double Optionrate1 { get; set; }
        public string Opttype1 { get; set; }
        public string Csubrok2 { get; set; }
        public double Jobbingrate2 { get; set; }
        public string Jobbingtype2 { get; set; }
        public double Deliveryrate2 { get; set; }
        public string Deltype2 { get; set; }
        public double Futuresrate2 { get; set; }
        public string Futtype2 { get; set; }
        public double Optionrate2 { get; set; }
        public string Opttype2 { get; set; }
        /// <summary>
        /// Groups 3 and 4 use Subrok3 and Subrok4, without the leading C of Csubrok1 and Csubrok2.
        /// </summary>
        public string Subrok3 { get; set; }
        public double Jobbingrate3 { get; set; }
        public string Jobbingtype3 { get; set; }
        public double Deliveryrate3 { get; set; }
        public string Deltype3 { get; set; }
        public double Futuresrate3 { get; set; }
        public string Futtype3 { get; set; }
        public double Optionrate3 { get; set; }
        public string Opttype3 { get; set; }
        public string Subrok4 { get; set; }
        public double Jobbingrate4 { get; set; }
        public string Jobbingtype4 { get; set; }
        public double Deliveryrate4 { get; set; }
        public string Deltype4 { get; set; }
        public double Futuresrate4 { get; set; }
        public string Futtype4 { get; set; }
        public double Optionrate4 { get; set; }
        public string Opttype4 { get; set; }
        public string cvolbrok1 { get; set; }
        public string cvolbrok2 { get; set; }
        public string cvolbrok3 { get; set; }
        public string cvolbrok4 { get; set; }
        public int Id { get; set; }
        public string Activeflag { get; set; }
        public string Symbol { get; set; }
        public string ContractNo { get; set; }
        public DateTime ContractDate { get; set; }
        /// <summary>
        /// Qty, AvgPrice and the two brokerage values are decimals stored as given, not derived.
        /// </summary>
        public decimal Qty { get; set; }
        public decimal AvgPrice { get; set; }
        public decimal Brokerage1 { get; set; }
        public decimal Brokerage2 { get; set; }
        /// <summary>
        /// nFreezeaccount is a bool despite its n prefix, and it is false when unset.
        /// </summary>
        public bool nFreezeaccount { get; set; }
    }
}
