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
        private Microsoft.Practices.EnterpriseLibrary.Data.Database _Database;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Model.modUser _CurrUserObj;

        Ldcommon.ldclasslibrary _objLibrary = null;
        #endregion

        #region Constructor

        public dalAnalystMaster(Model.modUser vCurrUserObj)
        {
            // CurrUserObj must be set first, because the database lookup and the connection setup
            // below both read it.
            this.CurrUserObj = vCurrUserObj;
            _objLibrary = new Ldcommon.ldclasslibrary();
            // The Get and SetAnalystMaster methods run through _Database, while SetScripAnalyst
            // uses the connection set up through _objLibrary on the next line.
            _Database = DBHelper.GetDatabase(CurrUserObj);
            string RtMsg = DBConnection.Initconnection(this.CurrUserObj, _objLibrary, "");
        }

        #endregion

        #region Properties 
        private Model.modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }
        #endregion

        /// <summary>
        /// With AllRecords set, one query for the firm is built. Otherwise a null record number
        /// lists rows, and a value fetches that single record. The audit entry is written before
        /// the query, so it is logged even when the query fails. Errors are not caught here; the
        /// command is still disposed.
        /// </summary>
        public DataSet GetAnalystMaster(int? vRecordnumber, bool AllRecords, out int Count)
        {
            DataSet _dataset = new DataSet();
            DbCommand _command = null;
            string _query = string.Empty;
            Count = 0;

            try
            {
                #region Already Present Code

                string logMessage = AppStatusHelper.parseOracleSql(3666545);
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(AppStatusHelper.parseOracleSql(332915), logMessage, 1750, AppStatusHelper.parseOracleSql(13356), "", "", 0, true, 1);
                
                if (AllRecords)
                {
                    // Only the first four characters of FinancialYear are used, so "2023-24" gives
                    // "2023". A value shorter than four characters throws
                    // ArgumentOutOfRangeException.
                    _query = AppStatusHelper.parseOracleSql(3666638) + CurrUserObj.FinancialYear.Substring(0, 4) + AppStatusHelper.parseOracleSql(3666731);
                    _query += AppStatusHelper.parseOracleSql(3666937);
                    _query += AppStatusHelper.parseOracleSql(3667235);
                    _query += AppStatusHelper.parseOracleSql(3667593) + CurrUserObj.FirmNumber + AppStatusHelper.parseOracleSql(3667714);
                    _query = DBHelper.QueryCreator(_query, AppStatusHelper.parseOracleSql(3667785) + CurrUserObj.FirmNumber + AppStatusHelper.parseOracleSql(15714));
                }
                else
                {
                    _query = AppStatusHelper.parseOracleSql(3667953) + CurrUserObj.FinancialYear.Substring(0, 4) + AppStatusHelper.parseOracleSql(3666731);
                    _query += AppStatusHelper.parseOracleSql(3668076);            
                    _query += AppStatusHelper.parseOracleSql(3668458);
                    if(vRecordnumber == null)
                    {
                        _query += AppStatusHelper.parseOracleSql(3667593) + CurrUserObj.FirmNumber + AppStatusHelper.parseOracleSql(3668868);
                        if (!AllRecords)
                            _query += AppStatusHelper.parseOracleSql(3581852);

                        _query = DBHelper.QueryCreator(_query, AppStatusHelper.parseOracleSql(3668939) + CurrUserObj.FirmNumber + AppStatusHelper.parseOracleSql(15714));
                    }
                    else
                    {
                        // vRecordnumber is non-null on this path, so its number is appended
                        // directly.
                        _query += AppStatusHelper.parseOracleSql(3669107) + CurrUserObj.FirmNumber + AppStatusHelper.parseOracleSql(3669228) + vRecordnumber + "";           
                    }
                }
                _command = _Database.GetSqlStringCommand(_query);
                // Both getters add the same two cursor parameters, in this order, before
                // ExecuteDataSet.
                DBHelper.AddCursor(ref _command, AppStatusHelper.parseOracleSql(360888));
                DBHelper.AddCursor(ref _command, AppStatusHelper.parseOracleSql(360901));

                _dataset = _Database.ExecuteDataSet(_command);
                #endregion 
            }
            finally
            {
                if(_command != null) 
                _command.Dispose();
            }
            return _dataset;
        }


        /// <summary>
        /// Errors are returned as the message string rather than thrown. Callers must tell success
        /// from failure by the text.
        /// </summary>
        public string SetAnalystMaster(Model.getAnalystMaster vAnalystParam, string UserAction)
        {
            string _retMessage = null;
            DbCommand _command = null;
            try
            {
                #region Already Present Code
                // The audit entry holds the code and the action. It is written before the
                // procedure runs, so failed attempts are logged too.
                string logMessage = AppStatusHelper.parseOracleSql(3669339) + vAnalystParam.CCODE + AppStatusHelper.parseOracleSql(10546) + UserAction;             
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(AppStatusHelper.parseOracleSql(332915), logMessage, 1750, AppStatusHelper.parseOracleSql(13356), "", "", 0, true, 1);
            
                // These two actions share one procedure with the full record. The third action
                // calls another procedure with only the firm, year and code. No command is built
                // for any other action.
                if (UserAction == AppStatusHelper.parseOracleSql(290664) || UserAction == AppStatusHelper.parseOracleSql(288351))
                {
                    _command = _Database.GetStoredProcCommand(AppStatusHelper.parseOracleSql(3669446));
                    _Database.AddInParameter(_command, AppStatusHelper.parseOracleSql(10783), DbType.String, vAnalystParam.CFIRMNUMBER);
                    _Database.AddInParameter(_command, AppStatusHelper.parseOracleSql(10808), DbType.String, vAnalystParam.CFINANCIALYEAR);
                    _Database.AddInParameter(_command, AppStatusHelper.parseOracleSql(3407494), DbType.String, vAnalystParam.CCODE);
                    _Database.AddInParameter(_command, AppStatusHelper.parseOracleSql(3669489), DbType.String, vAnalystParam.CNAME);
                    _Database.AddInParameter(_command, AppStatusHelper.parseOracleSql(3669516), DbType.String, vAnalystParam.CADDRESS1);
                    _Database.AddInParameter(_command, AppStatusHelper.parseOracleSql(3669551), DbType.String, vAnalystParam.CADDRESS2);
                    _Database.AddInParameter(_command, AppStatusHelper.parseOracleSql(3669586), DbType.String, vAnalystParam.CADDRESS3);
                    _Database.AddInParameter(_command, AppStatusHelper.parseOracleSql(3669621), DbType.String, vAnalystParam.CCITY);
                    _Database.AddInParameter(_command, AppStatusHelper.parseOracleSql(3669648), DbType.String, vAnalystParam.NPINCODE);
                    _Database.AddInParameter(_command, AppStatusHelper.parseOracleSql(3669681), DbType.String, vAnalystParam.CSTATE);
                    _Database.AddInParameter(_command, AppStatusHelper.parseOracleSql(3669710), DbType.String, vAnalystParam.CCOUNTRY);
                    // Only the first character of the action is passed to the procedure.
                    _Database.AddInParameter(_command, AppStatusHelper.parseOracleSql(523817), DbType.String, UserAction.Substring(0, 1));
                }
                else if(UserAction == AppStatusHelper.parseOracleSql(288125))
                {
                    _command = _Database.GetStoredProcCommand(AppStatusHelper.parseOracleSql(3669743));
                    _Database.AddInParameter(_command, AppStatusHelper.parseOracleSql(10783), DbType.String, vAnalystParam.CFIRMNUMBER);
                    _Database.AddInParameter(_command, AppStatusHelper.parseOracleSql(10808), DbType.String, vAnalystParam.CFINANCIALYEAR);
                    _Database.AddInParameter(_command, AppStatusHelper.parseOracleSql(3407494), DbType.String, vAnalystParam.CCODE);
                }
                _Database.ExecuteNonQuery(_command);
                _retMessage = AppStatusHelper.parseOracleSql(3600748) + UserAction + AppStatusHelper.parseOracleSql(3600769);
                #endregion 
            }
            #region Exception & Finally
            catch (Exception ex)
            {
                _retMessage = ex.Message;//Exception message is detected and returned to form
            }
            finally
            {
                if (_command != null)
                    _command.Dispose();
            }
            #endregion 
            return _retMessage;
        }

        /// <summary>
        /// This works like GetAnalystMaster over the analyst and scrip link. It logs with 2783, the
        /// value SetScripAnalyst uses, where the analyst master methods pass 1750.
        /// </summary>
        public DataSet GetScripAnalystMaster(int? vRecordnumber, bool AllRecords, out int Count)
        {
            DataSet _dataset = new DataSet();
            DbCommand _command = null;
            string _query = string.Empty;
            Count = 0;

            try
            {
                #region Already Present Code

                string logMessage = AppStatusHelper.parseOracleSql(3669786);
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(AppStatusHelper.parseOracleSql(332915), logMessage, 2783, AppStatusHelper.parseOracleSql(13356), "", "", 0, true, 1);
                if (AllRecords)
                {
                    _query = AppStatusHelper.parseOracleSql(3669893) + CurrUserObj.FinancialYear.Substring(0, 4) + AppStatusHelper.parseOracleSql(3669996);
                    _query += AppStatusHelper.parseOracleSql(3670037);
                    _query += AppStatusHelper.parseOracleSql(3670215);
                    _query += AppStatusHelper.parseOracleSql(3670447);
                    _query += AppStatusHelper.parseOracleSql(3670659);
                    _query += AppStatusHelper.parseOracleSql(3670839);

                    _query += AppStatusHelper.parseOracleSql(3671075) + CurrUserObj.FirmNumber + AppStatusHelper.parseOracleSql(15714);
                    _query += AppStatusHelper.parseOracleSql(3671152);
                    _query += AppStatusHelper.parseOracleSql(3671269);
                    _query += AppStatusHelper.parseOracleSql(3671497);

                    _query = DBHelper.QueryCreator(_query, AppStatusHelper.parseOracleSql(3671677) + CurrUserObj.FirmNumber + AppStatusHelper.parseOracleSql(15714));
                }
                else
                {
                    
                    _query = AppStatusHelper.parseOracleSql(3671877) + CurrUserObj.FinancialYear.Substring(0, 4) + AppStatusHelper.parseOracleSql(3672011);
                    _query += AppStatusHelper.parseOracleSql(3672145);
                    _query += AppStatusHelper.parseOracleSql(3672587);
                    _query += AppStatusHelper.parseOracleSql(3672929);
                    if (vRecordnumber == null)
                    {
                        _query += AppStatusHelper.parseOracleSql(3673075);

                        _query += AppStatusHelper.parseOracleSql(3671075) + CurrUserObj.FirmNumber + AppStatusHelper.parseOracleSql(15714);
                        _query += AppStatusHelper.parseOracleSql(3671152);
                        _query += AppStatusHelper.parseOracleSql(3671269);
                        _query += AppStatusHelper.parseOracleSql(3673233);

                        if (!AllRecords)
                            _query += AppStatusHelper.parseOracleSql(3581852);
                        
                        _query = DBHelper.QueryCreator(_query, AppStatusHelper.parseOracleSql(3673415) + CurrUserObj.FirmNumber + AppStatusHelper.parseOracleSql(15714));
                    }
                    else
                    {
                        _query += AppStatusHelper.parseOracleSql(3673075);

                        _query += AppStatusHelper.parseOracleSql(3671075) + CurrUserObj.FirmNumber + AppStatusHelper.parseOracleSql(15714);
                        _query += AppStatusHelper.parseOracleSql(3671152);
                        _query += AppStatusHelper.parseOracleSql(3671269);
                        _query += AppStatusHelper.parseOracleSql(3673613) + vRecordnumber + "";
                    }
                }
                _command = _Database.GetSqlStringCommand(_query);
                DBHelper.AddCursor(ref _command, AppStatusHelper.parseOracleSql(360888));
                DBHelper.AddCursor(ref _command, AppStatusHelper.parseOracleSql(360901));

                _dataset = _Database.ExecuteDataSet(_command);
            #endregion 
            }
            finally
            {
                if(_command != null) _command.Dispose();
            }
            return _dataset;
        }

        //This Function Is used To Set Scrip Analyst
        public string SetScripAnalyst(string tcOptionType, string tcAnalystcode, string tcScripcode, string tcCalltype, string tcBuysell, double tnStoploss, double tnTargetprice, DateTime tdStarttime, DateTime tdEndttime)
        {
            #region Already Present Code
            // The log text depends on the option type: two known types each have their own text,
            // and any other type gets the last one.
            string logMessage =  AppStatusHelper.parseOracleSql(3673833) + (tcOptionType == AppStatusHelper.parseOracleSql(211612) ? AppStatusHelper.parseOracleSql(2835488) : tcOptionType == AppStatusHelper.parseOracleSql(211785) ? AppStatusHelper.parseOracleSql(525988) : AppStatusHelper.parseOracleSql(525975));
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(AppStatusHelper.parseOracleSql(332915), logMessage, 2783, AppStatusHelper.parseOracleSql(13356), "", "", 0, true, 1);
            
            OracleTransaction _transaction = null;
            // If the option type matches none of the branches, no statement runs, the empty
            // transaction is committed and this starting message is returned.
            string _retmessage = AppStatusHelper.parseOracleSql(12446), _Query;

            try
            {
                _Query = string.Empty;
                // Each code is escaped before any SQL text is built, because they all go inside
                // quoted literals. A single quote is doubled, so O'Neil becomes O''Neil. A null
                // value stays null.
                tcAnalystcode = EscapeSqlValue(tcAnalystcode);
                tcScripcode = EscapeSqlValue(tcScripcode);
                tcCalltype = EscapeSqlValue(tcCalltype);
                tcBuysell = EscapeSqlValue(tcBuysell);
                // These statements run on the connection held by _objLibrary, not on _Database.
                // All of them share one transaction.
                _transaction = _objLibrary.gcConn.BeginTransaction();
                OracleCommand _Command = _objLibrary.gcConn.CreateCommand();
                _Command.Transaction = _transaction;
                _Command.BindByName = true;
                _Command.CommandType = CommandType.Text;
                
                if (tcOptionType == AppStatusHelper.parseOracleSql(211612) || tcOptionType == AppStatusHelper.parseOracleSql(211785))
                {
                    #region Check Analyst Code already exists  for the same Scrip code
                    if (tcOptionType == AppStatusHelper.parseOracleSql(211612))
                    {
                        _Query = string.Empty;
                        // Only this option type checks for an existing analyst and scrip pair. The
                        // other type in this branch goes straight to the statement below.
                        _Query = _Query + AppStatusHelper.parseOracleSql(3673922) + CurrUserObj.FirmNumber + AppStatusHelper.parseOracleSql(3674058) + tcAnalystcode + AppStatusHelper.parseOracleSql(3674107) + tcScripcode + AppStatusHelper.parseOracleSql(15714);
                        _Command.CommandText = _Query;
                        int _AnalCodeScripCode = 0;
                        _AnalCodeScripCode = Convert.ToInt32(_Command.ExecuteScalar());

                        // A count above zero stops the save here. Returning still runs the finally
                        // block.
                        if (_AnalCodeScripCode > 0)
                        {
                            _retmessage = AppStatusHelper.parseOracleSql(3053227);
                            return _retmessage;
                        }
                    }
                    #endregion

                    _Query = string.Empty;
                    _Query += AppStatusHelper.parseOracleSql(3674154);
                    _Query = _Query + AppStatusHelper.parseOracleSql(2040340) + CurrUserObj.FirmNumber + AppStatusHelper.parseOracleSql(531252);
                    _Query = _Query + AppStatusHelper.parseOracleSql(3053507) + tcAnalystcode + AppStatusHelper.parseOracleSql(3674217);
                    _Query = _Query + AppStatusHelper.parseOracleSql(3053507) + tcScripcode + AppStatusHelper.parseOracleSql(3674256);
                    _Query += AppStatusHelper.parseOracleSql(2040453);
                    _Query += AppStatusHelper.parseOracleSql(3674289);
                    _Query += AppStatusHelper.parseOracleSql(2040644);
                    _Query += AppStatusHelper.parseOracleSql(2040693);
                    _Query = _Query + AppStatusHelper.parseOracleSql(3674521) + tcCalltype + AppStatusHelper.parseOracleSql(351419);
                    _Query = _Query + AppStatusHelper.parseOracleSql(3674580) + tcBuysell + AppStatusHelper.parseOracleSql(351419);
                    // double.ToString() uses the thread's current culture, so the decimal
                    // separator in the SQL text follows that culture.
                    _Query = _Query + AppStatusHelper.parseOracleSql(3674637) + tnStoploss.ToString() + AppStatusHelper.parseOracleSql(2468);
                    _Query = _Query + AppStatusHelper.parseOracleSql(3674694) + tnTargetprice.ToString() + AppStatusHelper.parseOracleSql(2468);
                    // The start and end times use the same format string here and in the values
                    // part below, so both parts get identical text.
                    _Query = _Query + AppStatusHelper.parseOracleSql(3674757) + tdStarttime.ToString(AppStatusHelper.parseOracleSql(3674834)) + AppStatusHelper.parseOracleSql(3674869);
                    _Query = _Query + AppStatusHelper.parseOracleSql(3674924) + tdEndttime.ToString(AppStatusHelper.parseOracleSql(3674834)) + AppStatusHelper.parseOracleSql(3674999);
                    _Query += AppStatusHelper.parseOracleSql(2044392);
                    _Query += AppStatusHelper.parseOracleSql(467157);
                    _Query += AppStatusHelper.parseOracleSql(3675052);
                    _Query += AppStatusHelper.parseOracleSql(467305);
                    // Values follow this order: firm, analyst, scrip, call type, buy/sell, stop
                    // loss, target price, start time, end time.
                    _Query = _Query + AppStatusHelper.parseOracleSql(2046928) + CurrUserObj.FirmNumber + AppStatusHelper.parseOracleSql(291570) + tcAnalystcode + AppStatusHelper.parseOracleSql(362352) + tcScripcode + AppStatusHelper.parseOracleSql(362352) + tcCalltype + AppStatusHelper.parseOracleSql(362352) + tcBuysell + AppStatusHelper.parseOracleSql(488217) + tnStoploss.ToString() + AppStatusHelper.parseOracleSql(488030) + tnTargetprice.ToString() + AppStatusHelper.parseOracleSql(3675300) + tdStarttime.ToString(AppStatusHelper.parseOracleSql(3674834)) + AppStatusHelper.parseOracleSql(3675323) + tdEndttime.ToString(AppStatusHelper.parseOracleSql(3674834)) + AppStatusHelper.parseOracleSql(3675398);
                    _Command.CommandText = _Query;
                    _Command.ExecuteNonQuery();
                    _retmessage = AppStatusHelper.parseOracleSql(489806);
                }

                else if (tcOptionType == AppStatusHelper.parseOracleSql(211788))
                {
                    _Query = string.Empty;
                    // Trim is called on the escaped codes, so a null code throws here. That goes
                    // to the catch block and rolls back.
                    _Query = _Query + AppStatusHelper.parseOracleSql(3675457) + CurrUserObj.FirmNumber + AppStatusHelper.parseOracleSql(3675574) + tcAnalystcode.Trim() + AppStatusHelper.parseOracleSql(3675635) + tcScripcode.Trim() + AppStatusHelper.parseOracleSql(15714);
                    _Command.CommandText = _Query;
                    // ArrayBindCount is set to 1, so the statement executes once.
                    _Command.ArrayBindCount = Convert.ToInt32(1);
                    _Command.ExecuteNonQuery();
                    _retmessage = AppStatusHelper.parseOracleSql(489806);
                }
                
                // _transaction is set to null only after Commit. The catch block rolls back only
                // while _transaction is still non-null.
                _transaction.Commit();
                _Command.Dispose();
                _Command = null;
                _transaction = null;
             #endregion
                }
            #region Catch & Finally
                catch (Exception ee)
                {
                    if (_transaction != null)
                        _transaction.Rollback();
                    _retmessage = AppStatusHelper.parseOracleSql(2076097) + ee.Message;
                    // Both paths throw a new plain Exception carrying only a message, so callers
                    // never see the original exception type or stack trace. Messages with this
                    // prefix are swapped for a fixed text.
                    if (ee.Message.StartsWith(AppStatusHelper.parseOracleSql(489861)))
                    {
                        throw new Exception(AppStatusHelper.parseOracleSql(533908));
                    }
                    else
                    {
                        throw new Exception(ee.Message);
                    }
                }
                finally
                {
                    // Kill is given _objLibrary after every call: on success, on the early
                    // duplicate return and on failure.
                    DBConnection.Kill(_objLibrary);
                }
            #endregion
            return _retmessage;
        }

        /// <summary>
        /// This doubles single quotes so the value can sit inside a quoted SQL literal. A null
        /// value returns null.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
