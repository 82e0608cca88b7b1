/// <summary>
/// Its values are not in the source and were written for this build: the amount format the
/// gross refund print takes from its control settings, the "#,##0.00" the reports beside it
/// print brokerage amounts with.
/// </summary>
public partial class DosGrossRefund
{
    public static class Control
    {
        public static class GetControlInfo
        {
            public const string dpQtysHash = "#,##0.00";
        }
    }
}
