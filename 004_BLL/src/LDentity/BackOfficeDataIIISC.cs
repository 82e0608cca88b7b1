/*
 * Gives fixed string names for the columns of one back-office table, so callers index rows by
 * constant rather than by repeated literals. Each constant's value is exactly its member name,
 * with the same case and spelling.
 */
namespace LDentity
{
    /// <summary>
    /// Column names of the BackOfficeDataIIISC rows (bllBackOffice), a table that comes from the database:
    /// each holds its own member name (the build's rule for names whose values no file shows).
    /// </summary>
    public static class BackOfficeDataIIISC
    {
        /// <summary>
        /// Because these are const, each value is copied into every calling assembly at compile
        /// time, so a changed string takes effect only after those callers are rebuilt.
        /// </summary>
        public const string ContPerNonInd = "ContPerNonInd";
        public const string Country = "Country";
        public const string NameIndClient = "NameIndClient";
        /// <summary>
        /// add1, add2 and add3 are three separate column keys; nothing here ties them together or
        /// gives them an order.
        /// </summary>
        public const string add1 = "add1";
        public const string add2 = "add2";
        public const string add3 = "add3";
        public const string cactiveemail = "cactiveemail";
        public const string cactivefax = "cactivefax";
        public const string cactivemobile = "cactivemobile";
        public const string cactivepager = "cactivepager";
        public const string cactivepan = "cactivepan";
        public const string carbitrage = "carbitrage";
        public const string ccity = "ccity";
        public const string ccreditint = "ccreditint";
        public const string cdealercode = "cdealercode";
        public const string cdealername = "cdealername";
        public const string cdesig = "cdesig";
        public const string cemail = "cemail";
        public const string cinterexch = "cinterexch";
        public const string cintrodcode = "cintrodcode";
        public const string cintroname = "cintroname";
        public const string cisdstd = "cisdstd";
        public const string clientactive = "clientactive";
        public const string cmarginal = "cmarginal";
        public const string cmiscreferred = "cmiscreferred";
        public const string cmiscrftpdir = "cmiscrftpdir";
        public const string cmiscsebirgn = "cmiscsebirgn";
        public const string comgeoAcronym = "comgeoAcronym";
        public const string comgeoClient = "comgeoClient";
        /// <summary>
        /// Lower-case cpanno and cstate differ only in case from CPANNO and CSTATE in
        /// BackOfficeIVSC; whether they reach the same column depends on how the caller compares
        /// names.
        /// </summary>
        public const string cpanno = "cpanno";
        public const string cstate = "cstate";
        public const string cteamcode = "cteamcode";
        public const string cteamname = "cteamname";
        public const string ctel1 = "ctel1";
        public const string ctel2 = "ctel2";
        public const string ctel3 = "ctel3";
        public const string ctele = "ctele";
        /// <summary>
        /// The value keeps the spelling dtofAggrement letter for letter, so renaming the member
        /// without the string, or the string without the member, breaks the match between them.
        /// </summary>
        public const string dtofAggrement = "dtofAggrement";
        public const string npincode = "npincode";
    }
}
