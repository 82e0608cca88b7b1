namespace Ldcommon
{
    // Values not in the source, written for this build: the ref cursor a query answers on is the one the older copy of dalNBFCValuation names for the same queries ("p_Out").
    public static class ldcenums
    {
        public const string CURSOR_NAME = "p_Out";
    }
}
