/*
 * Carries settlement, group, rate and amount fields as one flat set of settable properties with no
 * logic. Dates appear both as strings, such as OP_DATE, CL_DATE and the PAYIN and PAYOUT variants,
 * and as DateTime values. Nothing keeps the two forms in step.
 */
using System;

namespace Model
{
    /// <summary>getSettlementMaster: the values DAL and BLL set and read on it.</summary>
    public class getSettlementMaster
    {
        public string EXCHCODE { get; set; }
        public string Booktypecode { get; set; }
        public string GROUPNAME { get; set; }
        public string VALLAN { get; set; }
        public string GROUPCODE { get; set; }
        public string OPERATION { get; set; }
        public string ClearingExchange { get; set; }
        public string ClearingBooktypecode { get; set; }
        public string Clearvallan { get; set; }
        public string OP_DATE { get; set; }
        public string WAPOPERATION { get; set; }
        /// <summary>
        /// SELECTOPDATE and SELECTCLDATE are non-nullable and read as DateTime.MinValue when unset,
        /// unlike calldate and marginDueDate, which can be null.
        /// </summary>
        public DateTime SELECTOPDATE { get; set; }
        public DateTime SELECTCLDATE { get; set; }
        public string SETTLEVALLAN { get; set; }
        public string SEGMENTPERMITTED { get; set; }
        public string CL_DATE { get; set; }
        public string PAYOUT_DATE_S { get; set; }
        public string PAYIN_DATE_S { get; set; }
        public string RowId { get; set; }
        public string cMainmember { get; set; }
        /// <summary>
        /// NSelect is a bool and defaults to false.
        /// </summary>
        public bool NSelect { get; set; }
        public string PAYOUT_DATE_Str { get; set; }
        public int orgcode { get; set; }
        public int sborgcode { get; set; }
        /// <summary>
        /// MONTH and YEAR are ints that default to 0; no range such as 1 to 12 is enforced.
        /// </summary>
        public int MONTH { get; set; }
        public int YEAR { get; set; }
        public string Nameabbrv { get; set; }
        public string Description { get; set; }
        public string acgroup { get; set; }
        public string doclevel { get; set; }
        public string ceiling { get; set; }
        public string qold { get; set; }
        public string code { get; set; }
        public string effectivedate { get; set; }
        public string discntcode { get; set; }
        public string prevdiscntcode { get; set; }
        /// <summary>
        /// OldRate, NewRate and GraceDays are strings, so any numeric use needs parsing by the
        /// caller.
        /// </summary>
        public string OldRate { get; set; }
        public string NewRate { get; set; }
        public string GraceDays { get; set; }
        public int Prty { get; set; }
        /// <summary>
        /// Code and code differ only in case, so C# treats them as two separate properties.
        /// </summary>
        public string Code { get; set; }
        public string Review_part { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// Amount is stored as given: setting Cash, Fno, Cds and Com to 1, 2, 3 and 4 leaves Amount
        /// at 0 until it is assigned.
        /// </summary>
        public double Amount { get; set; }
        public double Cash { get; set; }
        public double Fno { get; set; }
        public double Cds { get; set; }
        public double Com { get; set; }
        public string accno { get; set; }
        public string note { get; set; }
        public string accunderpool { get; set; }
        public string Sybbolname { get; set; }
        public string pan { get; set; }
        public DateTime? calldate { get; set; }
        public string shortname { get; set; }
        public DateTime? marginDueDate { get; set; }
        public string MUTFILE { get; set; }
        public string ErrorFlag { get; set; }
        public string REDMFILE { get; set; }
        public string ClearingBooktype { get; set; }
        public string NSEGMENT { get; set; }
        public string PAYIN_DATE_F { get; set; }
        public string PAYOUT_DATE_F { get; set; }
        public string BILLPROCESSED { get; set; }
        public string SETASDEFAULT { get; set; }
    }
}
