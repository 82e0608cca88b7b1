namespace Ldcommon
{
    /// <summary>
    /// Stored procedure names whose values no file shows, only the members the built files use:
    /// each holds its own member name (the stand-in database answers procedures by name).
    /// </summary>
    public static class StoreProcedureNames
    {
        public const string proc_CheckSecurityLevel = "proc_CheckSecurityLevel";
    }
}
