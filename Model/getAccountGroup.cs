using System;

namespace Model
{
    /// <summary>getAccountGroup: the values DAL and BLL set and read on it.</summary>
    public class getAccountGroup
    {
        public string ActGroupCode { get; set; }
        public string ActGroupName { get; set; }
        public string MainLevelGroupType { get; set; }
        public short lnLevelno { get; set; }
        public string icuact { get; set; }
        public string code { get; set; }
        public string SecondLevelGroupType { get; set; }
        public string ClientName { get; set; }
        public int NROWNUMBER { get; set; }
    }
}
