namespace Model
{
    /// <summary>The delivery brokerage screen's option names, role ids and column names.</summary>
    // Values not in the source, written for this build: option names compared for equality and column names hold their own names; role ids are distinct numbers in declaration order.
    public static class Constants
    {
        public static class DeliveryBrokerageModuleConstants
        {
            public const string Delivery = "Delivery";
            public const string GoldDelivery = "GoldDelivery";
            public const string WhiteSlip = "1";
            public const string DeliveryBroker = "2";
            public const string GoldDeliveryBroker = "3";
        }

        public static class SchemaModule
        {
            public const string BROKCODE = "BROKCODE";
            public const string BROKNAME = "BROKNAME";
            public const string CDEVICE = "CDEVICE";
        }
    }
}
