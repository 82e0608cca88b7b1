using System;

namespace Model
{
    /// <summary>tblDeleteDay: the values DAL and BLL set and read on it.</summary>
    public class tblDeleteDay
    {
        public string _EXCHCODE { get; set; }
        public string _GROUPNAME { get; set; }
        public string _GROUPCODE { get; set; }
        public int _VALLAN { get; set; }
        public int _SETTLEVALLAN { get; set; }
        public string STATUS { get; set; }
        public string _OPDATE { get; set; }
        public string _CLDATE { get; set; }
    }
}
