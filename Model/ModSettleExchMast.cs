/*
 * Holds one settlement file row for an exchange and book type. It carries the settlement number,
 * file names, member details, segment permissions, the response message, transaction and payout
 * dates, and an NSelect flag.
 */
using System;

namespace Model
{
    /// <summary>ModSettleExchMast: the values DAL and BLL set and read on it.</summary>
    public class ModSettleExchMast
    {
        public string CBOOKTYPECODE { get; set; }
        public string CEXCHANGE { get; set; }
        public string COPERATION { get; set; }
        public string CBOOKTYPE { get; set; }
        public int NSETTLEMENTNO { get; set; }
        public string CFILENAME { get; set; }
        public string tcMainFile { get; set; }
        public string CFILETYPE { get; set; }
        public string MemberCode { get; set; }
        public string MemberName { get; set; }
        public string CSEGMENTPERMITTED { get; set; }
        public string CRESPONSEMSG { get; set; }
        public DateTime DTRANDATE { get; set; }
        public string cMainmember { get; set; }
        /// <summary>
        /// NSelect is a bool, so an unset row reads false; PAYOUT_DATE_S and DTRANDATE read
        /// DateTime.MinValue until set.
        /// </summary>
        public bool NSelect { get; set; }
        public DateTime PAYOUT_DATE_S { get; set; }
        public string tcPayoutFile { get; set; }
        public string CNEWFILENAME { get; set; }
    }
}
