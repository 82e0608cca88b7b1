/*
 * Holds occupation lookup values as three code and description pairs; only SNO is nullable,
 * staying null until a value is set.
 */
namespace Model
{
    public class getKraOccupationSC
    {
        public string Coccupationcode { get; set; }
        public string Coccupationdesc { get; set; }
        public string Eisha_OccupationCode { get; set; }
        public string Eisha_Occupation { get; set; }
        public int? SNO { get; set; }
        public string cLookupCode { get; set; }
        public string cLookupDesc { get; set; }
    }
}
