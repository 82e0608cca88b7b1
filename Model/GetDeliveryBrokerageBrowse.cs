/*
 * Holds brokerage values: CDEVICE, names and codes as text, minimum and maximum amounts, rates as
 * doubles with text neighbours, and a group of DL-prefixed buy and sell settings. It has no logic.
 */
namespace Model
{
    /// <summary>GetDeliveryBrokerageBrowse: the values the BLL sets and reads on it.</summary>
    public class GetDeliveryBrokerageBrowse
    {
        public string CDEVICE { get; set; }
        public string BROKNAME { get; set; }
        /// <summary>
        /// BROKDEFAULT is text and NBROKDEFAULT an int, the same pairing as in
        /// GetConsolidatedScripBrkBrowse.
        /// </summary>
        public string BROKDEFAULT { get; set; }
        public int NBROKDEFAULT { get; set; }
        public double MINBROK { get; set; }
        public double MAXBROK { get; set; }
        public double STARTS { get; set; }
        public double ENDRS { get; set; }
        public double BROKRATE { get; set; }
        public string BROKRS { get; set; }
        public double DSQUARE { get; set; }
        public string DSQRS { get; set; }
        public string DLSEGMENT { get; set; }
        public string DLVARIATION { get; set; }
        /// <summary>
        /// The DL-prefixed values mix types. Rates and amounts are doubles, while DLBUYVALUETYPE
        /// and DLSELLVALUETYPE are ints, so each amount travels with an int beside it (DLBUYVALUE
        /// with DLBUYVALUETYPE, DLSELLVALUE with DLSELLVALUETYPE).
        /// </summary>
        public double DLBUYRATEUPTO { get; set; }
        public int DLBUYVALUETYPE { get; set; }
        public double DLBUYVALUE { get; set; }
        public double DLSELLVALUE { get; set; }
        public int DLSELLVALUETYPE { get; set; }
        public double DLBUYVALUECENTAGE { get; set; }
        public double DLSELLVALUECENTAGE { get; set; }
        /// <summary>
        /// nrownum is lower case, unlike NROWNUMBER in other rows. Name-based mapping must use it
        /// exactly as spelt.
        /// </summary>
        public int nrownum { get; set; }
        public string BROKCODE { get; set; }
    }
}
