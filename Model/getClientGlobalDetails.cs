/*
 * Holds seven string properties with no behaviour; each, ClMargVerf included, stays null until
 * assigned.
 */
namespace Model
{
    public class getClientGlobalDetails
    {
        public string BRANCHCODE { get; set; }
        public string BRANCHNAME { get; set; }
        public string CRONAME { get; set; }
        public string CROCODE { get; set; }
        public string CZOCODE { get; set; }
        public string CZONAME { get; set; }
        public string ClMargVerf { get; set; }
    }
}
