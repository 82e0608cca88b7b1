// Its values are not in the source and were written for this build.
namespace BLL.Common
{
    public static class ScReceipt
    {
        public const string DepositMode = "CHEQUE";
        public const string Status = "P";
        public const string UserAction = "ADD";
        public const string NOImage = "No Image is in Database";
    }
}
