/*
 * Reads and writes the risk template rows of LDRMS.FT_T_RMTM through the database that DBHelper
 * resolves for the current user. The constructor must run first, because it stores the user and
 * fetches that database into _DBFORTEST, which every method uses. The read methods build SQL text,
 * return a DataSet and let exceptions propagate. The save method first writes an option-history
 * entry, then calls the FTPRM_ROW procedure, and reports any failure as a returned message. Each
 * method disposes its own command in a finally block, whether or not the call succeeded.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;

using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data.OleDb;
using Model;

using Microsoft.Practices.EnterpriseLibrary.Data.Oracle;




namespace DAL
{
    public class dalFTPrefrenceRiskTempMaster : DalDispose
    {
        #region
        /// <summary>
        /// This is the database chosen for the user in the constructor, and every method of the
        /// instance shares it.
        /// </summary>
        Database _DBFORTEST;
        #endregion
        #region
        public dalFTPrefrenceRiskTempMaster(Model.modUser vCurrUserObj)
        {
            // The user is stored first so that the database lookup on the next line works with
            // this same user object.
            CurrUserObj = vCurrUserObj;

            _DBFORTEST = DBHelper.GetDatabase(CurrUserObj);

        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Model.modUser myCurrUserObj;

        public Model.modUser CurrUserObj
        {
            get { return myCurrUserObj; }
            set { myCurrUserObj = value; }
        }

        #endregion
        /// <summary>
        /// Returns every template row ordered by risk code. There is no catch block, so a failing
        /// query propagates to the caller after the command has been disposed.
        /// </summary>
        public DataSet GetFTPrefrenceRiskTempMaster()
        {
            DataSet myDS = new DataSet();
            DbCommand dbCommand = null;
            StringBuilder SBQuery = new StringBuilder();
            try
            {

                SBQuery.Append("Select RMT_RISK_CODE, RMT_RISK_NARRATION, RMT_NRMLLMT_COMMOD, RMT_NRMLLMT_APPLIC, ");
                SBQuery.Append("RMT_NRMLLMT_LASCLI, RMT_NRMLLMT_NRICLI, RMT_NRMLLMT_AGCLI, RMT_FLTLLMT_MARGIN, ");
                SBQuery.Append("RMT_FLTLLMT_PTST, RMT_MRGNPLUS, RMT_INITIAL_MARGIN, RMT_AUTHORIZATION_TYPE, RMT_NPOA_BENEFIT, rmt_npoa_in_pran, ");
                SBQuery.Append(" RMT_INVST_CLIENT, RMT_PMLA_CLIENT, RMT_SPL_DEPSTAND, RMT_DEMAT_ALLOW, RMT_OFFMKTDEMAT_ALLOW, ");
                SBQuery.Append("RMT_DMATLIMIT_APPLI, RMT_COMM_DMATCLIENT,RMT_COMM_CASHCLIENT,RMT_CASHLIMIT_APPLI from LDRMS.FT_T_RMTM ");
                SBQuery.Append(" ORDER BY RMT_RISK_CODE");
                dbCommand = _DBFORTEST.GetSqlStringCommand(SBQuery.ToString());
                DBHelper.AddCursor(ref dbCommand, "MASTER_CUR");
                myDS = _DBFORTEST.ExecuteDataSet(dbCommand);

            }

            finally
            {
                if (dbCommand != null) dbCommand.Dispose();
            }
            return myDS;

        }

        /// <summary>
        /// Returns null on success and the exception message on any failure, so callers must check
        /// for a non-null string rather than catch an exception.
        /// </summary>
        public string SetFTPrefrenceRiskTempMaster(Model.ModFTPrefRiskTemplate vFtParam, string UserAction)
        {
            string strResult = null;
            string myQuery = string.Empty;
            DbCommand dbCommand = null;
            DataSet myDS = new DataSet();
            try
            {
                int intModuleID = 2123;
                string strDescr = string.Empty;
                // strDescr stays empty for any action other than ADDMODE, so in those cases the
                // history entry below is written with an empty description.
                if (UserAction == Constants.ADDMODE)
                {
                    strDescr = ("Record deleted with Template Code = ") + vFtParam.TemplateCode + (", Action = ") + UserAction;
                }
                dalLDClassLibrary vDalLdcl = new dalLDClassLibrary(CurrUserObj);
                // The history entry is written before the procedure runs, so it is recorded even
                // when the save itself fails afterwards.
                vDalLdcl.OptionHistory(Constants.MAKERMODULECODE, strDescr, intModuleID, Constants.MAKERFORMTYPE, "", "");

                // Only the limit, margin, authorization and NPOA fields are sent as parameters;
                // the client and demat flag columns that the read query returns are not part of
                // this call.
                dbCommand = _DBFORTEST.GetStoredProcCommand("FTPRM_ROW");
                _DBFORTEST.AddInParameter(dbCommand, "VP_RMT_RISK_CODE", DbType.String, vFtParam.TemplateCode);
                _DBFORTEST.AddInParameter(dbCommand, "VP_RMT_RISK_NARRATION", DbType.String, vFtParam.TemplateName);
                _DBFORTEST.AddInParameter(dbCommand, "VP_RMT_NRMLLMT_COMMOD", DbType.Int32, vFtParam.Commodity);
                _DBFORTEST.AddInParameter(dbCommand, "VP_RMT_NRMLLMT_APPLIC", DbType.Int32, vFtParam.Applicable);
                _DBFORTEST.AddInParameter(dbCommand, "VP_RMT_NRMLLMT_LASCLI", DbType.Int32, vFtParam.LasClient);
                _DBFORTEST.AddInParameter(dbCommand, "VP_RMT_NRMLLMT_NRICLI", DbType.Int32, vFtParam.NriClient);
                _DBFORTEST.AddInParameter(dbCommand, "VP_RMT_NRMLLMT_AGCLI", DbType.Int32, vFtParam.AgeingClient);
                _DBFORTEST.AddInParameter(dbCommand, "VP_RMT_FLTLLMT_MARGIN", DbType.Int32, vFtParam.Margin);
                _DBFORTEST.AddInParameter(dbCommand, "VP_RMT_FLTLLMT_PTST", DbType.Int32, vFtParam.Ptst);
                _DBFORTEST.AddInParameter(dbCommand, "VP_RMT_MRGNPLUS", DbType.Int32, vFtParam.MarginPlus);
                _DBFORTEST.AddInParameter(dbCommand, "VP_RMT_INITIAL_MARGIN", DbType.Int32, vFtParam.InitialMargin);
                _DBFORTEST.AddInParameter(dbCommand, "VP_RMT_AUTHORIZATION_TYPE", DbType.Int32, vFtParam.AuthorizationType);
                _DBFORTEST.AddInParameter(dbCommand, "Vp_RMT_NPOA_BENEFIT", DbType.Int32, vFtParam.NPOABENEFIT);
                // The full action string is passed unchanged, unlike the holiday save, which sends
                // only its first character.
                _DBFORTEST.AddInParameter(dbCommand, "VP_ACTIONTYPE", DbType.String, UserAction);
                int result = _DBFORTEST.ExecuteNonQuery(dbCommand);
            }
            catch (Exception ex)
            {
                strResult = ex.Message;
            }
            finally
            {
                if (dbCommand != null) dbCommand.Dispose();
            }
            return strResult;
        }

        /// <summary>
        /// Counts the template rows whose nine flag columns, joined end to end, contain
        /// ConcateString anywhere, and returns a single row with ROW_CNT.
        /// </summary>
        public DataSet CheckConcateString(string ConcateString)
        {
            DataSet myDS = new DataSet();
            DbCommand dbCommand = null;
            StringBuilder SBQuery = new StringBuilder();
            try
            {
                // Rows whose RMT_INVST_CLIENT is 4 or 2 are left out of the count.
                SBQuery.Append("Select count(*) as ROW_CNT from LDRMS.FT_T_RMTM where RMT_INVST_CLIENT <> " +
                              "4 and RMT_INVST_CLIENT <> '2' and ");
                // Example: if a row's flags join to 110010100 and ConcateString is 0101, that row
                // is counted. The joined order puts CASHLIMIT before the two COMM flags, which is
                // not the column order of the read query, so callers must build the search string
                // in this order.
                SBQuery.Append("RMT_INVST_CLIENT||RMT_PMLA_CLIENT||RMT_SPL_DEPSTAND||RMT_DEMAT_ALLOW||RMT_OFFMKTDEMAT_ALLOW||RMT_DMATLIMIT_APPLI||RMT_CASHLIMIT_APPLI||RMT_COMM_DMATCLIENT||RMT_COMM_CASHCLIENT like '%' || :VP_CONCATESTRING || '%'");
                dbCommand = _DBFORTEST.GetSqlStringCommand(SBQuery.ToString());
                // The search text is bound as a named parameter and is not spliced into the SQL
                // text.
                _DBFORTEST.AddInParameter(dbCommand, "VP_CONCATESTRING", DbType.String, ConcateString);
                DBHelper.AddCursor(ref dbCommand, "MASTER_CUR");
                myDS = _DBFORTEST.ExecuteDataSet(dbCommand);

            }

            finally
            {
                if (dbCommand != null) dbCommand.Dispose();
            }
            return myDS;

        }

    }
}
