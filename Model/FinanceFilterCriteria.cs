/*
 * Carries report filter choices as settable properties: two DateTime bounds, many int switches and
 * string names, codes and file settings; the class applies none of them and enforces no relation
 * between members.
 */
using System;

namespace Model
{
    /// <summary>FinanceFilterCriteria: the values DAL and BLL set and read on it.</summary>
    public class FinanceFilterCriteria
    {
        /// <summary>
        /// Nothing here checks that StartDate is on or before EndDate, and both default to
        /// DateTime.MinValue when left unset.
        /// </summary>
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string SortingBy { get; set; }
        /// <summary>
        /// The int members accept any int, including negatives; the class does not limit them to 0
        /// and 1.
        /// </summary>
        public int OnlyClient { get; set; }
        public int tnParticularExchange { get; set; }
        public string ExchangeName { get; set; }
        public int IncludeMargin { get; set; }
        public int tnIgnoreinactiveclient { get; set; }
        public int PrintWithoutTxn { get; set; }
        public int EntireAccounts { get; set; }
        public int GroupSelection { get; set; }
        public string GroupName { get; set; }
        public int AngleSelectionClient { get; set; }
        public int ShowLedgerDetails { get; set; }
        public int FinConfirmation { get; set; }
        public int IncludeCashMargin { get; set; }
        public int ProductSelection { get; set; }
        public string ProductCode { get; set; }
        public string SegmentName { get; set; }
        public string InternalCode { get; set; }
        public int IgnoreFirmNumber { get; set; }
        public int PageSkipPerClient { get; set; }
        public int SingleLineNarr { get; set; }
        public string SplMsg { get; set; }
        /// <summary>
        /// FileType is an int and tcFileType further down is a separate string, so setting one
        /// never changes the other.
        /// </summary>
        public int FileType { get; set; }
        public string DataCriteria { get; set; }
        public int IncludeBeneficiary { get; set; }
        public int FDEntireExchange { get; set; }
        public string FDExchange { get; set; }
        public int ConfirmStatement { get; set; }
        /// <summary>
        /// NoOfCopies and FileName match FileDetailsFinStatement's members by name and type, but
        /// the two classes are unrelated, so values are copied member by member.
        /// </summary>
        public int NoOfCopies { get; set; }
        public string FileName { get; set; }
        public string FromName { get; set; }
        public string ToName { get; set; }
        /// <summary>
        /// ClientNameFrom and ClientNameTo are stored separately from FromName and ToName, and
        /// neither pair is derived from the other.
        /// </summary>
        public string ClientNameFrom { get; set; }
        public string ClientNameTo { get; set; }
        public string UDSString { get; set; }
        public int redAlpha { get; set; }
        public int RangeSelected { get; set; }
        public int UDSSelected { get; set; }
        public int EntAcc { get; set; }
        public int AlphaSel { get; set; }
        public string SendOutPutTo { get; set; }
        public string SebiNumber { get; set; }
        public int EntireExchange { get; set; }
        public int EntireOperation { get; set; }
        public string OperationName { get; set; }
        public string ProductName { get; set; }
        public int EntireSegment { get; set; }
        public int EntireBranch { get; set; }
        public string BranchCode { get; set; }
        public string tcFileType { get; set; }
        public int EntireRange { get; set; }
        public int EntireAlphabeticalSelect { get; set; }
    }
}
