/*
 * Holds one nominee relationship code and its description as strings.
 */
namespace Model
{
    public class getNomineeRelationshipLookupSc
    {
        public string vRelationship { get; set; }
        public string vRelationshipCode { get; set; }
    }
}
