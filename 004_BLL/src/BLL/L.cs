/*
 * Gives string constants for column and key names, each equal to its own member name, so callers
 * write L.CPANNO instead of a literal and a misspelt member fails to compile rather than failing
 * at run time.
 */
namespace BLL
{
    // Values not in the source, written for this build: the additional-information columns, each holding its own name.
    public static class L
    {
        /// <summary>
        /// As const values these are copied into calling assemblies at compile time, so changing
        /// one takes effect only after those callers are rebuilt.
        /// </summary>
        public const string CADDRESS1 = "CADDRESS1";
        public const string CADDRESS2 = "CADDRESS2";
        public const string CADDRESS3 = "CADDRESS3";
        public const string CCITY = "CCITY";
        public const string CCOUNTRY = "CCOUNTRY";
        public const string CHOLDER = "CHOLDER";
        public const string CIDPROOF = "CIDPROOF";
        public const string CNAME = "CNAME";
        public const string CPANNO = "CPANNO";
        public const string CPINCODE = "CPINCODE";
        public const string CPOLITICALCON = "CPOLITICALCON";
        public const string CRELATION = "CRELATION";
        public const string CSRNO = "CSRNO";
        public const string CSTATE = "CSTATE";
        public const string CUIDDIN = "CUIDDIN";
        public const string CUPDATECD = "CUPDATECD";
        /// <summary>
        /// From here the names mix cases, and each value keeps the exact case of its member name.
        /// </summary>
        public const string ReqKYCUpDt = "ReqKYCUpDt";
        public const string cauthcode = "cauthcode";
        public const string cdesc = "cdesc";
        public const string cmisauthcode = "cmisauthcode";
        public const string creqpdesc = "creqpdesc";
        public const string dalKRADetails = "dalKRADetails";
        /// <summary>
        /// nStr1 to nStr9 form a numbered series, and adding a tenth needs its own constant here.
        /// </summary>
        public const string nStr1 = "nStr1";
        public const string nStr2 = "nStr2";
        public const string nStr3 = "nStr3";
        public const string nStr4 = "nStr4";
        public const string nStr5 = "nStr5";
        public const string nStr6 = "nStr6";
        public const string nStr7 = "nStr7";
        public const string nStr8 = "nStr8";
        public const string nStr9 = "nStr9";
        public const string ncaptcode = "ncaptcode";
        public const string ncmisauthcode = "ncmisauthcode";
        public const string nreqpcode = "nreqpcode";
    }
}
