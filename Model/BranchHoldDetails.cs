/*
 * Holds a branch code and name as strings plus an int UGrowhandle that defaults to 0.
 */
namespace Model
{
    public class BranchHoldDetails
    {
        public string cBranchcode { get; set; }
        public string cBranchname { get; set; }
        public int UGrowhandle { get; set; }
    }
}
