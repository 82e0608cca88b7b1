/*
 * Carries the input options for a WMS report run: int and string flags, an optional date range and
 * a ledger date.
 */
using System;

namespace Model
{
    /// <summary>ModSydaliaWmsReport: the values DAL and BLL set and read on it.</summary>
    public class ModSydaliaWmsReport
    {
        public int INENTIREDATE { get; set; }
        public int INMODIFIEDDATE { get; set; }
        public string INACTIVECLIENTS { get; set; }
        public string INWMSFLAG { get; set; }
        public string INBANKWMSFLAG { get; set; }
        /// <summary>
        /// The range dates are nullable, so an unset one reads null, while IDLEDGERDATE reads
        /// DateTime.MinValue.
        /// </summary>
        public DateTime? IDSTARTDATE { get; set; }
        public DateTime? IDENDDATE { get; set; }
        public string IC2OR3INONE { get; set; }
        public string ICSCHEDULER { get; set; }
        public DateTime IDLEDGERDATE { get; set; }
    }
}
