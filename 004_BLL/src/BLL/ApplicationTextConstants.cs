namespace BLL
{
    // Values not in the source, written for this build: "NA" as the mapper beside it writes it, grouping names holding their own names, the register's file name named after its member.
    public static class ApplicationTextConstants
    {
        public const string NotApplicable = "NA";
        public const string Merginggrouptext = "Merginggrouptext";
        public const string Merginggrouptextclient = "Merginggrouptextclient";
        public const string ZipEmailUnSendResport = "ZipEmailUnSendResport.pdf";
    }
}
