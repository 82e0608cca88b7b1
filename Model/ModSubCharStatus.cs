using System;

namespace Model
{
    /// <summary>ModSubCharStatus: the values DAL and BLL set and read on it.</summary>
    public class ModSubCharStatus
    {
        public string CCLIENTCODE { get; set; }
        public string MachineID { get; set; }
        public int Statuscode { get; set; }
        public char SubCharStatus { get; set; }
        public string buyorsell1 { get; set; }
        public string buyorsell2 { get; set; }
        public string settno1 { get; set; }
        public string settno2 { get; set; }
        public string DDTOFTRAN { get; set; }
        public string CACCOUNTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CFAMILYCODE { get; set; }
        public string CSUBCODE { get; set; }
        public string CTERMINALCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string DRECEIPTDATE { get; set; }
        public string DENDDATE { get; set; }
        public string DEXPIRYDATE { get; set; }
        public string DVALIDUPTO { get; set; }
        public string NCREDITAMOUNT { get; set; }
        public string NDEBITAMOUNT { get; set; }
        public string NBALANCECREDIT { get; set; }
        public string CCHARGEINTERVAL { get; set; }
        public string NDAYSPENDING { get; set; }
        public string NUTILPERCENT { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CEXCHANGE { get; set; }
        public string NBGAMOUNT { get; set; }
        public string NBLOCKAMT { get; set; }
        public string NCASHAMOUNT { get; set; }
        public string NCOVERBGAMOUNT { get; set; }
        public string NFDAMOUNT { get; set; }
        public string NGOVTSEC { get; set; }
        public string NMFAMOUNT { get; set; }
        public string NOTHERCASH { get; set; }
        public string NSTOCKVALUE { get; set; }
        public string NUNUSEDCOLL { get; set; }
        public string NCLEARINGMEMBER { get; set; }
        public string NPROSTOCKVALUE { get; set; }
        public string NCLCASHAMOUNT { get; set; }
        public string NCLFDAMOUNT { get; set; }
        public string NADDCLIENTALCCASH { get; set; }
        public string NCLIENTBGAMOUNT { get; set; }
        public string NUNALLOCATEDFUNDS { get; set; }
        public string NPREFERENCE { get; set; }
        public string CCOUNTRY { get; set; }
        public string CGSTNUMBER { get; set; }
        public string CSTATE { get; set; }
        public string CNCDXSTATECODE { get; set; }
        public string CSTAMPSTATE { get; set; }
        public string NCGSTPERCENT { get; set; }
        public string NGSTSTATECODE { get; set; }
        public string NIGSTPERCENT { get; set; }
        public string NNOSERVICETAX { get; set; }
        public string NSGSTPERCENT { get; set; }
        public string NUGSTPERCENT { get; set; }
        public string NUNIONTERRITORY { get; set; }
        public string CGSTSTATEADDRESS { get; set; }
        public string CMBCHRGCD { get; set; }
        public string csfrmst { get; set; }
    }
}
