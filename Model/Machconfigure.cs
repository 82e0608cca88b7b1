/*
 * Records one machine's configuration for a firm number. Names, addresses, BIOS and mainboard
 * details are strings, and hardware sizes and counts are ints. Values are stored as given, with no
 * conversion.
 */
using System;

namespace Model
{
    /// <summary>Machconfigure: the values DAL and BLL set and read on it.</summary>
    public class Machconfigure
    {
        public string CFIRMNUMBER { get; set; }
        public string CCOMPUTERNAME { get; set; }
        public string CDNSSERVERIPADDRESS { get; set; }
        public string CMACADDRESS { get; set; }
        public string CFLOPPYDRIVENO { get; set; }
        public int NPROCESSORSPEED { get; set; }
        public string CNETWORKCARDDESCRIPTION { get; set; }
        public int NLARGEDISKSPACE { get; set; }
        public int NMEMORYSIZE { get; set; }
        public int NOSTYPE { get; set; }
        /// <summary>
        /// Only the OS version is a double. The other numeric hardware fields are ints and read 0
        /// when unset.
        /// </summary>
        public double NOSVERSION { get; set; }
        public int NOSBUILD { get; set; }
        public int NDRIVECAPACITY { get; set; }
        public int NLOGICALDRIVECAPACITY { get; set; }
        public int NCDROMPRESENT { get; set; }
        public string CBIOSVERSION { get; set; }
        public string CBIOSVENDOR { get; set; }
        public string CBIOSDATE { get; set; }
        public string CIPADDRESS { get; set; }
        public string CMOTHERBOARDMANUFACTURER { get; set; }
        public string CMAINBOARDNAME { get; set; }
        public string CMAINBOARDVERSION { get; set; }
        public string CMAINBOARDSERIALNO { get; set; }
        public string COPERATOR { get; set; }
    }
}
