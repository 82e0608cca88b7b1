/*
 * Holds a reference's number, code and name as three plain strings.
 */
namespace Model
{
    public class AddReferenceDetailsSC
    {
        public string CREFCDNO { get; set; }
        public string CREFCD { get; set; }
        public string CREFNAME { get; set; }
    }
}
