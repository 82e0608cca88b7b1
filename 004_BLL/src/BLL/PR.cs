namespace BLL
{
    // Values not in the source, written for this build: the date format the option-history texts beside it use ("dd-MMM-yyyy").
    public static class PR
    {
        public static class enumConversions
        {
            public static string GetDateFormat()
            {
                return "dd-MMM-yyyy";
            }
        }
    }
}
