namespace DAL
{
    // Values not in the source, written for this build: option and action names the screen passes hold
    // their own name; LD_SplittingChar is the "~" the code splits its filters on; trailText the blank the
    // SQL pieces and empty bank codes are padded with.
    public static class ControlConstraints
    {
        public const string UpperCaseLiteral = "UpperCaseLiteral";
        public const string LowerCaseLiteral = "LowerCaseLiteral";
        public const string UAEM_New = "UAEM_New";
        public const string UAEM_Edit = "UAEM_Edit";
        public const string UAEM_Delete = "UAEM_Delete";
        public const string LD_SplittingChar = "~";
        public const string trailText = " ";
    }
}
