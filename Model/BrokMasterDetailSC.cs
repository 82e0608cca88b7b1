using System;

namespace Model
{
    /// <summary>BrokMasterDetailSC: the values DAL and BLL set and read on it.</summary>
    public class BrokMasterDetailSC
    {
        public string Cexchange { get; set; }
        public string Cbooktypecode { get; set; }
        public string Cbooktype { get; set; }
        public string Cproddesc { get; set; }
        public int Nprodcode { get; set; }
        public string Cbrokcode { get; set; }
        public string Cbrokname { get; set; }
    }
}
