/*
 * Code/name pair holder. The DataPropertyName constants equal the property names exactly, so a
 * rename has to change both the property and its constant.
 */
namespace Model
{
    public class getDealerMasterSC
    {
        public string CDealercode { get; set; }
        public string CDealername { get; set; }
        public static class DataPropertyName
        {
            public const string CDealercode = "CDealercode";
            public const string CDealername = "CDealername";
        }
    }
}
