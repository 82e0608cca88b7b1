/*
 * Holds a relationship code and its name as two strings.
 */
namespace Model
{
    public class getRelationshipGroupSC
    {
        public string CRelationshipcode { get; set; }
        public string CRelationshipname { get; set; }
    }
}
