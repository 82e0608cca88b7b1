/*
 * Holds branch and region text with ctclregcode and branchcode as ints, plus a bool selected that
 * starts false.
 */
namespace Model
{
    public class GetELTALIOBranchMaster
    {
        public string CTCLBRANCHCODE { get; set; }
        public int ctclregcode { get; set; }
        public int branchcode { get; set; }
        public string Branchname { get; set; }
        public string regionname { get; set; }
        public string code { get; set; }
        public bool selected { get; set; }
    }
}
