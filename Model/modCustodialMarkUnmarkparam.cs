using System;

namespace Model
{
    /// <summary>modCustodialMarkUnmarkparam: the values DAL and BLL set and read on it.</summary>
    public class modCustodialMarkUnmarkparam
    {
        public int tnAngleselection { get; set; }
        public string Trasdt { get; set; }
        public string tcCashsettlementfilter { get; set; }
        public string tcFosettlementfilter { get; set; }
        public string tcTrantype { get; set; }
        public string ClientCode { get; set; }
        public string ScripCode { get; set; }
    }
}
