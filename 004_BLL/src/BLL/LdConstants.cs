namespace BLL
{
    /// <summary>Values not in the source, written for this build: the main menu name the notional profit and loss screen logs its option history under.</summary>
    public static class LdConstants
    {
        public const string ModuleEquityDer = "ModuleEquityDer";
    }
}
