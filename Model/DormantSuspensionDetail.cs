/*
 * Holds one client row for dormant suspension. Opening and status date range values and two
 * NENTIRE fields are kept as strings, beside the client's contact, status and flag text and four
 * typed dates.
 */
using System;

namespace Model
{
    /// <summary>DormantSuspensionDetail: the values DAL and BLL set and read on it.</summary>
    public class DormantSuspensionDetail
    {
        public string NENTIREOPDATE { get; set; }
        public string NENTIRECLSTATUS { get; set; }
        public string DOPENINGFROM { get; set; }
        public string DOPENINGTO { get; set; }
        public string DCLIENTSTATUSFROM { get; set; }
        public string DCLIENTSTATUSTO { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CMOBILENO { get; set; }
        public string CEMAILID { get; set; }
        public string CCLIENTSTATUS { get; set; }
        public string CCLSTATUSREMARK { get; set; }
        public string CACTIVEFLAG { get; set; }
        /// <summary>
        /// DCLSTATUS, DLASTTRADEDT, DLASTTRANSDT and DOPENING are non-nullable DateTime values that
        /// read DateTime.MinValue until set.
        /// </summary>
        public DateTime DCLSTATUS { get; set; }
        public DateTime DLASTTRADEDT { get; set; }
        public DateTime DLASTTRANSDT { get; set; }
        public DateTime DOPENING { get; set; }
    }
}
