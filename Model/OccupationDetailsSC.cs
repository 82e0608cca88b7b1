/*
 * Two separate code and description pairs; setting one pair never fills the other.
 */
namespace Model
{
    public class OccupationDetailsSC
    {
        public string OccupationCode { get; set; }
        public string OccupationDesc { get; set; }
        public string COCCUPATIONCODE { get; set; }
        public string COCCUPATIONDESC { get; set; }
    }
}
