using System;

namespace Model
{
    /// <summary>StateWiseStampSC: the values DAL and BLL set and read on it.</summary>
    public class StateWiseStampSC
    {
        public string Cstate { get; set; }
        public string cStateName { get; set; }
        public string cStampon { get; set; }
        public string nJobstampcharges { get; set; }
        public string nDeliverystampcharges { get; set; }
        public string nJobstampocharges { get; set; }
        public string nDeliverystampocharges { get; set; }
        public string nMinimumamount { get; set; }
        public string nMaximumamount { get; set; }
        public string nAgriJobstampcharges { get; set; }
        public string nBondJobstampcharges { get; set; }
        public string nBondDeliverystampcharges { get; set; }
        public string nBondJobstampocharges { get; set; }
        public string nBondDeliverystampocharges { get; set; }
        public string NDAYMAXIMUMAMOUNT { get; set; }
        public string NDAYMINIMUMAMOUNT { get; set; }
        public string ingstapplicable { get; set; }
        public string NDELMAXIMUMAMOUNT { get; set; }
        public string NDELMINIMUMAMOUNT { get; set; }
        public string NJOBMAXIMUMAMOUNT { get; set; }
        public string NJOBMINIMUMAMOUNT { get; set; }
        public string NOPTIONCHARGES { get; set; }
        public string NEXASSCHARGES { get; set; }
        public string NOFFERFORSALE { get; set; }
        public string NTAKEOVER { get; set; }
        public string Ccashsearchcode { get; set; }
        public string cExchcode { get; set; }
    }
}
