namespace BLL.Properties
{
    /// <summary>
    /// Values not in the source, written for this build. All, the scrip type the custodian DVP trade
    /// breakup hands the client and scrip look-up: a name, so it holds its own member name.
    /// </summary>
    public static class ScripTypes
    {
        public const string All = "All";
    }
}
