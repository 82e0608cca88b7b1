/*
 * Carries a long list of filter and option values as strings, plus a few int print and page flags.
 * Even the members with tn, tl and td prefixes are typed as string; for example, tdMarketdate
 * holds text rather than a DateTime, so callers format and parse these values themselves.
 */
using System;

namespace Model
{
    /// <summary>InitialMarginParam: the values DAL and BLL set and read on it.</summary>
    public class InitialMarginParam
    {
        public string tcFosettlementfilter { get; set; }
        public string tcStartclientcode { get; set; }
        public string tcEndclientcode { get; set; }
        public string tcStartclientname { get; set; }
        public string tcEndclientname { get; set; }
        public string tcClientfilter { get; set; }
        public string tcProductfilter { get; set; }
        public string tnAngleselection { get; set; }
        public string tcScripfilter { get; set; }
        public string tcCashhavingfilter { get; set; }
        public string tcFohavingfilter { get; set; }
        public string tlGlobalos { get; set; }
        public string tcBackend { get; set; }
        public string tcCashTransactiontype { get; set; }
        public string tcFoTransactiontype { get; set; }
        public string tcCashsettlementfilter { get; set; }
        public string tcFoBillchargesfilter { get; set; }
        public string tcNotionalfilter { get; set; }
        public string tcFodbillsettlementfilter { get; set; }
        public string tcFocbillsettlementfilter { get; set; }
        /// <summary>
        /// tcMainstring and tcSubstring are plain strings with no length limit or check here.
        /// </summary>
        public string tcMainstring { get; set; }
        public string tcSubstring { get; set; }
        public string tnMarkethistory { get; set; }
        public string tdMarketdate { get; set; }
        public string tdTransactiondate { get; set; }
        public string tcExchangecode { get; set; }
        public string tnOnlyliquid { get; set; }
        public string tnOnlyApproved { get; set; }
        public string tdIlliquiddate { get; set; }
        public string tdPreviousdate { get; set; }
        public string tcGlobalclientfilter { get; set; }
        public string tlScreenOutput { get; set; }
        public string tnOnlyfostocks { get; set; }
        /// <summary>
        /// NPrintSripSpan, NPrintTrans, NPrintNetOSSumm, NPrintBullBear and NPAGEBREAK are ints
        /// that default to 0, so a caller that never sets them gets 0 for each.
        /// </summary>
        public int NPrintSripSpan { get; set; }
        public int NPrintTrans { get; set; }
        public int NPrintNetOSSumm { get; set; }
        public int NPrintBullBear { get; set; }
        /// <summary>
        /// UDSSelect is a string placed among the int flags, and it defaults to null.
        /// </summary>
        public string UDSSelect { get; set; }
        public int NPAGEBREAK { get; set; }
    }
}
