namespace Model
{
    // Values not in the source, written for this build: the delivery brokerage screen's option names compared for equality and column names hold their own names; role ids are distinct numbers in declaration order.
    namespace Constants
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
