/*
 * Holds three string values, vUccCategory, vUccSubCategory and vUccSubCatName, with no logic.
 */
namespace Model
{
    public class ClientUccSubCategoryMasterSC
    {
        public string vUccCategory { get; set; }
        public string vUccSubCategory { get; set; }
        public string vUccSubCatName { get; set; }
    }
}
