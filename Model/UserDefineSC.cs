/*
 * Holds seventeen string values: the slots cxuserdefined1 through cxuserdefined9, then eight more
 * named fields. All are plain auto-properties that start as null.
 */
namespace Model
{
    public class UserDefineSC
    {
        public string cxuserdefined1 { get; set; }
        public string cxuserdefined2 { get; set; }
        public string cxuserdefined3 { get; set; }
        public string cxuserdefined4 { get; set; }
        public string cxuserdefined5 { get; set; }
        public string cxuserdefined6 { get; set; }
        public string cxuserdefined7 { get; set; }
        public string cxuserdefined8 { get; set; }
        public string cxuserdefined9 { get; set; }
        public string CPARTNERSUID { get; set; }
        /// <summary>
        /// NCORRISDNUMBER is a string despite its N prefix, so leading zeros or symbols survive
        /// unchanged.
        /// </summary>
        public string NCORRISDNUMBER { get; set; }
        public string CCORRSTDNO { get; set; }
        public string CCORRTEL1 { get; set; }
        public string CEXCHANGE { get; set; }
        public string CBOOKTYPE { get; set; }
        public string CBROKERAGE { get; set; }
        public string CPRODDESC { get; set; }
    }
}
