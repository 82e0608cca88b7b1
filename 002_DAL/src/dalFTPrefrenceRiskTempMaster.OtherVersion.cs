/*
 * Reads and writes template records through an Enterprise Library Database that the constructor
 * resolves for the given user. The two read methods build SQL text by joining R0.ResX fragments,
 * pass the command through DBHelper.AddCursor and return the DataSet the database produces. The
 * write method records an option-history entry, then runs a stored procedure with the template
 * fields. Every method disposes its command in a finally block. Read failures propagate to the
 * caller, while write failures come back as the returned string.
 */
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Data;
using System.Data.Common;
using System.Text;

namespace DAL
{
    public class dalFTPrefrenceRiskTempMaster
    {
        /// <summary>
        /// Set once in the constructor and used by every method, so all calls go to the database
        /// chosen for the user given at construction.
        /// </summary>
        Database currDB;
        modUser _currUserObj;

        public dalFTPrefrenceRiskTempMaster(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            // CurrUserObj must be assigned first, because GetDatabase receives it; reversing these
            // two lines would pass null.
            currDB = DBHelper.GetDatabase(CurrUserObj);

        }

        #region modUser

        /// <summary>
        /// The setter does not refresh currDB, so assigning a different user later leaves the
        /// database from the original user in place.
        /// </summary>
        public modUser CurrUserObj
        {
            get { return _currUserObj; }
            set { _currUserObj = value; }
        }

        #endregion

        #region Function GetFTPrefrenceRiskTempMaster
        /// Function to get FTPrefrenceRiskTempMaster /// 
        /// <returns>DataSet</returns>
        public DataSet GetFTPrefrenceRiskTempMaster()
        {
            DataSet ds = new DataSet();
            DbCommand dbCmd = null;
            StringBuilder sqlQry = new StringBuilder();
            try
            {
                // The six fragments are joined in this order with no separators added, so any
                // spacing between clauses must come from the fragments themselves.
                sqlQry.Append(R0.ResX(R0.c1632093));
                sqlQry.Append(R0.ResX(R0.c1632321));
                sqlQry.Append(R0.ResX(R0.c1632511));
                sqlQry.Append(R0.ResX(R0.c1632677));
                sqlQry.Append(R0.ResX(R0.c1633155));
                sqlQry.Append(R0.ResX(R0.c1633571));

                dbCmd = currDB.GetSqlStringCommand(Convert.ToString(sqlQry));
                // DBHelper.AddCursor takes the command by ref and so may replace it; the finally
                // block disposes whatever dbCmd refers to afterward.
                DBHelper.AddCursor(ref dbCmd, R0.ResX(R0.c306894));

                // With no catch block, any database exception reaches the caller after the command
                // is disposed.
                ds = currDB.ExecuteDataSet(dbCmd);
            }
            finally
            {
                // Release the command after it is used
                if (dbCmd != null)
                    dbCmd.Dispose();
            }
            return ds;
        }
        #endregion

