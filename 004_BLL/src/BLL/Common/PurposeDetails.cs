// Its values are not in the source and were written for this build.
namespace BLL.Common
{
    public static class PurposeDetails
    {
        public static class Narration
        {
            public static string Common()
            {
                return "COMMON";
            }
        }

        public static class YesBankReceipt
        {
            public const string Role = "Yes Bank Receipt";
        }
    }
}
