/*
 * Holds one client's grouping codes, such as branch, family, sub-family and group, as strings with
 * no logic or validation.
 */
namespace Model
{
    /// <summary>getMarginClientMaster: the values the BLL sets and reads on it.</summary>
    public class getMarginClientMaster
    {
        /// <summary>
        /// Null until set; the type enforces neither presence nor uniqueness of the client code.
        /// </summary>
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CTERMCODE { get; set; }
        public string CINTERNALCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CSUBCODE { get; set; }
        public string CGROUPCODE { get; set; }
        public string CSUBFAMILY { get; set; }
    }
}
