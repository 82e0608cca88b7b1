/*
 * Holds branch master details: branch codes and names, region and zone codes and names, an
 * activation int and two further strings.
 */
namespace Model
{
    /// <summary>GetBranchMaster: the values the BLL sets and reads on it.</summary>
    public class GetBranchMaster
    {
        /// <summary>
        /// BRANCHCODE and BranchCode are two distinct properties because C# is case-sensitive.
        /// Setting one leaves the other null.
        /// </summary>
        public string BRANCHCODE { get; set; }
        public string BranchCode { get; set; }
        public string Address { get; set; }
        public string BRANCHNAME { get; set; }
        public string OLDBRANCHCODE { get; set; }
        public string CROCODE { get; set; }
        public string CRONAME { get; set; }
        public string CZOCODE { get; set; }
        public string CZONAME { get; set; }
        /// <summary>
        /// NACTIVATION is an int and reads 0 when unset.
        /// </summary>
        public int NACTIVATION { get; set; }
        public string BRMCSYSKEY { get; set; }
        public string INVADDR { get; set; }
    }
}
