// Stand-in for NSE_API.GlobalConstant of the exchange API client library, which can't be had.
// Its values are not in the source and were written for this build: the option history's main
// menu name that the financial statement logs under, its own member name.
namespace NSE_API
{
    public static class GlobalConstant
    {
        public const string LDOptions = "LDOptions";
    }
}
