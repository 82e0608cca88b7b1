/*
 * Holds one row as settable properties; two parallel sets of identity members are declared,
 * upper-case CCLIENTCODE and CCLIENTNAME and mixed-case ClientCode and ClientName, and nothing
 * keeps them in step.
 */
namespace Model
{
    public class getClientListQTR
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CBARANCHCOE { get; set; }
        public string CTERMCODE { get; set; }
        public string CFAMILYCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CSUBGROUP { get; set; }
        public int CId { get; set; }
        public string Firmname { get; set; }
        public string ClientCode { get; set; }
        public string ClientName { get; set; }
        public string Mobile { get; set; }
        public string Email { get; set; }
    }
}
