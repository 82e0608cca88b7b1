namespace BLL
{
    /// <summary>
    /// Rights a master screen checks through RolesCheck; the screens pass each one by its name.
    /// </summary>
    public enum Roles
    {
        View,
        Create
    }
}
