namespace BLL
{
    // Values not in the source, written for this build: NA is the text the screens give a field whose column is missing or empty (as bllTransactionBook's mappers write "NA").
    public static class AldeRiaConstant
    {
        public const string NA = "NA";
    }
}
