/*
 * Holds the same four text fields as GetInterestSharing, plus STARTS and ENDRS and two rate
 * doubles, each with a text neighbour (BROKRATE with BROKRS, DBROKRATE with DBROKRS).
 */
namespace Model
{
    public class GetInterestSharingBrowse
    {
        public string BROKCODE { get; set; }
        public string BROKNAME { get; set; }
        public string CHARGESINTERVAL { get; set; }
        public string BROKSCHEMETYPE { get; set; }
        public double STARTS { get; set; }
        public double ENDRS { get; set; }
        public double BROKRATE { get; set; }
        public string BROKRS { get; set; }
        public double DBROKRATE { get; set; }
        public string DBROKRS { get; set; }
    }
}
