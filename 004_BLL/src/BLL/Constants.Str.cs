namespace BLL
{
    public static partial class Constants
    {
        // Values not in the source, written for this build: the option-history actions, each holding its own name.
        public static class Str
        {
            public const string SavingOpt = "SavingOpt";
        }
    }
}
