namespace AldeRia.bll
{
    // Values not in the source, written for this build: "ALL" as the given code compares a filter for all with, the separators their names give, the amount and date formats the given reports use most, and captions shown to the user, which hold no text.
    public static class Constants
    {
        public const string cAll = "ALL";
        public const string cComma = ",";
        public const string cgtcolon = ":";
        public const string datadisplayformatpadleft = "-";
        public const string datadisplaystring = "0.00";
        public const string dformat = "dd/MM/yyyy";

        public const string cDateFrom = "";
        public const string cDateTo = "";
        public const string cClientCode = "";
        public const string cExchange = "";
        public const string cReportNumber = "";
        public const string contcarryfw = "";
        public const string contcarryfwdlc = "";
    }
}
