// Values not in the source, written for this build: the role names hold their own names.
namespace BLL
{
    /// <summary>The global role names the terminal master checks (dalLDClassLibrary.RolesCheck).</summary>
    public static class ObjGlobal
    {
        public const string OptSuperadmin = "OptSuperadmin";
        public const string OptAdmin = "OptAdmin";
        public const string OptClyterminal = "OptClyterminal";
    }
}
