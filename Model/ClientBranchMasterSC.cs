/*
 * Pairs a client code and name with a branch code and name, all stored as strings.
 */
namespace Model
{
    public class ClientBranchMasterSC
    {
        public string Clientcode { get; set; }
        public string Clientname { get; set; }
        public string Branchcode { get; set; }
        public string Branchname { get; set; }
    }
}
