/*
 * Holds one row in which transid, Ddpiflag and NROWNUMBER are ints, while nproductcode,
 * nfundingallowed and dclosuredate are strings, so parsing them is left to the reader.
 */
using System;

namespace Model
{
    /// <summary>POAIDMasterEntity: the values DAL and BLL set and read on it.</summary>
    public class POAIDMasterEntity
    {
        public int transid { get; set; }
        public string OOWNCODE { get; set; }
        public string DPID { get; set; }
        public string DPCode { get; set; }
        public string icuact { get; set; }
        public int Ddpiflag { get; set; }
        public string PledgeeName { get; set; }
        public string nproductcode { get; set; }
        public string nfundingallowed { get; set; }
        /// <summary>
        /// Text, not DateTime, so a missing value is null rather than DateTime.MinValue.
        /// </summary>
        public string dclosuredate { get; set; }
        public int NROWNUMBER { get; set; }
    }
}
