/*
 * Holds a reference code and a referred code as two strings.
 */
namespace Model
{
    public class getReferenceMasterSC
    {
        public string ReferenceCode { get; set; }
        public string ReferredCode { get; set; }
    }
}
