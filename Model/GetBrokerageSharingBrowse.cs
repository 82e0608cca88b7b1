/*
 * Holds a browse row that joins a brokerage sharing header with one of its detail ranges and
 * rates.
 */
namespace Model
{
    public class GetBrokerageSharingBrowse
    {
        public string BROKCODE { get; set; }
        public string BROKNAME { get; set; }
        public string CHARGESINTERVAL { get; set; }
        public string BROKSCHEMETYPE { get; set; }
        /// <summary>
        /// STARTS and ENDRS are double range bounds, and nothing here checks that STARTS is not
        /// greater than ENDRS.
        /// </summary>
        public double STARTS { get; set; }
        public double ENDRS { get; set; }
        public double BROKRATE { get; set; }
        /// <summary>
        /// Each rate has a companion string (BROKRS, DBROKRS, FUTRSORPER, OPTRSORPER) stored beside
        /// it without any link.
        /// </summary>
        public string BROKRS { get; set; }
        public double DBROKRATE { get; set; }
        public string DBROKRS { get; set; }
        public double FUTURESSHAREPER { get; set; }
        public string FUTRSORPER { get; set; }
        public double OPTIONSSHAREPER { get; set; }
        public string OPTRSORPER { get; set; }
    }
}
