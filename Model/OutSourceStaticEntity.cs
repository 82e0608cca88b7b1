/*
 * Holds one per-client row: four string identifiers followed by many double amounts. The class has
 * no methods, so no amount is derived from another. A caller that needs a row total must add the
 * doubles itself, and any amount that is never set stays 0.
 */
namespace Model
{
    /// <summary>OutSourceStaticEntity: the values the BLL sets and reads on it.</summary>
    public class OutSourceStaticEntity
    {
        public string _CSERVICEBRANCH { get; set; }
        public string _CBRANCHCODE { get; set; }
        public string _CCLIENTCODE { get; set; }
        public string _UCCCLIENTCATEGORY { get; set; }
        /// <summary>
        /// Every amount from here down is a double that defaults to 0, so an absent figure and a
        /// true zero look the same.
        /// </summary>
        public double _NNSEROLLING { get; set; }
        public double _NNSET2T { get; set; }
        public double _NBSEROLLING { get; set; }
        public double _NBSET2T { get; set; }
        public double _NNSEFUTURES { get; set; }
        public double _NNSECURRENCY { get; set; }
        public double _NNSEFUTURESBILL { get; set; }
        public double _NNSECURRENCYBILL { get; set; }
        public double _NMCXCURRENCY { get; set; }
        /// <summary>
        /// Each member is a separate figure; setting one leaves all the others unchanged.
        /// </summary>
        public double _NMCXCURRENCYBILL { get; set; }
        public double _NECONFIRMATION { get; set; }
        public double _NMARGINSTMT { get; set; }
        public double _NSPECIALENVELOPE { get; set; }
        public double _NBSEFUTURES { get; set; }
        public double _NBSEBILL { get; set; }
        public double _NMCXSXROLLING { get; set; }
        public double _NMCXSXT2T { get; set; }
        public double _NMCXSXFUTURES { get; set; }
        public double _NMCXSXBILL { get; set; }
        public double _NBSEOFS { get; set; }
        public double _NNSEOFS { get; set; }
        public double _NBSECURR { get; set; }
        public double _NBSECURRBILL { get; set; }
    }
}
