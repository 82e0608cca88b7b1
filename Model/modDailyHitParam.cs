using System;

namespace Model
{
    /// <summary>modDailyHitParam: the values DAL and BLL set and read on it.</summary>
    public class modDailyHitParam
    {
        public int tnEntiremenu { get; set; }
        public string tcMenuoption { get; set; }
        public int tnEntireoperator { get; set; }
        public string tcOperatorname { get; set; }
        public DateTime tdDailstarthitdate { get; set; }
        public DateTime tdDailendhitdate { get; set; }
        public string tcFiredfrom { get; set; }
    }
}
