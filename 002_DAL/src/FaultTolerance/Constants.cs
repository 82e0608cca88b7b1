namespace FaultTolerance.FaultTolerance
{
    // Values not in the source, written for this build: the firms' list the Rakshak act setting shows (the
    // columns its screen reads, from the FIRM table), and the procedure its save runs, as its history names it.
    public static class Constants
    {
        public const string cauction1 = "SELECT FIRMNO AS CUSERFIRMCODE, FIRMNAME AS CFIRMNAME,";
        public const string cauction7 = " FINYEAR AS CFINYEAR, FINYEARTO AS CFINYEARTO";
        public const string ccommodity13 = " FROM FIRM";
        public const string cimdcommodity20 = " ORDER BY FIRMNO";
        public const string cinsertSp = "uspSaveRakshakActSetting";
    }
}
