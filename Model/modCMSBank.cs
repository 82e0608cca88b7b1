/*
 * Gathers many groups of fields into one record as public auto-properties: document data, date
 * ranges, price fields, journal narrations, offset-account strings and display flags. Fields not
 * assigned keep their defaults: null strings and byte arrays, 0 numbers, false bools and
 * DateTime.MinValue dates. The class has no logic.
 */
using System;

namespace Model
{
    /// <summary>modCMSBank: the values DAL and BLL set and read on it.</summary>
    public class modCMSBank
    {
        public string OOWNCODE { get; set; }
        public string ncmstype { get; set; }
        public DateTime DIPODATE { get; set; }
        public string CISINNUMBER { get; set; }
        /// <summary>
        /// BDOCUMENT holds raw bytes, while CDOCUMENTPATH and CFILEEXTENTION are separate strings,
        /// and nothing here checks that they describe the same content.
        /// </summary>
        public byte[] BDOCUMENT { get; set; }
        public DateTime DDOCUMENTDT { get; set; }
        public string CDOCUMENTDESCRIPTION { get; set; }
        public string CDOCUMENTPATH { get; set; }
        public string CFILEEXTENTION { get; set; }
        public string CDOCFOR { get; set; }
        public string CIDEATYPE { get; set; }
        public DateTime DIDEARECOMMENDDATE { get; set; }
        public DateTime DIDEAVALIDUPTODATE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CBUYSELL { get; set; }
        /// <summary>
        /// NSTARTENTRYPRICE and NENDENTRYPRICE are independent doubles with no order enforced
        /// between them.
        /// </summary>
        public double NSTARTENTRYPRICE { get; set; }
        public double NENDENTRYPRICE { get; set; }
        public double NTARGETPRICE { get; set; }
        public double NRETURNPER { get; set; }
        public string CREMARK { get; set; }
        public string CRESEARCHFILE { get; set; }
        public double NSTRIKEPRICE { get; set; }
        public string COPTIONTYPE { get; set; }
        public string JVSearies { get; set; }
        public string cClientcode { get; set; }
        public double nUpfrontBrok { get; set; }
        /// <summary>
        /// The four tc...offsetaccount strings are set independently, and none is required.
        /// </summary>
        public string tcCgstoffsetaccount { get; set; }
        public string tcIgstoffsetaccount { get; set; }
        public string tcSgstoffsetaccount { get; set; }
        public string tcUgstoffsetaccount { get; set; }
        /// <summary>
        /// JVNarr1 to JVNarr4 are four separate strings, not a list, so adding a fifth means adding
        /// a new property.
        /// </summary>
        public string JVNarr1 { get; set; }
        public string JVNarr2 { get; set; }
        public string JVNarr3 { get; set; }
        public string JVNarr4 { get; set; }
        public string IncomeAc { get; set; }
        public string BranchCode { get; set; }
        /// <summary>
        /// dPlanStart, dPlanEnd and dExpiry are DateTimes with no ordering check.
        /// </summary>
        public DateTime dPlanStart { get; set; }
        public DateTime dPlanEnd { get; set; }
        public DateTime dExpiry { get; set; }
        public string cClientState { get; set; }
        public string cServiceState { get; set; }
        public string cCmccode { get; set; }
        public string cSegment { get; set; }
        public double nMinamount { get; set; }
        public string cbanktype { get; set; }
        public string ccmsbankcode { get; set; }
        public string cAccountcode { get; set; }
        public string cProductcode { get; set; }
        public string FIBSACCT { get; set; }
        public int nfinancialyear { get; set; }
        public string cfirmnumber { get; set; }
        /// <summary>
        /// isReadOnly and IsImage are bools that read false when unset; they only hold flags and
        /// change no behaviour of this class.
        /// </summary>
        public bool isReadOnly { get; set; }
        public int nRownumber { get; set; }
        public bool IsImage { get; set; }
        public string CCIRCULARID { get; set; }
        public string CRESEARCHID { get; set; }
        /// <summary>
        /// DLASTUP is written as System.DateTime but is the same type as the other DateTime fields.
        /// </summary>
        public System.DateTime DLASTUP { get; set; }
        public string CUSER { get; set; }
        public string CFILETYPE { get; set; }
        public string CSCRIPNAME { get; set; }
        public DateTime DEXPDATE { get; set; }
        public string CBSECODE { get; set; }
        public string CNSESYMBOL { get; set; }
        public double NMARKETRATE { get; set; }
        public string CCALLTYPE { get; set; }
    }
}
