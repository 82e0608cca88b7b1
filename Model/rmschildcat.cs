/*
 * Holds a flat row of limit, product and order fields as public properties with no logic. Four
 * doubles hold the limits, and nothing checks them against each other.
 */
using System;

namespace Model
{
    /// <summary>rmschildcat: the values DAL and BLL set and read on it.</summary>
    public class rmschildcat
    {
        public string tcoptname { get; set; }
        public string tcchequeno { get; set; }
        public string tcreceiptno { get; set; }
        public string tcoldchequeno { get; set; }
        public string CALLLEVELCATEGORY { get; set; }
        /// <summary>
        /// A double here, while CPRODUCTCODE further down is a string; they are separate members
        /// and are never converted into each other.
        /// </summary>
        public double NPRODUCTCODE { get; set; }
        public string CCHILDLEVELCATEGORY { get; set; }
        public string CUCCCATEGORY { get; set; }
        public double NEXPOSURELIMIT { get; set; }
        public double NTURNOVERLIMIT { get; set; }
        public double NGROSSEXPOSUREDERLIMIT { get; set; }
        public double NCOMBINEDLIMIT { get; set; }
        public string CSEGMENT { get; set; }
        public string CPRODUCTDESCRIPTION { get; set; }
        public DateTime dTransactionDate { get; set; }
        public string cOrderId { get; set; }
        /// <summary>
        /// Despite the c prefix used by most text members, cOrderTransDate and cDate are DateTime
        /// values that read DateTime.MinValue when unset.
        /// </summary>
        public DateTime cOrderTransDate { get; set; }
        public DateTime cDate { get; set; }
        public string CPRODUCTCODE { get; set; }
        public string cScripCode { get; set; }
        public double nQuantity { get; set; }
        public string cLedgerCode { get; set; }
        public string cPAN { get; set; }
        public string cAccountCode { get; set; }
        public string cFIrmCode { get; set; }
        public string cTPSource { get; set; }
        public string cTPSEntryDetails { get; set; }
        public string cStatus { get; set; }
    }
}
