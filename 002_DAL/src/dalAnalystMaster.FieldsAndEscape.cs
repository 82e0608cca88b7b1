/*
 * Keeps a hidden current-user field and a helper that doubles single quotes so text can sit inside
 * a SQL string literal.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
	public partial class dalAnalystMaster : DalDispose
	{
		#region Declarations 
        /// <summary>
        /// Keeps this field out of the debugger's variable windows.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Model.modUser _CurrUserObj;

        #endregion

        #region Constructor


        #endregion

        #region Properties 
        #endregion





        //This Function Is used To Set Scrip Analyst

        private static string EscapeSqlValue(string value)
        {
            // Null stays null; otherwise each apostrophe doubles, so it's becomes it''s.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
