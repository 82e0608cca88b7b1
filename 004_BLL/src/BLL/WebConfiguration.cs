namespace BLL
{
    /// <summary>
    /// Values not in the source, written for this build: the settlement master's role names, which
    /// its role check takes by name (Convert.ToString), so each holds its own member name.
    /// </summary>
    public static class WebConfiguration
    {
        public enum dsRoles
        {
            DVIEW,
            DSAVE,
            DEXECUTE
        }
    }
}
