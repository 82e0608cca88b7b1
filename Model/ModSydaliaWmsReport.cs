using System;

namespace Model
{
    /// <summary>ModSydaliaWmsReport: the values DAL and BLL set and read on it.</summary>
    public class ModSydaliaWmsReport
    {
        public string INENTIREDATE { get; set; }
        public string INMODIFIEDDATE { get; set; }
        public string INACTIVECLIENTS { get; set; }
        public string INWMSFLAG { get; set; }
        public string INBANKWMSFLAG { get; set; }
        public string IDSTARTDATE { get; set; }
        public string IDENDDATE { get; set; }
        public string IC2OR3INONE { get; set; }
        public string ICSCHEDULER { get; set; }
        public DateTime IDLEDGERDATE { get; set; }
    }
}
