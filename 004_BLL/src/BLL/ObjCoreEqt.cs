// Values not in the source, written for this build: the role names hold their own names.
namespace BLL
{
    /// <summary>The equity core's role names the terminal master checks (dalLDClassLibrary.RolesCheck).</summary>
    public static class ObjCoreEqt
    {
        public const string Access_TerminalSave = "Access_TerminalSave";
    }
}
