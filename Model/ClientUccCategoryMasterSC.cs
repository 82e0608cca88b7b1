/*
 * Carries UCC category, tax status, company and branch values as string properties, along with a
 * nested class of string constants.
 */
namespace Model
{
    public class ClientUccCategoryMasterSC
    {
        public string CUccCategoryDesc { get; set; }
        public string TaxStatusCode { get; set; }
        public string TaxStatusDesc { get; set; }
        public string CCOMPANYCODE { get; set; }
        /// <summary>
        /// Each DataPropertyName constant is a compile-time string whose value equals its own name,
        /// letting callers refer to a field name without repeating a literal.
        /// </summary>
        public static class DataPropertyName
        {
            public const string CBRANCHCODE = "CBRANCHCODE";
            public const string CCOMPANYCODE = "CCOMPANYCODE";
            public const string CCategory = "CCategory";
            public const string CCategoryName = "CCategoryName";
            public const string Ccode = "Ccode";
            public const string Cval = "Cval";
        }
        public string CBRANCHCODE { get; set; }
        public string Ccode { get; set; }
        public string Cval { get; set; }
        public string CCategoryName { get; set; }
        public string Ccategory { get; set; }
    }
}
