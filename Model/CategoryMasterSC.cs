/*
 * Holds a category code, subcategory code, scheme and description as four string properties.
 */
namespace Model
{
    public class CategoryMasterSC
    {
        public string CCATEGORYCODE { get; set; }
        public string CSUBCATEGORYCODE { get; set; }
        public string CSCHEME { get; set; }
        public string CCATEGORYDESCRIPTION { get; set; }
    }
}
