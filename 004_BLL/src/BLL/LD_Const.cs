// The values of these constants are not in the source; they were written for this build (each holds its own name).
namespace BLL
{
    public static class LD_Const
    {
        public const string Unavailable = "Unavailable";
    }
}
