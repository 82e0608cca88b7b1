using System;
using System.Linq;

namespace DAL
{
    /// <summary>
    /// Class for Dataacess Layer resources
    /// </summary>
    public sealed class DALResources
    {
        public DALResources()
        {}

        /// <summary>
        /// Size of out refcursor from oracle
        /// </summary>
        public const int ResultSize = 5000;

        /// <summary>
        /// String constant for session expired
        /// </summary>
        public const string SessionExpired = "#SESS_EXP#";

        /// <summary>
        /// String constant for database exception
        /// </summary>
        public const string DBError = "ORACLE DATABASE ERROR > ";

        /// <summary>
        /// Oracle out parameter
        /// </summary>
        public const string DBResult = "ocresult";

        /// <summary>
        /// String constant for date format
        /// </summary>
        public const string DateFormat = "dd/MM/yyyy";
    }
}
