using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Model;
using System.Data;
using System.Data.OleDb;
using System.Data.Common;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    /// <summary>
    /// Importing Exchange RMSCSV file.
    /// Importing Havala Rate file
    /// </summary>
    public partial class dalClMktRateImp
    {
        #region declaration
        private string tcErrmsg;
        /// <summary>
        /// This is shared by every method. Its gcErrormessage carries the last error from the
        /// connection and upload helpers.
        /// </summary>
        private string _lcRetStr = string.Empty;
        private DbCommand dbcmdMkt = null;
        #endregion

        /// <summary>
        /// Returns the distinct exchange codes that have a FORWARD row in CSYSTEM for the ptModUser's
        /// firm, sorted by code. Errors propagate to the caller, since there is no catch.
        /// </summary>
        public DataSet GetExchGroupCode()
        {
            DataSet ds = new DataSet();
            DbCommand dbcmdGetRMSApproved = null;
            StringBuilder stringBuilder = new StringBuilder();
            try
            {

                stringBuilder.Append(" SELECT DISTINCT CSYSTEM.CEXCHCODE ");
                stringBuilder.Append(" from CSYSTEM where CMODE = 'FORWARD' ");
                // Single quotes in the firm number are doubled so the value stays inside its
                // literal. A null firm number becomes an empty literal.
                stringBuilder.Append(string.Format(" AND CSYSTEM.CFIRMID ='{0}' ", (ptModUser.FirmNumber ?? string.Empty).Replace("'", "''")));
                stringBuilder.Append(" ORDER BY CSYSTEM.CEXCHCODE ");
                dbcmdGetRMSApproved = currDatabase.GetSqlStringCommand(stringBuilder.ToString());

                // Any connection error left in objLDcls by the constructor stops the call here, before
                // the query runs.
                tcErrmsg = objLDcls.gcErrormessage;
                if (ErrorHelper.HasError(tcErrmsg))
                {
                    throw new Exception(tcErrmsg);
                }
                DBHelper.AddCursor(ref dbcmdGetRMSApproved, "p_result");

                ds = currDatabase.ExecuteDataSet(dbcmdGetRMSApproved);

                return ds;
            }
            finally
            {
                // The command is disposed whether the query returns or throws.
                if (dbcmdGetRMSApproved != null)
                    dbcmdGetRMSApproved.Dispose();
            }
        }
        private static string UploadFilePath(string tcBaseDir, string tcFileName)
        {
            string lcBase = System.IO.Path.GetFullPath(tcBaseDir);
            string lcFull = System.IO.Path.GetFullPath(System.IO.Path.Combine(lcBase, tcFileName ?? string.Empty));
            // The prefix test only tells the upload folder apart from a sibling folder whose name
            // starts the same way when the base ends in a directory separator. Both callers pass a
            // base ending in "\". The length test rejects a null, empty or "." name, because each
            // of these resolves to the folder itself rather than to a file inside it.
            if (!lcFull.StartsWith(lcBase, StringComparison.OrdinalIgnoreCase) || lcFull.Length == lcBase.Length)
                throw new Exception("Invalid file name " + tcFileName);
            return lcFull;
        }

        /// <summary>
        /// Takes the first cell of the first row as the directory. An empty table throws on
        /// Rows[0], and a DBNull cell gives an empty string.
        /// </summary>
        private GetDirPath GetDirPath(DataTable dtDirpath)
        {
            GetDirPath getOutputlocation;

            getOutputlocation = new GetDirPath { DirPath = dtDirpath.Rows[0][0].ToString() };

            return getOutputlocation;
        }


    }
}
