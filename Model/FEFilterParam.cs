using System;

namespace Model
{
    /// <summary>FEFilterParam: the values DAL and BLL set and read on it.</summary>
    public class FEFilterParam
    {
        public int IgnoreSoftProv { get; set; }
        public string clientType { get; set; }
        public string ZoneFilter { get; set; }
        public string RegionFilter { get; set; }
        public string FamilyFilter { get; set; }
        public string SubFamilyFilter { get; set; }
        public string BranchFilter { get; set; }
        public string DealerFilter { get; set; }
        public bool RecAddClient { get; set; }
    }
}
