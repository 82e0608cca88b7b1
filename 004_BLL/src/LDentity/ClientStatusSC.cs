/*
 * Names the columns of the ClientStatusSC table as constants equal to their identifiers. The
 * columns come in four numbered slots. For each slot n there is a CDELTYPEn, CFUTTYPEn, CJOBTYPEn,
 * COPTTYPEn and CSUBCDn name, plus a matching NDELRATEn, NFUTRATEn, NJOBRATEn and NOPTRATEn.
 */
namespace LDentity
{
    /// <summary>
    /// Column names of the ClientStatusSC rows (bllBackOffice), a table that comes from the database:
    /// each holds its own member name (the build's rule for names whose values no file shows).
    /// </summary>
    public static class ClientStatusSC
    {
        /// <summary>
        /// Slots run from 1 to 4 only; a caller that builds a name such as "CDELTYPE" + n must keep
        /// n in that range, because no fifth constant exists.
        /// </summary>
        public const string CDELTYPE1 = "CDELTYPE1";
        public const string CDELTYPE2 = "CDELTYPE2";
        public const string CDELTYPE3 = "CDELTYPE3";
        public const string CDELTYPE4 = "CDELTYPE4";
        /// <summary>
        /// CEXCH has the same value as GenOptionISC.CEXCH, so either constant yields the same
        /// string.
        /// </summary>
        public const string CEXCH = "CEXCH";
        public const string CFUTTYPE1 = "CFUTTYPE1";
        public const string CFUTTYPE2 = "CFUTTYPE2";
        public const string CFUTTYPE3 = "CFUTTYPE3";
        public const string CFUTTYPE4 = "CFUTTYPE4";
        public const string CJOBTYPE1 = "CJOBTYPE1";
        public const string CJOBTYPE2 = "CJOBTYPE2";
        public const string CJOBTYPE3 = "CJOBTYPE3";
        public const string CJOBTYPE4 = "CJOBTYPE4";
        public const string COPTTYPE1 = "COPTTYPE1";
        public const string COPTTYPE2 = "COPTTYPE2";
        public const string COPTTYPE3 = "COPTTYPE3";
        public const string COPTTYPE4 = "COPTTYPE4";
        public const string CSUBCD1 = "CSUBCD1";
        public const string CSUBCD2 = "CSUBCD2";
        public const string CSUBCD3 = "CSUBCD3";
        public const string CSUBCD4 = "CSUBCD4";
        /// <summary>
        /// Each rate name pairs with the type name of the same group and number, for example
        /// NDELRATE2 with CDELTYPE2; that pairing exists only in the names, not in any code here.
        /// </summary>
        public const string NDELRATE1 = "NDELRATE1";
        public const string NDELRATE2 = "NDELRATE2";
        public const string NDELRATE3 = "NDELRATE3";
        public const string NDELRATE4 = "NDELRATE4";
        public const string NFUTRATE1 = "NFUTRATE1";
        public const string NFUTRATE2 = "NFUTRATE2";
        public const string NFUTRATE3 = "NFUTRATE3";
        public const string NFUTRATE4 = "NFUTRATE4";
        public const string NJOBRATE1 = "NJOBRATE1";
        public const string NJOBRATE2 = "NJOBRATE2";
        public const string NJOBRATE3 = "NJOBRATE3";
        public const string NJOBRATE4 = "NJOBRATE4";
        public const string NOPTRATE1 = "NOPTRATE1";
        public const string NOPTRATE2 = "NOPTRATE2";
        public const string NOPTRATE3 = "NOPTRATE3";
        public const string NOPTRATE4 = "NOPTRATE4";
    }
}
