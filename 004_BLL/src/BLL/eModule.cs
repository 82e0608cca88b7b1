namespace BLL
{
    // Its values are not in the source and were written for this build: the modules written as the option history's operation type, each its own member name.
    public static class eModule
    {
        public const string Equity = "Equity";
    }
}
