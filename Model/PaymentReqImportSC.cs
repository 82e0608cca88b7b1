/*
 * A plain row carrier with no logic. cClientcode and the other strings default to null,
 * nTokennumber and nproductcode default to 0, and the doubles default to 0.
 */
using System;

namespace Model
{
    /// <summary>PaymentReqImportSC: the values the BLL sets and reads on it.</summary>
    public class PaymentReqImportSC
    {
        /// <summary>
        /// dRequestdate is a non-nullable DateTime, so a row whose date was never assigned reads
        /// DateTime.MinValue rather than null.
        /// </summary>
        public DateTime dRequestdate { get; set; }
        public int nTokennumber { get; set; }
        public string cClientcode { get; set; }
        public string cClientname { get; set; }
        /// <summary>
        /// The amount and the other n-prefixed fractional fields are doubles, so sums of them are
        /// subject to binary rounding; for example, 0.1 + 0.2 gives 0.30000000000000004.
        /// </summary>
        public double nAmountrequested { get; set; }
        public int nproductcode { get; set; }
        public string cBankcode { get; set; }
        public string cBankmodeoftransfer { get; set; }
        public string cBankaccountnumber { get; set; }
        public string cIfsccode { get; set; }
        public double nnetavailablemargin { get; set; }
        public double ngrossexposure { get; set; }
        public double ncurrentpercentage { get; set; }
        public double ntodaydrcr { get; set; }
        public double nforthdrcr { get; set; }
        public double naccruedinterest { get; set; }
        public double ncreditgiven { get; set; }
        public double npercentage { get; set; }
        public double napprovedcredit { get; set; }
        public string crequestprocessed { get; set; }
        public string crequestedby { get; set; }
        public string capprovedby { get; set; }
        public string cvouchernumber { get; set; }
        public string cusernotes { get; set; }
        public string cstatus { get; set; }
    }
}
