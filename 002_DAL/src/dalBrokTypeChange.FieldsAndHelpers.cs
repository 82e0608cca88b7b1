/*
 * Holds the state shared by the brokerage type change data access class: the current user, error
 * text, a query string, a DataTable and a command. It also holds two helpers, one that reads a
 * folder path from a table and one that escapes text for SQL literals.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data;
using System.ServiceModel;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;
namespace DAL
{
    public partial class dalBrokTypeChange : DalDispose
    {
        #region "Variable Declaration Block"

        /// <summary>
        /// Keeps the user object out of debugger variable windows.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private modUser _mcCurrUserObj;
        private string cErr;
        string lcErrMsg = string.Empty;
        private string StrQry = string.Empty;
        private DataTable dt = new DataTable();
        DbCommand cmd = null;
        #endregion

        #region "Constructor "
        #endregion

        #region "Property Block"
        #endregion

        #region "Function Block"
        /// <summary>
        /// This function returns Directory path
        /// </summary>
        /// <returns>GetDirPath</returns>
        private GetDirPath getOutputFolderpath(DataTable dtList)
        {
            // The path is the first cell of the first row, so an empty table throws before any
            // result is built.
            GetDirPath dirpathresp = new GetDirPath();
            dirpathresp.DirPath = dtList.Rows[0][0].ToString();
            return dirpathresp;
        }



        #endregion
        #region "private Method "
        private static string SqlText(string value)
        {
            // Doubles every single quote, so it's becomes it''s, and null is returned as null.
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion
    }
}
