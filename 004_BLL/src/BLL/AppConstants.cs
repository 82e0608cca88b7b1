// The values of these constants are not in the source; they were written for this build (the text the client information mappers beside them give a missing field, "NA").
namespace BLL
{
    public static class AppConstants
    {
        public const string DEFAULT_INDIVIDUAL = "NA";
    }
}
