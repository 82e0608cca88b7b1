/*
 * Reads corporate dealer rows joined to their group definitions, lists active branch dealer codes,
 * and saves a dealer mapping, all for the current user's firm. The constructor picks the database
 * from the user object, and each method then builds its own command on that shared _db. The two
 * readers build SQL text, pass it through DBHelper.QueryCreator and AddCursor, and return a
 * DataSet. The writer records an audit entry, then calls a stored procedure and returns an error
 * message or null. The class derives from DalDispose.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using Model;

namespace DAL
{
    public class dalCorporateCtctlDealer : DalDispose
    {
        //Resource Declartion
        Database _db;
        #region Constructors
        public  dalCorporateCtctlDealer(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            // CurrUserObj is set first because GetDatabase receives it.
            _db = DBHelper.GetDatabase(CurrUserObj);
        }
        #endregion
        #region Properties
        /// <summary>
        /// Hides the user object from debugger variable windows.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public modUser CurrUserObj { get; set; }
        #endregion

        #region Public Methods

        public DataSet GetCorporateELTALIODealer(int? RecordNum, bool AllRecords, out int Count)
        {
            DataSet _ds = new DataSet();
            DbCommand _dbCmd = null;
            Count = 0;
            string _Q = string.Empty;
            try
            {
                _Q = "select co.ccodeoncltcrmjv,co.ccodeoncltse,co.ccodeoncltfo,co.ccodeoncltcurr,co.ccodeoncltcds,co.ccodeonnsecm  ";
                // dactiveon is returned twice: once with time ('dd/MM/yyyy hh24:mi:ss') as
                // dactiveon_g and once as a date only as dactiveon_d.
                _Q += ",to_char(co.dactiveon,'dd/MM/yyyy hh24:mi:ss') as dactiveon_g,to_char(co.dactiveon,'dd/MM/yyyy') as dactiveon_d  ";
                _Q += ",co.cgroupcode,cg.cgroupname,cusagetype,cg.cactive ";
                if (AllRecords)
                {
                    // Only groups whose cusagetype is 'LDD' are joined, and the firm number is
                    // appended without quotes.
                    _Q = _Q + " From TCORPORATECTCLDEALER co,tctclgroup cg where co.firmnumber=" + CurrUserObj.FirmNumber + "  and cg.firmnumber=co.firmnumber and co.cgroupcode=cg.cgroupcode and cg.cusagetype='LDD' ";
                    // This overload takes the query and a separate " and CO.firmnumber="
                    // predicate; only the all-records branch calls it.
                    _Q = DBHelper.QueryCreator(_Q, " and CO.firmnumber=" + CurrUserObj.FirmNumber + "");
                }
                else
                {
                    if (RecordNum == null)
                    {
                        _Q = _Q + " From TCORPORATECTCLDEALER co,tctclgroup cg where co.firmnumber=" + CurrUserObj.FirmNumber + "  and cg.firmnumber=co.firmnumber and co.cgroupcode=cg.cgroupcode and cg.cusagetype='LDD' ";
                        // AllRecords is false in this branch, so the one-row limit is always
                        // added.
                        if (AllRecords == false) { _Q += " and rownum <= " + 1; }
                    }
                    else
                    {
                        // Here RecordNum is matched against co.ccodeoncltcrmjv instead of limiting
                        // rows, so RecordNum = 42 appends "and co.ccodeoncltcrmjv =42".
                        _Q = _Q + " From TCORPORATECTCLDEALER co,tctclgroup cg where co.firmnumber=" + CurrUserObj.FirmNumber + "  and cg.firmnumber=co.firmnumber and co.cgroupcode=cg.cgroupcode and cg.cusagetype='LDD' " + " and co.ccodeoncltcrmjv =" + RecordNum;
                    }
                }
                _dbCmd   = _db.GetSqlStringCommand(_Q);
                // Both readers register the same two names, RefCursor and ErrCursor, before
                // running their query.
                DBHelper.AddCursor(ref _dbCmd, "RefCursor");
                DBHelper.AddCursor(ref _dbCmd, "ErrCursor");
                _ds = _db.ExecuteDataSet(_dbCmd);
            }
            finally
            {
                // There is no catch here, so query failures reach the caller.
                // SetCorporateELTALIODealer instead returns the message.
                if (null != _dbCmd) _dbCmd.Dispose();
            }
            return _ds;
        }

        public DataSet GetBranchDealerCode()
        {
            DataSet _ds = new DataSet();
            DbCommand _dbCmd = null;
            string _Q = string.Empty;
            try
            {
                _Q = "select ccodeonclt";
                // Keeps dealers with status 'A' whose cccircular, treated as 'N' when null, is not
                // Y, B or C.
                _Q = _Q + " From vbranchdealer main00 where firmnumber=" + CurrUserObj.FirmNumber + "  and cstatus='A' and (nvl(cccircular,'N')<>'Y' and nvl(cccircular,'N')<>'B' and nvl(cccircular,'N')<>'C')";
                _Q = DBHelper.QueryCreator(_Q, " and main00.firmnumber=" + CurrUserObj.FirmNumber + "");

                _dbCmd   = _db.GetSqlStringCommand(_Q);
                DBHelper.AddCursor(ref _dbCmd, "RefCursor");
                DBHelper.AddCursor(ref _dbCmd, "ErrCursor");
                _ds= _db.ExecuteDataSet(_dbCmd);
            }
            finally
            {
                if (null != _dbCmd)
                {
                    _dbCmd.Dispose();
                }
            }
            return _ds;
        }

        public String SetCorporateELTALIODealer(string ELTALIOGroupCode, string ELTALIODealerCode, string ELTALIOCurrDealerCode, string UserAction)
        {
            String _Error = null;
            string _Q = String.Empty;
            DbCommand _dbCmd = null;
            DataSet _ds = new DataSet();
            try
            {
                // With inputs G1, D1, X1 and "Save", this text becomes "Group Code : G1 -> ELTALIO
                // Dealer Code : D1-> ELTALIO Current Dealer Code: X1-> Save".
                string _Parm = "Group Code : " + ELTALIOGroupCode + " -> ELTALIO Dealer Code : " + ELTALIODealerCode + "-> ELTALIO Current Dealer Code: " + ELTALIOCurrDealerCode + "-> " + UserAction;
                string _VoucherNumber = "";
                int _ScreenCode = 2121;
                // The audit call runs before the procedure, and an exception from it skips the
                // procedure and becomes the returned message.
                new dalLDClassLibrary(CurrUserObj).OptionHistory(_VoucherNumber, _Parm, _ScreenCode, "", "", "", 0, true);
                _dbCmd   = _db.GetStoredProcCommand("stp_addCorporateELTALIODealer");
                _db.AddInParameter(_dbCmd, "par_firmnumber", DbType.String, CurrUserObj.FirmNumber);
                // The first four characters of FinancialYear are sent as an Int32; a shorter value
                // makes Substring throw into the catch.
                _db.AddInParameter(_dbCmd, "par_FINANCIALYEAR", DbType.Int32, CurrUserObj.FinancialYear.Substring(0, 4));
                // An empty group code on "Save" is replaced by "LDD", the same literal the readers
                // use for cusagetype.
                if (ELTALIOGroupCode == "" && UserAction=="Save")
                    ELTALIOGroupCode = "LDD";
                _db.AddInParameter(_dbCmd, "par_ELTALIOGroupCode", DbType.String, ELTALIOGroupCode);
                _db.AddInParameter(_dbCmd, "par_ELTALIODealerCode", DbType.String, ELTALIODealerCode);
                _db.AddInParameter(_dbCmd, "par_ELTALIOCurrDealerCode", DbType.String, ELTALIOCurrDealerCode);
                _db.AddInParameter(_dbCmd, "par_EntryType", DbType.String, UserAction);
                _db.ExecuteNonQuery(_dbCmd);
            }
            catch (Exception Ex)
            {
                // Null is returned on success; otherwise the exception text is returned.
                _Error = Ex.Message;
            }
            finally
            {
                if (null != _dbCmd)
                {
                    _dbCmd.Dispose();
                }
            }
            return _Error;
        }

        #endregion
    }
}
