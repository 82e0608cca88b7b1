/*
 * Holds one row of special brokerage terms as plain properties. Its first sixteen columns match
 * the same-named in/ic fields of SpecialTermsConditionBrokParam, in upper case and with the same
 * types, so copying between the two maps name to name with no conversion.
 */
namespace Model
{
    /// <summary>SpecialTermsCursor: the values the BLL sets and reads on it.</summary>
    public class SpecialTermsCursor
    {
        public string CEXCHCODE { get; set; }
        public string CBOOKTYPECODE { get; set; }
        public double NSETTLEMENT { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public double NPRODUCTCODE { get; set; }
        public double NBROKRATE { get; set; }
        public string CBROKRS { get; set; }
        public double NDSQUARE { get; set; }
        public string CDSQRS { get; set; }
        public double NVSQUARE { get; set; }
        public string CVSQAURERS { get; set; }
        public double NOPENPOS { get; set; }
        public string COPPOSRS { get; set; }
        public double NDBROKRATE { get; set; }
        public string CDBROKRS { get; set; }
        /// <summary>
        /// CVALID and CREMARK have no counterpart in SpecialTermsConditionBrokParam.
        /// </summary>
        public string CVALID { get; set; }
        public string CREMARK { get; set; }
    }
}
