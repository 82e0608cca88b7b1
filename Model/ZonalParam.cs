using System;

namespace Model
{
    /// <summary>ZonalParam: the values DAL and BLL set and read on it.</summary>
    public class ZonalParam
    {
        public string iczonalcode { get; set; }
        public string icfirmnumber { get; set; }
        public string icfinancialyear { get; set; }
        public string iczonalname { get; set; }
        public string iczonaladdress1 { get; set; }
        public string iczonaladdress2 { get; set; }
        public string iczonaladdress3 { get; set; }
        public string icuseraction { get; set; }
    }
}
