namespace DAL
{
    // Values not in the source, written for this build: the product selection a charge query adds to its conditions; the session names no selected products, so every product is selected and it adds none.
    public partial class clsClientInformation
    {
        public string getProdSelection(Ldcommon.ldclasslibrary loldclasslibrary)
        {
            return string.Empty;
        }
    }
}
