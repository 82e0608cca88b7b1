using System;

namespace Model
{
    /// <summary>CustodianParam: the values DAL and BLL set and read on it.</summary>
    public class CustodianParam
    {
        public string icexchcode { get; set; }
        public string iccustodiancode { get; set; }
        public string icfirmnumber { get; set; }
        public string iccustodian { get; set; }
        public string icterminalcode { get; set; }
        public string iccustodianname { get; set; }
        public string icuact { get; set; }
    }
}
