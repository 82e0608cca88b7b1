/*
 * Carries the filter inputs for a brokerage slab detail query. These cover exchange, book type and
 * product; zone, region, branch and firm filters with their entire flags; a date range; report and
 * display options; and an output file name.
 */
using System;

namespace Model
{
    /// <summary>ClientBrokerageSlabDetailParamSC: the values DAL and BLL set and read on it.</summary>
    public class ClientBrokerageSlabDetailParamSC
    {
        public int NENTIREEXCHANGE { get; set; }
        public string CEXCHANGECODE { get; set; }
        public int NENTIREBOOKTYPE { get; set; }
        public string CTEMPBOOOKTYPE { get; set; }
        /// <summary>
        /// DSTARTDATE and DENDDATE are strings, so no date format or order is checked here.
        /// </summary>
        public string DSTARTDATE { get; set; }
        public string DENDDATE { get; set; }
        public string CTRANSACTIONTYPE { get; set; }
        public int NENTIREPRODUCT { get; set; }
        public string CTEMPPRODUCTTYPE { get; set; }
        public string CMAINSTRING { get; set; }
        public string CSUBSTRING { get; set; }
        /// <summary>
        /// NENTIREZONE, NENTIREREGION and NENTIREBRANCH are strings, unlike the int flags
        /// NENTIREEXCHANGE, NENTIREBOOKTYPE and NENTIREPRODUCT.
        /// </summary>
        public string NENTIREZONE { get; set; }
        public string CZONEFILTER { get; set; }
        public string NENTIREREGION { get; set; }
        public string CREGIONFILTER { get; set; }
        public string NENTIREBRANCH { get; set; }
        public string CBRANCHFILTER { get; set; }
        public string CFIRMFILTER { get; set; }
        public string CREPORTTYPE { get; set; }
        public string CBOOKNAME { get; set; }
        public string CPRODUCTNAME { get; set; }
        public string CTYPE { get; set; }
        /// <summary>
        /// OptOption is a nullable int, so null marks it as not set, distinct from 0.
        /// </summary>
        public int? OptOption { get; set; }
        public string cFileName { get; set; }
    }
}
