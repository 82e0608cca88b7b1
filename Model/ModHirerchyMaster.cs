/*
 * Holds one hierarchy master record. It carries firm and year, national head code and name,
 * address, contact and email fields, an optional code and name, a row number, and cOption and
 * cUserAction markers.
 */
using System;

namespace Model
{
    /// <summary>ModHirerchyMaster: the values DAL and BLL set and read on it.</summary>
    public class ModHirerchyMaster
    {
        public string cFirmnumber { get; set; }
        /// <summary>
        /// nFinancialyear and nPincode are strings, so leading zeros and separators are kept as
        /// typed.
        /// </summary>
        public string nFinancialyear { get; set; }
        public string cNationalheadcode { get; set; }
        public string cNationalheadname { get; set; }
        public string cAddress1 { get; set; }
        public string cAddress2 { get; set; }
        public string cAddress3 { get; set; }
        public string cCity { get; set; }
        public string nPincode { get; set; }
        public string cCountry { get; set; }
        public string cState { get; set; }
        public string cEmail { get; set; }
        public string cEmailcc { get; set; }
        public string cEmailbc { get; set; }
        public string cMobile { get; set; }
        public string cOptionalCode { get; set; }
        public string cOptionalName { get; set; }
        public int nRowNumber { get; set; }
        public string cOption { get; set; }
        public string cUserAction { get; set; }
    }
}
