/*
 * Holds one sector entry: a double NSECTOR, its CSECTOR text and two display strings.
 */
namespace Model
{
    public class GetSectorLookup
    {
        public double NSECTOR { get; set; }
        public string CSECTOR { get; set; }
        public string SectorValue { get; set; }
        public string SectorDepName { get; set; }
    }
}
