/*
 * Reads and saves pledgee master data for the current user's firm through an Enterprise Library
 * Database. The constructor resolves the database from the user object and initialises the
 * connection with an ldclasslibrary instance, so every later call relies on CurrUserObj being set.
 * Each method builds one DbCommand, runs it and disposes it in a finally block. GetPledgeeMaster
 * and getPledgeeDOSDetails assemble SQL text filtered by the firm number and return a DataSet.
 * GetPledgeeDetails logs an option-history entry and calls a stored procedure, returning an error
 * message rather than throwing.
 */
using System;
using System.Linq;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.SqlClient;
using Model;
using Common;
using System.Data.Common;
using Ldcommon;
using LDCommon;
using System.ServiceModel;

namespace DAL
{
    public class dalPledgeeMaster
    {
        /// <summary>
        /// Resolved once in the constructor from the current user; every command in this class is
        /// created from it.
        /// </summary>
        Microsoft.Practices.EnterpriseLibrary.Data.Database _DataBase;
        Model.modUser _currUserObj;
        /// <summary>
        /// Created per instance and handed to DBConnection.Initconnection together with the user.
        /// </summary>
        private ldclasslibrary _objldclasslibrary = null;

        /// <summary>
        /// CurrUserObj is assigned first because GetDatabase and Initconnection both read the user
        /// through the property.
        /// </summary>
        public dalPledgeeMaster(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            _DataBase = DBHelper.GetDatabase(CurrUserObj);

            _objldclasslibrary = new ldclasslibrary();
            DBConnection.Initconnection(CurrUserObj, _objldclasslibrary, string.Empty);
        }

        public Model.modUser CurrUserObj
        {
            set { _currUserObj = value; }
            get { return _currUserObj; }
        }

        /// <summary>
        /// Exceptions are not caught here; only the command is disposed. Count is set to 0 on entry
        /// to meet the out rule and is not changed afterwards.
        /// </summary>
        public DataSet GetPledgeeMaster(int? RecordNum, bool AllRecords, string tcCalledFor, out int Count)
        {
            DataSet LoDataSet = new DataSet();
            DbCommand cmd = null;
            Count = 0;
            string StrSQLQuery = string.Empty;

            int TnHistFuncCode;
            string tcHistOption;

            try
            {
                // History is written only for these two exact, case-sensitive caller tags, and
                // before any query runs; other tcCalledFor values skip logging.
                if (tcCalledFor == "NoBOID" || tcCalledFor == "NODATE")
                {
                    TnHistFuncCode = 1565;
                    tcHistOption = "TCALLEDFOR :" + tcCalledFor + "";
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(Modvariables.cStrFirmNo,
                        tcHistOption, TnHistFuncCode, Modvariables.cStrTranCode, string.Empty, string.Empty, 0, true);
                }

                string[] QueryParts;
                // With AllRecords true, all active rows of the firm are returned and no row limit
                // is added.
                if (AllRecords)
                {
                    StrSQLQuery = "select * ";
                    StrSQLQuery += "from v_Pledgee_Master Stmp";
                    StrSQLQuery += " where does_id = 2270";
                    // D_Status <> 'I' drops rows whose status is I; the trailing space keeps the
                    // next appended fragment separate.
                    StrSQLQuery = StrSQLQuery + " and firm_no = " + CurrUserObj.FirmNumber + " And D_Status <> 'I' ";
                    QueryParts = new string[2];
                    QueryParts[0] = StrSQLQuery;
                    // The second fragment keeps only DIDs present in t_Pledgee_Master for the same
                    // firm, and DBHelper.QueryCreator combines both parts into the final SQL text.
                    QueryParts[1] = " and stmp.Did in (select did from t_Pledgee_Master where Firm_No = " + CurrUserObj.FirmNumber + ")";
                    StrSQLQuery = DBHelper.QueryCreator(QueryParts);
                }
                else
                {
                    StrSQLQuery = "select * ";
                    StrSQLQuery += "from v_Pledgee_Master Stmp";
                    StrSQLQuery += " where does_id = 2270";
                    // A null RecordNum fetches only the first active row. A value N returns up to
                    // N rows of the firm with no status or t_Pledgee_Master filter; for example,
                    // RecordNum 5 appends 'and rownum <= 5'.
                    if (RecordNum == null)
                    {
                        StrSQLQuery = StrSQLQuery + " and firm_no = " + CurrUserObj.FirmNumber + " And D_Status <> 'I'";
                        if (!AllRecords)
                        {
                            StrSQLQuery = StrSQLQuery + " and Rownum <= " + 1;
                        }
                        QueryParts = new string[2];
                        QueryParts[0] = StrSQLQuery;
                        QueryParts[1] = " and stmp.Did in (select did from t_Pledgee_Master where Firm_No = " + CurrUserObj.FirmNumber + ")";
                        StrSQLQuery = DBHelper.QueryCreator(QueryParts);
                    }
                    else
                    {
                        StrSQLQuery = StrSQLQuery + " and firm_no = " + CurrUserObj.FirmNumber + " and rownum <= " + RecordNum;
                    }
                }
                cmd = _DataBase.GetSqlStringCommand(StrSQLQuery);
                // Cursor parameters named by cStrParamIn and cStrParamOut are attached through
                // DBHelper.AddCursor before execution.
                DBHelper.AddCursor(ref cmd, Modvariables.cStrParamIn);
                DBHelper.AddCursor(ref cmd, Modvariables.cStrParamOut);
                LoDataSet = _DataBase.ExecuteDataSet(cmd);
            }
            finally
            {
                // Runs whether or not ExecuteDataSet throws; cmd is still null if the failure
                // happens before GetSqlStringCommand.
                if (cmd != null)
                    cmd.Dispose();
            }

            return LoDataSet;
        }

