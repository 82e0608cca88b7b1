/*
 * Holds a real family code and name, plus both property names as text.
 */
namespace Model
{
    public class getRealFamilyMasterSC
    {
        public string CRealFamilycode { get; set; }
        public string CRealFamilyname { get; set; }
        /// <summary>
        /// Each constant's text equals its property's name, so renaming a property means updating
        /// the matching constant too.
        /// </summary>
        public static class DataPropertyName
        {
            public const string CRealFamilycode = "CRealFamilycode";
            public const string CRealFamilyname = "CRealFamilyname";
        }
    }
}
