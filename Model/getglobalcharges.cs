using System;

namespace Model
{
    /// <summary>getglobalcharges: the values DAL and BLL set and read on it.</summary>
    public class getglobalcharges
    {
        public string icuact { get; set; }
        public string CCHARGECODE { get; set; }
        public string CCHARGEDESC { get; set; }
        public string CDEFAULT { get; set; }
        public string icgriddetails { get; set; }
    }
}
