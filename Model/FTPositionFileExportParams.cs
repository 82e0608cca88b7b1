/*
 * Groups string, int and bool settings and one date as independent settable properties; no member
 * reads or changes another, and unset members keep null, 0, false or DateTime.MinValue.
 */
using System;

namespace Model
{
    /// <summary>FTPositionFileExportParams: the values DAL and BLL set and read on it.</summary>
    public class FTPositionFileExportParams
    {
        /// <summary>
        /// The four members ending in File are plain strings, and this type never checks or opens
        /// what they name.
        /// </summary>
        public string cFirstPosFile { get; set; }
        public string cSecondPosFile { get; set; }
        public int tnOptTyp { get; set; }
        public string cPOAFile { get; set; }
        public string cBeneficiaryFile { get; set; }
        public int nFileGeneration { get; set; }
        public int tnProductcontrol { get; set; }
        public int tnIncludeSebimtfmarginstock { get; set; }
        /// <summary>
        /// dPOADate is non-nullable, so it has no null state and defaults to DateTime.MinValue.
        /// </summary>
        public DateTime dPOADate { get; set; }
        public string cExportDataFor { get; set; }
        public string cFirmFilter { get; set; }
        public string cClientFilter { get; set; }
        public string cExchangeCode { get; set; }
        public string cBookTypeCode { get; set; }
        public int nInVarMargin { get; set; }
        public string cVersionControl { get; set; }
        public string cSelectedFirms { get; set; }
        public int nIgnoreFirm { get; set; }
        public bool lMarginacrosscompanies { get; set; }
        public bool lPoastockacrosscompanies { get; set; }
        public bool lIgnoreprodr { get; set; }
    }
}
