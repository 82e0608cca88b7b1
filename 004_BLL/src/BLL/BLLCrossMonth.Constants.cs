// The values of these constants are not in the source; they were written for this build (each column name is the constant's own name).
namespace BLL
{
    public partial class BLLCrossMonth : BllDisposable
    {
        private const string cconstEmptyString = "";
        /// <summary>
        /// Each of these strings is the upper-case spelling of the constant's name after its cstr
        /// prefix, so each can serve as a DataTable column key. Name lookup in a
        /// DataColumnCollection ignores case when only one column matches, so a key also finds a
        /// column stored in lower or mixed case.
        /// </summary>
        private const string cstrCareaManagerCode = "CAREAMANAGERCODE";
        private const string cstrCareaManagerName = "CAREAMANAGERNAME";
        private const string cstrCbranchManagerCode = "CBRANCHMANAGERCODE";
        private const string cstrCbranchManagerName = "CBRANCHMANAGERNAME";
        private const string cstrCbseCode = "CBSECODE";
        private const string cstrCclusterHeadCode = "CCLUSTERHEADCODE";
        private const string cstrCclusterHeadName = "CCLUSTERHEADNAME";
        private const string cstrCdealerName = "CDEALERNAME";
        private const string cstrCfamilyName = "CFAMILYNAME";
        private const string cstrCintroducerCode = "CINTRODUCERCODE";
        private const string cstrCintroducerName = "CINTRODUCERNAME";
        private const string cstrCnationalHeadCode = "CNATIONALHEADCODE";
        private const string cstrCnationalHeadName = "CNATIONALHEADNAME";
        private const string cstrCregionalHeadCode = "CREGIONALHEADCODE";
        private const string cstrCregionalHeadName = "CREGIONALHEADNAME";
        private const string cstrCregionalManagerCode = "CREGIONALMANAGERCODE";
        private const string cstrCregionalManagerName = "CREGIONALMANAGERNAME";
        private const string cstrCrelationshipName = "CRELATIONSHIPNAME";
        /// <summary>
        /// getFamilyCrossDatas reads a column spelled crocode. By the case rule above, this key
        /// names the same column.
        /// </summary>
        private const string cstrCrocode = "CROCODE";
        private const string cstrCsubFamilyName = "CSUBFAMILYNAME";
        private const string cstrCteamLeaderName = "CTEAMLEADERNAME";
        private const string cstrCteamManagerCode = "CTEAMMANAGERCODE";
        private const string cstrCteamManagerName = "CTEAMMANAGERNAME";
        private const string cstrCterminalCode = "CTERMINALCODE";
        /// <summary>
        /// Unlike the C keys, this one starts with N, the prefix that getFamilyCrossDatas gives to
        /// columns it reads as numbers through Double.
        /// </summary>
        private const string cstrNcessOnStax = "NCESSONSTAX";
        private const string cstrOOwnCode = "OOWNCODE";
    }
}
