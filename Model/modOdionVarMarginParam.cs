using System;

namespace Model
{
    /// <summary>modOdionVarMarginParam: the values DAL and BLL set and read on it.</summary>
    public class modOdionVarMarginParam
    {
        public string icgroupcode { get; set; }
        public string invarmargin { get; set; }
    }
}
