/*
 * Holds one helper that escapes text for use inside quoted SQL literals.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System;
using System.Data;
using System.Data.Common;
using Ldcommon;
using cashandjournal;
namespace DAL
{
    public partial class dalCashBankLOGreg
    {
        #region Member variables
        private string errstr;
        #endregion

        #region constructor
        #endregion


        /// <summary>
        /// Doubles each single quote, so A'B becomes A''B. A null input is returned as null rather
        /// than as an empty string.
        /// </summary>
        private static string SqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #region UpdateCashrpmainLedger
        #endregion
        #region UpdateLager
        #endregion

        #region ExeProcRecipImport
        #endregion

        #region UpdateCashpmainElsePart
        #endregion
        #region UploadDataServer
        #endregion
    }
}
