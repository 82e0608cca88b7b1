/*
 * Holds one order's times, trade number, client code, and related person and bank details as plain
 * string properties.
 */
namespace Model
{
    /// <summary>ModOrderDetailSC: the values the BLL sets and reads on it.</summary>
    public class ModOrderDetailSC
    {
        /// <summary>
        /// Times are strings, so sorting them sorts text rather than time values.
        /// </summary>
        public string CORDERTIME { get; set; }
        public string CTRADENUMBER { get; set; }
        public string CTRADETIME { get; set; }
        public string CDESCRIPTION { get; set; }
        public string CLIENTCODE { get; set; }
        public string BENNAME { get; set; }
        /// <summary>
        /// The birth date is a string, not a DateTime, so its format is whatever the caller stores
        /// and no date check happens here.
        /// </summary>
        public string BENBIRTHDATE { get; set; }
        public string BENNATIONALITY { get; set; }
        public string BENPRIMARYID { get; set; }
        public string BENPRIMARYIDVALUE { get; set; }
        public string BENCOUNTRYRESIDENCE { get; set; }
        public string BENSTATUS { get; set; }
        public string ACCOUNTTYPE { get; set; }
        public string SETTACCOUNT { get; set; }
        public string BANKNAME { get; set; }
        public string BRANCH_NAME { get; set; }
        public string BRANCH_SWIFTBIC_CD { get; set; }
        public string CORDERNUMBER { get; set; }
    }
}
