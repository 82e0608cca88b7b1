namespace BLL.Common
{
    // Values not in the source, written for this build: the exchange import's option names (bllImportExchange.DematRowMappers), each holding its own name.
    public static class ClsAccessRights
    {
        public const string ConstExchangeOperSpanUpload = "ConstExchangeOperSpanUpload";
        public const string ConstExchangeOperProSpanUpload = "ConstExchangeOperProSpanUpload";
        public const string ConstExchangeOperExplSpanuplaod = "ConstExchangeOperExplSpanuplaod";
        public const string ConstExchangeOperDisclosure = "ConstExchangeOperDisclosure";
        public const string ConstExchangeOperProControlFiles = "ConstExchangeOperProControlFiles";
        public const string ConstExchangeOperVarMD = "ConstExchangeOperVarMD";
        public const string ConstExchangeOperMarginFiles = "ConstExchangeOperMarginFiles";
    }
}
