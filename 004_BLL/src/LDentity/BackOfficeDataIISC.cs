/*
 * Names the columns of a second back-office table as string constants whose values equal their
 * member names, so callers look up fields by a compiler-checked identifier instead of a literal.
 * The class is static and holds no state, so callers may use it in any order.
 */
namespace LDentity
{
    /// <summary>
    /// Column names of the BackOfficeDataIISC rows (bllBackOffice), a table that comes from the database:
    /// each holds its own member name (the build's rule for names whose values no file shows).
    /// </summary>
    public static class BackOfficeDataIISC
    {
        /// <summary>
        /// cauthstatus and cauthtype are distinct keys that share a prefix; a mix-up between them
        /// still compiles, since both are valid constants.
        /// </summary>
        public const string cauthstatus = "cauthstatus";
        public const string cauthtype = "cauthtype";
        public const string cclientexch = "cclientexch";
        public const string ccustodiansebi = "ccustodiansebi";
        public const string cdrvlicno = "cdrvlicno";
        public const string cemailbcc = "cemailbcc";
        public const string cemailcc = "cemailcc";
        public const string cfundsmangercd = "cfundsmangercd";
        public const string cpassportno = "cpassportno";
        public const string cplaceofIssue = "cplaceofIssue";
        public const string cplaceofdriving = "cplaceofdriving";
        public const string cplaceofrationcard = "cplaceofrationcard";
        public const string cplaceofvoter = "cplaceofvoter";
        public const string crationcardno = "crationcardno";
        public const string cregauth = "cregauth";
        public const string cregno = "cregno";
        public const string cregplace = "cregplace";
        public const string cstpprovider = "cstpprovider";
        public const string cvoterid = "cvoterid";
        /// <summary>
        /// The dt-prefixed names from here to dtplaceiss keep that prefix in their values too; the
        /// strings carry no format or type for the column.
        /// </summary>
        public const string dtauth = "dtauth";
        public const string dtofdriving = "dtofdriving";
        public const string dtofexp = "dtofexp";
        public const string dtofexpdrv = "dtofexpdrv";
        public const string dtofissue = "dtofissue";
        public const string dtofration = "dtofration";
        public const string dtofvoter = "dtofvoter";
        public const string dtplaceiss = "dtplaceiss";
        public const string perverify = "perverify";
        public const string stptrade = "stptrade";
        public const string uccclientcat = "uccclientcat";
    }
}
