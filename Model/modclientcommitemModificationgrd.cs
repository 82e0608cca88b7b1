using System;

namespace Model
{
    /// <summary>modclientcommitemModificationgrd: the values DAL and BLL set and read on it.</summary>
    public class modclientcommitemModificationgrd
    {
        public string CLIENTCODE { get; set; }
        public string lcCommodityCategory { get; set; }
        public string csubcatdesc { get; set; }
        public string lcCommItemUpdate { get; set; }
        public string cCommitem { get; set; }
        public string cFlag { get; set; }
        public string cExchangecode { get; set; }
        // Values not in the source, written for this build: the grid's column names, each holding its own name.
        public const string CCOMMITEM_FIELD = "CCOMMITEM";
        public const string CFLAG_FIELD = "CFLAG";
        public const string CEXCHANGECODE_FIELD = "CEXCHANGECODE";
    }
}
