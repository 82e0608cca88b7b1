namespace BLL
{
    // Its values are not in the source and were written for this build: the trade-date types are the number of trading days to the pay-in that NextTradedDate/LastTradedDate count (F&O 1, cash 2, as bllPaymentRequest passes them); the other ids are distinct numbers in declaration order; the holding table holds its own name.
    public static class App
    {
        public enum BllTradeDateType
        {
            FO_PayIn = 1,
            CashPayin = 2
        }

        public enum BllNBFC_Delivery_Type
        {
            Delivery_Report = 1,
            Smart_Position = 2
        }

        public enum Client_Notes_Module
        {
            Report = 1
        }

        public const string TAB_DASHBOARD_HOLDING = "DASHBOARD_HOLDING";
    }
}
