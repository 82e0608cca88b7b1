/*
 * Holds one client row as public auto-properties: client, branch and family codes as text, a long
 * set of balance and deposit figures as double, and dates kept either as DateTime or as text.
 */
using System;

namespace Model
{
    /// <summary>CashEquivalentBalance: the values the BLL sets and reads on it.</summary>
    public class CashEquivalentBalance
    {
        /// <summary>
        /// CommExch and Status are plain strings with no fixed set of values here.
        /// </summary>
        public string CommExch { get; set; }
        public string Status { get; set; }
        public string CPANGIR { get; set; }
        public string CTERMCODE { get; set; }
        public string OOWNCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CEXCHCODE { get; set; }
        public string BRCODE { get; set; }
        public string FAMILY { get; set; }
        public string SUBFAMILY { get; set; }
        public string SUBCODE { get; set; }
        public string DEALERCODE { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CCLIENTPAN { get; set; }
        public string CMTFFG { get; set; }
        public string CBANKACCOUNTNUMBER { get; set; }
        /// <summary>
        /// NMTFCASHCOLL and the other double figures read 0 when unset, so an unset figure and a
        /// true zero look the same.
        /// </summary>
        public double NMTFCASHCOLL { get; set; }
        public double NBALANCE { get; set; }
        public double NFDBALANCE { get; set; }
        public double NEPIBALANCE { get; set; }
        public string CPRODTYPE { get; set; }
        public double NFINALBALANCE { get; set; }
        public double NLEDBALANCE { get; set; }
        public double NCLEARBALANCE { get; set; }
        public double NGILT { get; set; }
        public double NFDR { get; set; }
        public double NBANKG { get; set; }
        public double NGSEC { get; set; }
        /// <summary>
        /// DLASTSETTLEDT is a string while DTRANSDATE and DTRANSACTIONDT are DateTime, so the first
        /// may be null or empty but the other two always hold a value, DateTime.MinValue when
        /// unset.
        /// </summary>
        public string DLASTSETTLEDT { get; set; }
        public DateTime DTRANSDATE { get; set; }
        public DateTime DTRANSACTIONDT { get; set; }
        public string CESINFOTYPE { get; set; }
        public double NCREDITORS { get; set; }
        /// <summary>
        /// CUCCCATEGORY is a plain string, and nothing here limits its values.
        /// </summary>
        public string CUCCCATEGORY { get; set; }
        public double NPEAKCLEARCREDIT { get; set; }
        public double NMCXLEDBALANCE { get; set; }
        public double NNCDXLEDBALANCE { get; set; }
        public double NICXLEDBALANCE { get; set; }
        public double NEPIAMOUNT { get; set; }
        public double NPOOLAMOUNT { get; set; }
        public double NUNCLEARCHQ { get; set; }
        public double NCOMMVALUE { get; set; }
        /// <summary>
        /// CESINFO is text beside the double NESVALUE, and nothing here ties one to the other.
        /// </summary>
        public string CESINFO { get; set; }
        public double NESVALUE { get; set; }
        public double NEXCHCMDEPOSIT { get; set; }
        public double NEXCHTMDEPOSIT { get; set; }
        public double NEXCHCMSTOCKVALE { get; set; }
        public double NEXCHTMSTOCKVALE { get; set; }
        public double NEXCHCOVERBGAMT { get; set; }
        public double NEXCHCMUNUSED { get; set; }
        public double NEXCHTMUNUSED { get; set; }
        /// <summary>
        /// NCLIENTMARGINUSED and NCLIENTMARGIN are separate figures; nothing here checks one
        /// against the other.
        /// </summary>
        public double NCLIENTMARGINUSED { get; set; }
        public double NCLIENTMARGIN { get; set; }
        public double NCASHMARGINUSED { get; set; }
        public double NMTMVALUE { get; set; }
        public double NFOCLIENTMARGINUSED { get; set; }
    }
}
