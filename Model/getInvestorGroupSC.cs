/*
 * Holds one investor code and its name as plain strings.
 */
namespace Model
{
    public class getInvestorGroupSC
    {
        public string CInvestorcode { get; set; }
        public string CInvestorname { get; set; }
    }
}
