/*
 * Carries one product record between the data and business layers as public auto-properties with
 * no behaviour, so unset ints stay 0 and unset strings stay null.
 */
using System;

namespace Model
{
    /// <summary>GetProductMaster: the values DAL and BLL set and read on it.</summary>
    public class GetProductMaster
    {
        public int NPRODUCTCODE { get; set; }
        public string CFIRMNUMBER { get; set; }
        public string CFINANCIALYEAR { get; set; }
        public string CPRODUCTDESCRIPTION { get; set; }
        public string CSEGMENT { get; set; }
        public string CFTFRONTENDPRODCODE { get; set; }
        public string CPRODTYPE { get; set; }
        public string CASIANPROFILE { get; set; }
        public int NASIANSUFFIX { get; set; }
        public int NASIANDRBALANCE { get; set; }
        public string CTRADESUFFIX { get; set; }
        public int NEQUATEFRONTENDCODE { get; set; }
        /// <summary>
        /// ProdCode and ProdDesc are strings kept apart from NPRODUCTCODE and CPRODUCTDESCRIPTION,
        /// so setting one pair does not fill the other.
        /// </summary>
        public string ProdCode { get; set; }
        public string ProdDesc { get; set; }
        /// <summary>
        /// CASIANDRBALANCE is a string that sits beside the int NASIANDRBALANCE, and the two are
        /// not kept in step.
        /// </summary>
        public string CASIANDRBALANCE { get; set; }
        public int NROWNUMBER { get; set; }
    }
}
