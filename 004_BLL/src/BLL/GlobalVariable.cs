namespace BLL
{
    // Its values are not in the source and were written for this build: the date format, as the given code formats the dates of the same dashboard ("{0:dd-MM-yyyy}").
    public static class GlobalVariable
    {
        public const string dateformat = "{0:dd-MM-yyyy}";
    }
}
