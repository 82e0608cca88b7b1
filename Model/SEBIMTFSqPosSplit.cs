/*
 * Holds one record as public auto-properties with no logic, so any checking or calculation happens
 * in the code that fills or reads it. NTRANSACTION and NSUBTRANSACTION are double, but
 * NPRODUCTCODE and NCLEARVALLAN are int, so moving values between these members needs explicit
 * conversion.
 */
using System;

namespace Model
{
    public class SEBIMTFSqPosSplit
    {
        public string CCLIENTCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public double NTRANSACTION { get; set; }
        public double NSUBTRANSACTION { get; set; }
        public int NPRODUCTCODE { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CEXCHCODE { get; set; }
        public string CBOOKTYPECODE { get; set; }
        public double NVALLAN { get; set; }
        /// <summary>
        /// A non-nullable DateTime, so a record that was never given a date reads as
        /// DateTime.MinValue, not null.
        /// </summary>
        public DateTime DDTOFTRAN { get; set; }
        public double NQUANTITY { get; set; }
        public string CBUYSELL { get; set; }
        public double NMARKETRATE { get; set; }
        public double NFINALRATE { get; set; }
        public string CTERMINALNUMBER { get; set; }
        public string CSAUDATYPE { get; set; }
        public string CSPECIALIND { get; set; }
        public double NBROKPERCONTRACT { get; set; }
        public string CCLEAREXCHCODE { get; set; }
        public string CCLEARBOOKTYPECODE { get; set; }
        /// <summary>
        /// This is an int, unlike NVALLAN, which is a double. Assigning a fractional value here
        /// needs an explicit cast that drops the fraction.
        /// </summary>
        public int NCLEARVALLAN { get; set; }
        public double NCLIENTSCRIPTOTAL { get; set; }
        public double NCLIENTSCRIPSUMTOTAL { get; set; }
        public double NSELLTRANSFER { get; set; }
        public double NBUYTRANSFER { get; set; }
        public double NSQOFFTOTAL { get; set; }
        public string CSQOFFEXCHANGE { get; set; }
        public double NSELLSQUAREOFF { get; set; }
        public double NBUYSQUAREOFF { get; set; }
        public double NCLIENTSCRIPSQTOTAL { get; set; }
        public double NCLIENTSCRIPSQSUMTOTAL { get; set; }
        public double NSELLSQSQUAREOFF { get; set; }
        public string CCLIENTNAME { get; set; }
        /// <summary>
        /// CBRANCHCODE1 is a separate property from CBRANCHCODE. This class never keeps the two in
        /// step.
        /// </summary>
        public string CBRANCHCODE1 { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CBOOKTYPE { get; set; }
        public string CCLEARBOOKTYPE { get; set; }
    }
}
