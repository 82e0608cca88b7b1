/*
 * Holds a client's demat identifiers, an operator name and a nullable decimal halting value that
 * is null when unset.
 */
namespace Model
{
    public class getdematdetails
    {
        public string CCLIENTCODE { get; set; }
        public string DpCode { get; set; }
        public string DpId { get; set; }
        public string CDpid { get; set; }
        /// <summary>
        /// The constants spell the exact names of four properties, so string-based binding can
        /// refer to them. Renaming a property without its constant breaks that link, and DpCode and
        /// DpId have no constant.
        /// </summary>
        public static class DataPropertyName
        {
            public const string CDpclientcode = "CDpclientcode";
            public const string CDpid = "CDpid";
            public const string COpname = "COpname";
            public const string halting = "halting";
        }
        public string COpname { get; set; }
        public string CDpclientcode { get; set; }
        public decimal? halting { get; set; }
    }
}