        #region Function SetFTPrefrenceRiskTempMaster
        /// Function to set FTPrefrenceRiskTempMaster /// 
        /// <returns>string</returns>
        public string SetFTPrefrenceRiskTempMaster(ModFTPrefRiskTemplate vFtParam, string UserAction)
        {
            // A null return means success; otherwise this holds the exception message.
            string errorMsg = null;
            string strQry = string.Empty;
            DbCommand dbCmd = null;
            var dsResp = new DataSet();
            try
            {
                int moduleID = 2123;
                string OptionHistoryDesc = string.Empty;
                // The description is filled only when UserAction matches this value; for any other
                // action, OptionHistory gets an empty description.
                if (UserAction == R0.ResX(R0.c248516))
                {
                    OptionHistoryDesc = R0.ResX(R0.c1633688) + vFtParam.TemplateCode + R0.ResX(R0.c249633) + UserAction;
                }
                // The history entry is written before the procedure runs, so a failed procedure
                // still leaves a log entry; if this call throws, the procedure never runs and its
                // message is returned.
                new dalLDClassLibrary(CurrUserObj).OptionHistory(R0.ResX(R0.c279776), OptionHistoryDesc, moduleID, R0.ResX(R0.c2738), "", "", 0, true);

                dbCmd = currDB.GetStoredProcCommand(R0.ResX(R0.c1633803));
                currDB.AddInParameter(dbCmd, R0.ResX(R0.c1633848), DbType.String, vFtParam.TemplateCode);
                currDB.AddInParameter(dbCmd, R0.ResX(R0.c1633877), DbType.String, vFtParam.TemplateName);
                // The template's flag and option values are all sent as Int32, while only the code
                // and name go as strings.
                currDB.AddInParameter(dbCmd, R0.ResX(R0.c1633906), DbType.Int32, vFtParam.Commodity);
                currDB.AddInParameter(dbCmd, R0.ResX(R0.c1633929), DbType.Int32, vFtParam.Applicable);
                currDB.AddInParameter(dbCmd, R0.ResX(R0.c1633954), DbType.Int32, vFtParam.LasClient);
                currDB.AddInParameter(dbCmd, R0.ResX(R0.c1633977), DbType.Int32, vFtParam.NriClient);
                currDB.AddInParameter(dbCmd, R0.ResX(R0.c1634000), DbType.Int32, vFtParam.AgeingClient);
                currDB.AddInParameter(dbCmd, R0.ResX(R0.c1634029), DbType.Int32, vFtParam.Margin);
                currDB.AddInParameter(dbCmd, R0.ResX(R0.c1634046), DbType.Int32, vFtParam.Ptst);
                currDB.AddInParameter(dbCmd, R0.ResX(R0.c1634059), DbType.Int32, vFtParam.MarginPlus);
                currDB.AddInParameter(dbCmd, R0.ResX(R0.c1634084), DbType.Int32, vFtParam.InitialMargin);
                currDB.AddInParameter(dbCmd, R0.ResX(R0.c1634115), DbType.Int32, vFtParam.AuthorizationType);
                currDB.AddInParameter(dbCmd, R0.ResX(R0.c1634154), DbType.Int32, vFtParam.NPOABENEFIT);
                currDB.AddInParameter(dbCmd, R0.ResX(R0.c345153), DbType.String, UserAction);

                // Success depends only on ExecuteNonQuery finishing without an exception; the
                // returned row count is not examined.
                int respCount = currDB.ExecuteNonQuery(dbCmd);
            }
            catch (Exception ex)
            {
                // Any exception, from history logging or from the procedure, becomes the return
                // value instead of being thrown.
                errorMsg = ex.Message;
            }
            finally
            {
                // Release the command after it is used
                if (dbCmd != null)
                    dbCmd.Dispose();
            }
            return errorMsg;
        }
        #endregion

        #region Function CheckConcateString
        /// Function to check ConcateString /// 
        /// <returns>DataSet</returns>
        public DataSet CheckConcateString(string ConcateString)
        {
            DataSet ds = new DataSet();
            DbCommand dbCmd = null;
            StringBuilder sqlQry = new StringBuilder();
            try
            {
                // Same pattern as GetFTPrefrenceRiskTempMaster, but with two fragments; the result
                // depends only on those fragments.
                sqlQry.Append(R0.ResX(R0.c1634179));
                sqlQry.Append(R0.ResX(R0.c1634683));

                dbCmd = currDB.GetSqlStringCommand(Convert.ToString(sqlQry));
                DBHelper.AddCursor(ref dbCmd, R0.ResX(R0.c306894));

                ds = currDB.ExecuteDataSet(dbCmd);
            }
            finally
            {
                // Release the command after it is used
                if (dbCmd != null)
                    dbCmd.Dispose();
            }
            return ds;
        }
        #endregion

    }
}
