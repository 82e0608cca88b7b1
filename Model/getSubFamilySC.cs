/*
 * Holds a sub-family code, name and branch code as strings.
 */
namespace Model
{
    public class getSubFamilySC
    {
        public string CSubFamilycode { get; set; }
        public string CSubFamilyname { get; set; }
        public string cBranchcode { get; set; }
        /// <summary>
        /// The constants cover only the code and the name; cBranchcode has none.
        /// </summary>
        public static class DataPropertyName
        {
            public const string CSubFamilycode = "CSubFamilycode";
            public const string CSubFamilyname = "CSubFamilyname";
        }
    }
}
