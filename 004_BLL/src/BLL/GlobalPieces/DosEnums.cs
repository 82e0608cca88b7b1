namespace BLL.GlobalPieces
{
    // Its values are not in the source and were written for this build: the transaction codes the DOS reports compare tcTransactioncode with, which the screens set from the criteria's number (OpCriteria), distinct numbers in the order declared.
    public static class DosEnums
    {
        public static class TransactionCode
        {
            public const string BuyTransactionCode = "1";
        }
    }
}
