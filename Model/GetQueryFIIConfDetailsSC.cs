/*
 * Describes one configured field as plain properties: its name, a position, header, prefix, suffix
 * and format strings, a retrieve and group field, and an Excel column number.
 */
namespace Model
{
    /// <summary>GetQueryFIIConfDetailsSC: the values the BLL sets and reads on it.</summary>
    public class GetQueryFIIConfDetailsSC
    {
        public string CFIELDNAME { get; set; }
        /// <summary>
        /// NORDERNUMBER and NEXCELCOLUMN are 0 when not set, and no range is checked on either.
        /// </summary>
        public int NORDERNUMBER { get; set; }
        public string CHEADERVALUE { get; set; }
        public string CPREFIXVALUE { get; set; }
        public string CSUFFIXVALUE { get; set; }
        public string CFORMATVALUE { get; set; }
        public string CRETRIVEFIELD { get; set; }
        public string CGROUPFIELDNAME { get; set; }
        public int NEXCELCOLUMN { get; set; }
    }
}
