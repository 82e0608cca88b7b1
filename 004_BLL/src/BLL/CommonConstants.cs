namespace BLL
{
    // Its values are not in the source and were written for this build: the operations written as option-history captions, each its own member name.
    public static class CommonConstants
    {
        public static class Operation
        {
            public const string Download = "Download";
        }
    }
}
