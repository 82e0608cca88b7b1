/*
 * Holds a family code, a family name and a branch code as strings, null until set.
 */
namespace Model
{
    public class ClientFamilyMasterSC
    {
        public string Familycode { get; set; }
        public string Familyname { get; set; }
        public string cBranchcode { get; set; }
    }
}
