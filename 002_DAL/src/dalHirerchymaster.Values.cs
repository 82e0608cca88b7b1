namespace DAL
{
    // Values not in the source, written for this build: the one-letter action codes the given code compares a user action's first letter with ("A" for add, as it does; "D" delete, "M" modify), "V" the view operation OptionHistory takes by default, and a caption holding its own name.
    public partial class dalHirerchymaster
    {
        private static class Resources
        {
            public const string ADD = "A";
            public const string MODIFY = "M";
            public const string DELETE = "D";
            public const string DISPLAY = "V";
            public const string STATE_GST_ACC = "STATE_GST_ACC";
        }
    }
}
