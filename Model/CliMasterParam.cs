using System;

namespace Model
{
    /// <summary>CliMasterParam: the values DAL and BLL set and read on it.</summary>
    public class CliMasterParam
    {
        public string icclientcode { get; set; }
        public string icJobBrok { get; set; }
        public string icDelBrok { get; set; }
        public string icCarryBrok { get; set; }
        public string icTurnBrok { get; set; }
        public string icBrokII { get; set; }
        public string icfirmnumber { get; set; }
        public string iccterminal { get; set; }
    }
}
