using Ldcommon;

namespace OracleErrortrap
{
    /// <summary>Turns a database error into the session's error message.</summary>
    public static class oraerror
    {
        /// <summary>
        /// Puts the database's message, with its ORA- code when it has one, in the session's
        /// gcErrormessage, where the library's callers look for it.
        /// </summary>
        public static void Oraclegenericerror(string tcMessage, ldclasslibrary loLdcommon)
        {
            string lcMessage = (tcMessage ?? "").Trim();
            System.Text.RegularExpressions.Match loCode = System.Text.RegularExpressions.Regex.Match(lcMessage, @"ORA-\d{5}");
            loLdcommon.gcErrormessage = "Database error" + (loCode.Success ? " " + loCode.Value : "") + " : " + lcMessage;
        }
    }
}
