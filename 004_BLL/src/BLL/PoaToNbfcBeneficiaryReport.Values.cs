namespace BLL
{
    /// <summary>
    /// Its values are not in the source and were written for this build: the rules, column
    /// border, line end and date format of the POA to NBFC beneficiary print. The column border is
    /// the character (133) its rows draw their columns with, the rule the dash the reports beside
    /// it draw with, the date the dd/MM/yyyy they print; the NBFC caption of its column heading is
    /// a caption whose text no file shows, so it holds none.
    /// </summary>
    public partial class PoaToNbfcBeneficiaryReport
    {
        public const string DOUBLELINE = "\r\n";
        public const string DATEFORMAT = "dd/MM/yyyy";
        public const string SPACE = " ";

        public static class CD
        {
            public const string Char_F = "-";
            public const string Char_B = "\u0085";
        }

        public static class DosHubName
        {
            public const string doshubnbfc = "";
        }
    }
}
