// Stand-in for NSE_API.EnumClasses of the exchange API client library, which can't be had.
// Its values are not in the source and were written for this build: the option ids the option
// history records, distinct numbers in the order declared.
namespace NSE_API
{
    public static class EnumClasses
    {
        public enum EnumDesclpetion
        {
            Financial_Statement = 1,
        }
    }
}
