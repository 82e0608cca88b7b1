// Values not in the source, written for this build: the main menu and operation that the
// initial margin statement's exports write to the option history.
namespace ProTrader
{
    public static class BLLXMLProcedures
    {
        public const string MainBoolean = "BackOffice";
        public const string ExcelText = "Excel";
    }
}
