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
        public string NPROCESSORSPEED { get; set; }
        public string CNETWORKCARDDESCRIPTION { get; set; }
        public string NLARGEDISKSPACE { get; set; }
        public string NMEMORYSIZE { get; set; }
        public string NOSTYPE { get; set; }
        public string NOSVERSION { get; set; }
        public string NOSBUILD { get; set; }
        public string NDRIVECAPACITY { get; set; }
        public string NLOGICALDRIVECAPACITY { get; set; }
        public string NCDROMPRESENT { get; set; }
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
