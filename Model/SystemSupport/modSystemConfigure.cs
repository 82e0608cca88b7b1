/*
 * Holds one terminal's machine details as plain properties. Firm, operator, network and board
 * identity are strings, while hardware sizes and OS numbers are long, with no logic.
 */
using System;

namespace Model.SystemSupport
{
    /// <summary>The machine details of a login terminal (table TBLSYSTEMCONFIGURE).</summary>
    public class modSystemConfigure
    {
        public string CFIRMNUMBER { get; set; }
        public string COPERATOR { get; set; }
        public string CCOMPUTERNAME { get; set; }
        public string CDNSSERVERIPADDRESS { get; set; }
        public string CMACADDRESS { get; set; }
        public string CFLOPPYDRIVENO { get; set; }
        public long NPROCESSORSPEED { get; set; }
        public string CNETWORKCARDDESCRIPTION { get; set; }
        public long NLARGEDISKSPACE { get; set; }
        public long NMEMORYSIZE { get; set; }
        public long NOSTYPE { get; set; }
        public long NOSVERSION { get; set; }
        public long NOSBUILD { get; set; }
        public long NDRIVECAPACITY { get; set; }
        public long NLOGICALDRIVECAPACITY { get; set; }
        /// <summary>
        /// NCDROMPRESENT is a long, not a bool, so any presence test on it is numeric.
        /// </summary>
        public long NCDROMPRESENT { get; set; }
        public string CBIOSVERSION { get; set; }
        public string CBIOSVENDOR { get; set; }
        /// <summary>
        /// DBIOSDATE is non-nullable, so a row with no date reads as DateTime.MinValue, the same as
        /// an object where the date was never set.
        /// </summary>
        public DateTime DBIOSDATE { get; set; }
        public string CIPADDRESS { get; set; }
        public string CMOTHERBOARDMANUFACTURER { get; set; }
        public string CMAINBOARDNAME { get; set; }
        public string CMAINBOARDVERSION { get; set; }
        public string CMAINBOARDSERIALNO { get; set; }
    }
}
