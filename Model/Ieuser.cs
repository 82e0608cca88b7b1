/*
 * Holds one operator's settings together with machine details such as IP, MAC, BIOS, mainboard,
 * memory, disk and OS numbers, plus several int flags and contact strings. It has no logic: ints
 * default to 0, strings to null and DBIOSDATE to DateTime.MinValue.
 */
using System;
namespace Model
{
    public class Ieuser
    {
        public string CFIRMNUMBER { get; set; }
        public string COPERATOR { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CALLOWLDLOGIN { get; set; }
        public string CIPCHECK { get; set; }
        public string CIPADDRESS { get; set; }
        public string CACCOUNTCODEPREFIX { get; set; }
        public string CFILEEXTENSION { get; set; }
        public string CCOMPUTERNAME { get; set; }
        public string CDNSSERVERIPADDRESS { get; set; }
        public string CMACADDRESS { get; set; }
        public string CVPNLOGIN { get; set; }
        public string CLOGINCREATEDBY { get; set; }
        /// <summary>
        /// NPROCESSID through NLOGICALDRIVECAPACITY are plain ints, so each holds at most
        /// 2,147,483,647, in whatever units the caller uses.
        /// </summary>
        public int NPROCESSID { get; set; }
        public string CFLOPPYDRIVENO { get; set; }
        public int NPROCESSORSPEED { get; set; }
        public string CNETWORKCARDDESCRIPTION { get; set; }
        public int NLARGEDISKSPACE { get; set; }
        public int NMEMORYSIZE { get; set; }
        public int NOSTYPE { get; set; }
        public int NOSVERSION { get; set; }
        public int NOSBUILD { get; set; }
        public int NSUBHO { get; set; }
        public int NDRIVECAPACITY { get; set; }
        public int NLOGICALDRIVECAPACITY { get; set; }
        public int NCDROMPRESENT { get; set; }
        public string CBIOSVERSION { get; set; }
        public string CBIOSVENDOR { get; set; }
        public DateTime DBIOSDATE { get; set; }
        public string CMOTHERBOARDMANUFACTURER { get; set; }
        public string CMAINBOARDNAME { get; set; }
        public string CMAINBOARDVERSION { get; set; }
        public string CMAINBOARDSERIALNO { get; set; }
        /// <summary>
        /// NLDDIET and the hierarchy members from NFAMILY to NRELATIONSHIPCODE are ints, unlike the
        /// string hierarchy codes in the other classes, so an unset value reads 0.
        /// </summary>
        public int NLDDIET { get; set; }
        public int NFAMILY { get; set; }
        public int NSUBFAMILY { get; set; }
        public int NDEALER { get; set; }
        public int NTEAMLEADER { get; set; }
        public int NINTRODUCER { get; set; }
        public int NRELATIONSHIPCODE { get; set; }
        public string cMobile { get; set; }
        public string cEmail { get; set; }
        public string cemailpdf { get; set; }
        public string cwhatsapppdf { get; set; }
        /// <summary>
        /// nDealeraccesscontrol is an int that reads 0 until set, and nothing here limits it to
        /// particular values.
        /// </summary>
        public int nDealeraccesscontrol { get; set; }
    }
}
