/*
 * Holds one record of ledger-style data with no logic. Only Dtturnvalidupto and the int members
 * Id, NBroktransno, NProductcode and Rowid are not strings. Every other member, including Credit,
 * Debit, Balance, Stt and Stampduty, is text that a reader must parse before any arithmetic.
 */
using System;

namespace Model
{
    /// <summary>TurnoverBrokSC: the values DAL and BLL set and read on it.</summary>
    public class TurnoverBrokSC
    {
        public string Cexchange { get; set; }
        public string Cbooktypecode { get; set; }
        public string Cturnbrokcode { get; set; }
        /// <summary>
        /// This is written as System.DateTime even though the file imports System. It is
        /// non-nullable, so an unset value reads as 0001-01-01.
        /// </summary>
        public System.DateTime Dtturnvalidupto { get; set; }
        public int NBroktransno { get; set; }
        public int NProductcode { get; set; }
        /// <summary>
        /// Id, NBroktransno and NProductcode default to 0, so a real 0 cannot be told apart from a
        /// value that was never assigned.
        /// </summary>
        public int Id { get; set; }
        public string Clientcode { get; set; }
        public string Date { get; set; }
        public string Narration { get; set; }
        public string Remarks { get; set; }
        public string Documentno { get; set; }
        public string Docdate { get; set; }
        public string Chequedate { get; set; }
        public string Othercharges { get; set; }
        public string Serviceproviderchg { get; set; }
        public string Stt { get; set; }
        public string Brokeragefullattempt { get; set; }
        public string Exchangechg { get; set; }
        public string Sebiservicetax { get; set; }
        public string Vatontrxchrgs { get; set; }
        public string Stampduty { get; set; }
        public string Tds { get; set; }
        public string Interest { get; set; }
        public string Narration1 { get; set; }
        public string Credit { get; set; }
        public string Debit { get; set; }
        public string Balance { get; set; }
        /// <summary>
        /// This is a separate string from Balance; the class neither joins nor checks the two
        /// against each other.
        /// </summary>
        public string Balanceamntsigns { get; set; }
        public string FundPayout { get; set; }
        public string Other { get; set; }
        public string Module { get; set; }
        public string Exchange { get; set; }
        public string Series { get; set; }
        public string Brokerage { get; set; }
        public string Tax { get; set; }
        public string Dptcharges { get; set; }
        public string Stprcharges { get; set; }
        public string Segment { get; set; }
        public string Instrumentname { get; set; }
        public string Symbol { get; set; }
        public string Qty { get; set; }
        public string Rate { get; set; }
        /// <summary>
        /// Clientcode1 and Clientcode are independent properties; setting one leaves the other
        /// unchanged.
        /// </summary>
        public string Clientcode1 { get; set; }
        public string Accountline { get; set; }
        public string Namea { get; set; }
        public string Transactionholding { get; set; }
        public string FundPayin { get; set; }
        public string JournalVourchar { get; set; }
        public string ChequeNumber { get; set; }
        /// <summary>
        /// Rowid is a separate int from Id, and neither is assigned automatically.
        /// </summary>
        public int Rowid { get; set; }
        public string Cbooktype { get; set; }
        public string Cproddesc { get; set; }
    }
}
