// Its values are not in the source and were written for this build; the narration placeholders are BllAutoReconciliation's.
namespace BLL.Common
{
    public static class Editbuttons
    {
        public const string Add = "ADD";
        public const string All = "ALL";
        public const string ReturnValue = "SUCCESS";
        public const string chequeNumber = "[CHEQUENO]";
        public const string clientCode = "[CLIENTCODE]";
        public const string bankName = "[BANKDESC]";
        public const string AccountNumber = "[BANKACCNO]";
        public const string bankCode = "[ACCCODE]";
        public const string TokenNumber = "[TOKENNO]";
    }
}
