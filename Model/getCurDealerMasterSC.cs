/*
 * Two-member code/name holder. The nested constants spell the property names as strings, so code
 * that needs those names as text can use the constants instead of retyping them.
 */
namespace Model
{
    public class getCurDealerMasterSC
    {
        public string CurDealercode { get; set; }
        public string CurDealername { get; set; }
        public static class DataPropertyName
        {
            public const string CurDealercode = "CurDealercode";
            public const string CurDealername = "CurDealername";
        }
    }
}
