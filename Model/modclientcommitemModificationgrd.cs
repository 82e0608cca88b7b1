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
    }
}
