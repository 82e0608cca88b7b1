namespace Ld
{
    // Its values are not in the source and were written for this build.
    public static class Descriptions
    {
        public const string descProcessCode = "TURNOVER CHARGES REFUND";
        public const string descTurnChargeRefund = "To refund turnover charges";
        public const string funcModeExecute = "V";
    }
}