        /// <summary>
        /// Saves a pledgee through the cStrSp_SetPledgeeMaster procedure. Returns null on success
        /// and the exception's message when anything in the try block throws, so callers must check
        /// the string instead of catching.
        /// </summary>
        public string GetPledgeeDetails(Model.SCGetPledgeeMaster vPledgeeParam, string UserAction)
        {
            string ErrMsg = null;

            string GetErrMsg = string.Empty;
            DbCommand cmd = null;
            DataSet gDsetHists = new DataSet();
            int TnHistFuncCode;
            string tcHistOption;

            try
            {
                // Only the add, add-by-DPID and modify action constants log history and build the
                // command.
                if (UserAction == Modvariables.cStrGetPledgeeDetails_ADD ||
                    UserAction == Modvariables.cStrGetPledgeeDetails_ADD_DPID ||
                    UserAction == Modvariables.cStrGetPledgeeDetails_MOD)
                {
                    TnHistFuncCode = 1565;
                    // The text joins DPID, DPCode, DPCode, DPID and the action with '|'; for
                    // example, DPID 12, DPCode AB and action X give 'PledgeeISINDetails
                    // :12|AB|AB|12|X'.
                    tcHistOption = "PledgeeISINDetails :" + vPledgeeParam.DPID + "|" +
                        vPledgeeParam.DPCode + "|" + vPledgeeParam.DPCode + "" + "|" +
                        vPledgeeParam.DPID + "|" + UserAction + "";
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(Modvariables.cStrFirmNo,
                        tcHistOption, TnHistFuncCode, Modvariables.cStrTranCode, string.Empty, string.Empty, 0, true);

                    cmd = _DataBase.GetStoredProcCommand(Modvariables.cStrSp_SetPledgeeMaster);
                    // The procedure's action comes from vPledgeeParam.icuact, not from UserAction.
                    // The firm number is taken from the current user and sent as a string.
                    _DataBase.AddInParameter(cmd, "@VACTION", DbType.String, vPledgeeParam.icuact);
                    _DataBase.AddInParameter(cmd, "@VFIRM_NO", DbType.String, CurrUserObj.FirmNumber);
                    _DataBase.AddInParameter(cmd, "@VPLEDGEE_CODE", DbType.String, vPledgeeParam.DPCode);
                    _DataBase.AddInParameter(cmd, "@VDPID", DbType.String, vPledgeeParam.DPID);
                    _DataBase.AddInParameter(cmd, "@VSTRPLEDGEE_NAME", DbType.String, vPledgeeParam.PledgeeName);
                    _DataBase.AddInParameter(cmd, "@VNPRODUCT_CODE", DbType.Int32, vPledgeeParam.nproductcode);
                    _DataBase.AddInParameter(cmd, "@VNFUNDING_ALLOWED", DbType.Double, vPledgeeParam.nfundingallowed);
                    _DataBase.AddInParameter(cmd, "@VDCLOSURE_DATE", DbType.DateTime, vPledgeeParam.dclosuredate);
                    _DataBase.AddInParameter(cmd, "@VNEXCHANGE_MARGIN", DbType.Int32, vPledgeeParam.nexchangemargin);
                    _DataBase.AddInParameter(cmd, "@VNFUNDED_STOCK", DbType.Int32, vPledgeeParam.nFundedstock);
                }
                _DataBase.ExecuteNonQuery(cmd);
            }
            catch (Exception e)
            {
                ErrMsg = e.Message;
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return ErrMsg;

        }

        /// <summary>
        /// Lists active DID entries of the firm with the fixed does_id, building a display column
        /// that joins did and dp_desc with '-'; for example, did 10 and dp_desc Main become
        /// '10-Main'.
        /// </summary>
        public DataSet getPledgeeDOSDetails()
        {
            DataSet PledgeeDOSDetailDs = new DataSet();

            DbCommand cmd = null;
            StringBuilder StrSQLQuery = new StringBuilder();


            try
            {

                StrSQLQuery.Append("Select did, did || '-' || dp_desc dp_desc, firm_no");
                StrSQLQuery.Append(" from t_did");
                StrSQLQuery.Append(" where does_id = 2270");
                StrSQLQuery.Append(" and firm_no = " + CurrUserObj.FirmNumber + " And D_Status <> 'I' ");
                cmd = _DataBase.GetSqlStringCommand(StrSQLQuery.ToString());
                // Only the input cursor parameter is attached here, whereas GetPledgeeMaster adds
                // both.
                DBHelper.AddCursor(ref cmd, Modvariables.cStrParamIn);
                PledgeeDOSDetailDs = _DataBase.ExecuteDataSet(cmd);


            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }

            return PledgeeDOSDetailDs;

        }
    }
}
