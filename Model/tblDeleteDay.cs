using System;

namespace Model
{
    /// <summary>tblDeleteDay: the values DAL and BLL set and read on it.</summary>
    public class tblDeleteDay
    {
        public string _EXCHCODE { get; set; }
        public string _GROUPNAME { get; set; }
        public string _GROUPCODE { get; set; }
        public double _VALLAN { get; set; }
        public double _SETTLEVALLAN { get; set; }
        public bool _NSEL { get; set; }
        public string STATUS { get; set; }
        public System.DateTime _OPDATE { get; set; }
        public System.DateTime _CLDATE { get; set; }
    }
}
