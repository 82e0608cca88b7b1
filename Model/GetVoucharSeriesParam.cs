/*
 * Carries one voucher series parameter set between layers as settable properties with no logic.
 */
using System;

namespace Model
{
    /// <summary>GetVoucharSeriesParam: the values DAL and BLL set and read on it.</summary>
    public class GetVoucharSeriesParam
    {
        public string ICSERIRSCODE { get; set; }
        public string ICEXCHANGECODE { get; set; }
        public string ICFIRMNUMBER { get; set; }
        public string ICFINANCIALYEAR { get; set; }
        public string ICSERIESDESCRIPTION { get; set; }
        public string ICSERIESBRANCH { get; set; }
        public string ICSERIESTAG { get; set; }
        public string ICSERIESTYPE { get; set; }
        /// <summary>
        /// IDSERIESDATE is a string, not DateTime, so its format is whatever the caller supplies.
        /// </summary>
        public string IDSERIESDATE { get; set; }
        public string ICSERIESMONTH { get; set; }
        /// <summary>
        /// INLASTSERIESNUMBER and INSERIESCORRELATE are ints that start at 0, and nothing here
        /// advances or checks the series number.
        /// </summary>
        public int INLASTSERIESNUMBER { get; set; }
        public int INSERIESCORRELATE { get; set; }
        public string ICBANKCODE { get; set; }
        public string ICUSERACTION { get; set; }
    }
}
