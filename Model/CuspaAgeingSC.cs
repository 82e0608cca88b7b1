using System;

namespace Model
{
    /// <summary>CuspaAgeingSC: the values the BLL sets and reads on it.</summary>
    public class CuspaAgeingSC
    {
        public string AGEING { get; set; }
        public string AGEINGNO { get; set; }
        public string AGEINGNONEW { get; set; }
        public string AMOUNT { get; set; }
        public string CLCODE { get; set; }
        public string CLNAME { get; set; }
        public string ISNAMETEXTCODE { get; set; }
        public string OPENDAYS { get; set; }
        public string PHONE { get; set; }
        public string TRANDATE { get; set; }
        public string TYPE { get; set; }
        public string UPTO { get; set; }
        public string AG { get; set; }
        public string BGT { get; set; }
        public string CO { get; set; }
        public string DO { get; set; }
        public string FD { get; set; }
        public string GT { get; set; }
        public string JP { get; set; }
        public string LT { get; set; }
        public string PD { get; set; }
        public string SC { get; set; }
        public string SG { get; set; }
        public string SK { get; set; }
        public string SP { get; set; }
        public string TAMT { get; set; }
        public string WF { get; set; }
        public string AX { get; set; }
        public string LW { get; set; }
        public string ZW { get; set; }
        public string PU { get; set; }
        public string PZ { get; set; }
        public string PY { get; set; }
        public string IB { get; set; }
        public string IC { get; set; }
        public string ID { get; set; }
        public string AS { get; set; }
        public string AT { get; set; }
        public string MK { get; set; }
        public string PX { get; set; }
        public string PK { get; set; }
        public string CCLIENTCODE { get; set; }
        public string COMPCODE { get; set; }
        public string ISINCODE { get; set; }
        public string CDPID { get; set; }
        public string CDPCODE { get; set; }
        public string CPLEDGEEDPID { get; set; }
        public string CPLEDGEEDPCODE { get; set; }
        public double NMAINDPTRANSACTIONNO { get; set; }
        public DateTime DDTOFTRAN { get; set; }
        public double NACCEPTEDQTY { get; set; }
        public double NRETURNEDQTY { get; set; }
        public double NCUSPASTOCK { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CFAMILY { get; set; }
        public string CTERMCODE { get; set; }
        public string CBRCODE { get; set; }
        public string CSUBCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public double NCUSPVAL { get; set; }
        public double NMARKETRATE { get; set; }
        public double NNETVALUE { get; set; }
        public double NRUNVALUE { get; set; }
        public string CSTKCODE { get; set; }
        public string CSYMBOL { get; set; }
        public string CSERIES { get; set; }
        public string CSMSCODE { get; set; }
        public double NNETFINALDRCR1 { get; set; }
        public double NSELLQTY { get; set; }
    }
}
