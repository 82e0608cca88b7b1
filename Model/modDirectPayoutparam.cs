/*
 * Bundles the parameters for a payout run: dates, filters, ledger choices and many on/off
 * settings. Most settings are strings and some are ints, so callers must use each property's own
 * type. Nothing here validates, parses or defaults a value beyond the language defaults.
 */
using System;

namespace Model
{
    /// <summary>modDirectPayoutparam: the values DAL and BLL set and read on it.</summary>
    public class modDirectPayoutparam
    {
        /// <summary>
        /// The dates are kept as strings, so their format and ordering are up to whoever fills and
        /// reads them.
        /// </summary>
        public string Sharedt { get; set; }
        public string Execdt { get; set; }
        public int passDematEntries { get; set; }
        public string tcCashSettlementfilterExport { get; set; }
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        /// <summary>
        /// A reference to a getSettlementMaster that stays null until a caller sets it.
        /// </summary>
        public getSettlementMaster SelectedBseEXchItem { get; set; }
        public string Ledger { get; set; }
        public string DrCr { get; set; }
        public string tcDematfilter { get; set; }
        /// <summary>
        /// The tn settings declared as string hold text, not numbers, and are compared as text by
        /// any reader.
        /// </summary>
        public string tnIgnorefirmnumber { get; set; }
        public string tcFirmfilter { get; set; }
        public string tnIncludemargin { get; set; }
        public string tcSettlementfilter { get; set; }
        public string tcNodelfilter { get; set; }
        public string tcexSettlementfilter { get; set; }
        public string tcPhysicalfilter { get; set; }
        public string tnIntersettledetails { get; set; }
        public string tnGrosspayout { get; set; }
        public string tcDepository { get; set; }
        /// <summary>
        /// Some tn settings are ints instead, starting at zero, so each flag's type must be checked
        /// before it is assigned.
        /// </summary>
        public int tnPoaTransfer { get; set; }
        public string tnAcrossexchange { get; set; }
        public string Trasdt { get; set; }
        public string igramt { get; set; }
        public string tnClearbalance { get; set; }
        public string tnIncludefobal { get; set; }
        public string haircut { get; set; }
        public int tnIgnorePartialdelivery { get; set; }
        public int tnTransfermodeclearance { get; set; }
        public int tnUseCommonScripMaster { get; set; }
        public int tnOnlyMTFPosition { get; set; }
        public int tnOnlyCUSPAposition { get; set; }
        public string tcOtpfilter { get; set; }
        public int tnSMSemailsend { get; set; }
        public int tnNewformat { get; set; }
        /// <summary>
        /// tlIgnoreOtpMtfstatus is a string despite its prefix, so any text is accepted.
        /// </summary>
        public string tlIgnoreOtpMtfstatus { get; set; }
        public string tnIgnoreNriaccount { get; set; }
        public string tnDisplayledgerbalance { get; set; }
    }
}
