namespace LDFAautomation
{
    /// <summary>
    /// Its values are not in the source and were written for this build. Csfaerrorlog, the operation
    /// the option-history entries are written under, holds its own name; CsDateFormat is the date
    /// format the history texts beside it use; CsOkMessage is the session's success mark ("000",
    /// as the connection and the procedures leave it).
    /// </summary>
    public static class modAppConstants
    {
        public const string Csfaerrorlog = "Csfaerrorlog";
        public const string CsDateFormat = "dd/MM/yyyy";
        public const string CsOkMessage = "000";
    }
}
