/*
 * Carries a client's code, name and branch, all as plain strings.
 */
namespace Model
{
    public class tblMissingClientDetails
    {
        public string ClientCode { get; set; }
        public string ClientName { get; set; }
        public string Branch { get; set; }
    }
}
