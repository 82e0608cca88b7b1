namespace BLL
{
    // Values not in the source, written for this build: the option-history menu name holds its own name; option types are distinct numbers in declaration order.
    public static partial class Constants
    {
        public static class ModuleConstants
        {
            public const string FormLoad = "FormLoad";
        }

        public enum Option_Type
        {
            Master = 1,
            GoldDelivery = 2,
        }
    }
}
