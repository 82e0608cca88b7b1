/*
 * Provides plain settable properties with no validation. Numbers start at 0, strings at null,
 * bools at false and idVoucherDate at DateTime.MinValue.
 */
using System;

namespace Model
{
    /// <summary>ScReciptImport: the values DAL and BLL set and read on it.</summary>
    public class ScReciptImport
    {
        public DateTime idVoucherDate { get; set; }
        public string icclientcode { get; set; }
        public string icReChqNum { get; set; }
        public double inAmount { get; set; }
        public string lcAcBkCode { get; set; }
        public string icAccountNumber { get; set; }
        public string icBankCode { get; set; }
        public string icVoucherNo { get; set; }
        public string icnarration1 { get; set; }
        public string icnarration2 { get; set; }
        public string icnarration3 { get; set; }
        public string icnarration4 { get; set; }
        public string icExchange { get; set; }
        public string icBranchCode { get; set; }
        public string icContraEntry { get; set; }
        /// <summary>
        /// iccrdrindicator and the icdrcrindicator further down are two distinct strings, and this
        /// class does not keep them consistent.
        /// </summary>
        public string iccrdrindicator { get; set; }
        public string icFiller { get; set; }
        /// <summary>
        /// icFiller, icFiller2 and icFiller3 are strings, but inFiller4 is an int, so the filler
        /// members cannot be handled uniformly.
        /// </summary>
        public string icFiller2 { get; set; }
        public string icFiller3 { get; set; }
        public string icStatus { get; set; }
        public int inBankReco { get; set; }
        public int inChqBounStatus { get; set; }
        public double inDepositamount { get; set; }
        public int inEntryIndicator { get; set; }
        public int inEntryUID { get; set; }
        public int inFiller4 { get; set; }
        public int inProdCode { get; set; }
        public int inSelected { get; set; }
        /// <summary>
        /// nEntryNumber is a double, while inEntryUID and inTokenNumber are ints, so conversions
        /// between them must be explicit.
        /// </summary>
        public double nEntryNumber { get; set; }
        public string icdrcrindicator { get; set; }
        public bool isCms { get; set; }
        public int nPurposecode { get; set; }
        public string ModeofTransfer { get; set; }
        public string cUtrnumber { get; set; }
        public string icBankName { get; set; }
        public int inTokenNumber { get; set; }
        public string icCheckedExist { get; set; }
        public bool isError { get; set; }
        public bool SourceUpdated { get; set; }
        public bool AtomBankupdate { get; set; }
    }
}
