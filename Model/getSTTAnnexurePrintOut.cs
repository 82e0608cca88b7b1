/*
 * Carries one row of transaction and STT figures. Client, contract, scrip and exchange codes are
 * strings, quantities and amounts are doubles, and the transaction and expiry dates are DateTime.
 * No member is computed from another.
 */
using System;

namespace Model
{
    /// <summary>getSTTAnnexurePrintOut: the values the BLL sets and reads on it.</summary>
    public class getSTTAnnexurePrintOut
    {

        public string BOOKTYPE { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCONTRACT { get; set; }
        public string CPRODUCTDESCRIPTION { get; set; }
        public string CSCRIPNAME { get; set; }
        /// <summary>
        /// DTOFTRAN and DEXPIRYDATE are non-nullable, so a row without an expiry still holds
        /// DateTime.MinValue there.
        /// </summary>
        public DateTime DTOFTRAN { get; set; }
        public string EXCHCODE { get; set; }
        public double NBUYQTY { get; set; }
        public double NDERCURSTTAMOUNT { get; set; }
        public double NEXAMOUNT { get; set; }
        public double NEXPREMAMOUNT { get; set; }
        public double NFUTSTTAMOUNT { get; set; }
        public double NOPTCURSTTAMOUNT { get; set; }
        public double NOPTSTTAMOUNT { get; set; }
        /// <summary>
        /// NPRODUCTCODE is held as a double, not a string.
        /// </summary>
        public double NPRODUCTCODE { get; set; }
        public double NSELLQTY { get; set; }
        public double NSTTONEX { get; set; }
        public double NSTTONJOB { get; set; }
        public double NSTTJOBVALUE { get; set; }
        public double NSTTPDELVALUE { get; set; }
        public double NSTTSDELVALUE { get; set; }
        public double NSTTONPREMEX { get; set; }
        public double NSTTPONDEL { get; set; }
        public double NSTTSONDEL { get; set; }
        /// <summary>
        /// NTOTALVALUE is stored as given: setting NBUYQTY to 10 and NWAP to 5 leaves it at 0 until
        /// it is assigned.
        /// </summary>
        public double NTOTALVALUE { get; set; }
        public double NWAP { get; set; }
        public double VALLAN { get; set; }
        public string CINSTRUTYP { get; set; }
        public string CSCRIPCODE { get; set; }
        public DateTime DEXPIRYDATE { get; set; }
    }
}
