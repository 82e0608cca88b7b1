namespace BLL
{
    // Values not in the source, written for this build: the role value that grants a right is the "" that dalLDClassLibrary.RolesCheck hands back for a right the user holds.
    public static class CommFun
    {
        public static string getCRO()
        {
            return "";
        }
    }
}
