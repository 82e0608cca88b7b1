/*
 * Reads and maintains the firm's holidays in the FT_T_HOLI table, always limited to the current
 * user's firm number. The constructor stores the user, fetches the database that every method
 * uses, and initialises a connection through DBConnection with a new ldclasslibrary. OptionName
 * chooses between two paths. With SelectHoliUI, history is logged under module 2287 and saves run
 * plain insert, update or delete statements. Otherwise history uses module 1450 and saves go
 * through the HOLI_ROW procedure. Reads return a DataSet and let exceptions propagate, while the
 * save returns an error message instead of throwing.
 */
using System;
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
    public class dalHolidayMaster : DalDispose
    {
        #region
        Database _DBFORTEST;
        #endregion
        #region Via Params
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Model.modUser myCurrUserObj;
        public Model.modUser CurrUserObj
        {
            get { return myCurrUserObj; }
            set { myCurrUserObj = value; }
        }
        /// <summary>
        /// Created in the constructor and passed to DBConnection.Initconnection.
        /// </summary>
        Ldcommon.ldclasslibrary myLdclassLibrary = null;

        #endregion

        #region Data Access Layer For HolidayMaster
        public dalHolidayMaster(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;

            _DBFORTEST = DBHelper.GetDatabase(CurrUserObj);
            myLdclassLibrary = new Ldcommon.ldclasslibrary();
            string StrMessage = DBConnection.Initconnection(CurrUserObj, myLdclassLibrary, "");


        }

        /// <summary>
        /// Doubles every single quote so the text can sit inside a quoted SQL literal; for example,
        /// New Year's becomes New Year''s. A null value is returned as null, and the string
        /// concatenation that follows treats it as empty.
        /// </summary>
        private static string EscapeSql(string value)
        {
            if (value == null) return null;
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Builds one SELECT over the firm's holidays and returns the result as a DataSet. If
        /// AllRecords is true, every holiday is returned. Otherwise a null RecordNum limits the
        /// result to one row, and a value limits it to that many rows, so RecordNum 10 gives ROWNUM
        /// &lt;= 10. The query has no ORDER BY, so which rows fall inside the limit is not fixed.
        /// </summary>
        public DataSet GetHoliday(int? RecordNum, bool AllRecords, string CalledFor, string OptionName, out int Count)
        {

            DataSet myDS = new DataSet();
            DbCommand dbCommand = null;
            Count = 0;
            string myQuery = string.Empty;
            try
            {
                // Both branches build the same query. They differ only in the module ID used for
                // history and in the case of the schema name, which Oracle ignores for unquoted
                // names.
                if (OptionName == "SelectHoliUI")
                {
                    // History is written only when the call comes from the holiday screen, in
                    // either spelling of its name.
                    if (CalledFor == "Holiday" || CalledFor == "HOLIDAY")
                    {
                        int intModuleID = 2287;
                        string strDescr = ("Holiday Details Called From ") + CalledFor + (" Screen...");
                        dalLDClassLibrary vDalLdcl = new dalLDClassLibrary(CurrUserObj);
                        vDalLdcl.OptionHistory(Constants.MAKERMODULECODE, strDescr, intModuleID, Constants.MAKERFORMTYPE, "", "");
                    }

                    // HOL_MARKET codes 0 to 5 are labelled in HOL_MARKET1 as ALL, CASH,
                    // DERIVATIVES, CURRENCY, SLB and Commodities. Any other code matches no WHEN,
                    // and with no ELSE it yields NULL.
                    myQuery = " " + " Select HOL_DATE, " + " HOL_DESC, HOL_MARKET, " + " case when HOL_MARKET = '0' " +
                         " then 'ALL' " + " when HOL_MARKET = '1' " + " then 'CASH' " + "  when HOL_MARKET = '2' " +
                         " then  'DERIVATIVES'  " + " when HOL_MARKET = '3' " + " then 'CURRENCY' " + "   when HOL_MARKET = '4' " +
                         " then   'SLB' " + "  when HOL_MARKET = '5' " + " then 'Commodities'	  END as HOL_MARKET1 ";
                    myQuery += " from LDINTRANET.FT_T_HOLI";

                    if (AllRecords == true)
                    {

                        myQuery = myQuery + " Where hol_firm_no = '" + CurrUserObj.FirmNumber + "' ";

                        myQuery = DBHelper.QueryCreator(new string[] { myQuery, " and hol_firm_no = '" + CurrUserObj.FirmNumber + "'" });
                    }
                    else
                    {
                        if (RecordNum == null)
                        {
                            myQuery = myQuery + " WHERE hol_firm_no = '" + CurrUserObj.FirmNumber + "' ";
                            // AllRecords is already false in this branch, so the one-row limit is
                            // always added.
                            if (AllRecords == false)
                            {
                                myQuery = myQuery + (" and ROWNUM <= " + (1).ToString());
                            }
                            myQuery = DBHelper.QueryCreator(new string[] { myQuery, " and hol_firm_no = '" + CurrUserObj.FirmNumber + "'" });
                        }
                        else
                        {
                            // This case skips QueryCreator and returns the query exactly as it is
                            // built here.
                            myQuery = myQuery + " WHERE hol_firm_no = '" + CurrUserObj.FirmNumber + "' and ROWNUM <= " + RecordNum.ToString();
                        }
                    }
                }

                else
                {
                    if (CalledFor == "Holiday" || CalledFor == "HOLIDAY")
                    {
                        int intModuleID = 1450;
                        string strDescr = ("Holiday Details Called From ") + CalledFor + (" Screen...");
                        dalLDClassLibrary vDalLdcl = new dalLDClassLibrary(CurrUserObj);
                        vDalLdcl.OptionHistory(Constants.MAKERMODULECODE, strDescr, intModuleID, Constants.MAKERFORMTYPE, "", "");
                    }

                    myQuery = " " + " Select HOL_DATE, " + " HOL_DESC, HOL_MARKET, " + " case when HOL_MARKET = '0' " +
                         " then 'ALL' " + " when HOL_MARKET = '1' " + " then 'CASH' " + "  when HOL_MARKET = '2' " +
                         " then  'DERIVATIVES'  " + " when HOL_MARKET = '3' " + " then 'CURRENCY' " + "   when HOL_MARKET = '4' " +
                         " then   'SLB' " + "  when HOL_MARKET = '5' " + " then 'Commodities'	  END as HOL_MARKET1 ";
                    myQuery += " from ldintranet.FT_T_HOLI";

                    if (AllRecords == true)
                    {

                        myQuery = myQuery + " Where hol_firm_no = '" + CurrUserObj.FirmNumber + "' ";

                        myQuery = DBHelper.QueryCreator(new string[] { myQuery, " and hol_firm_no = '" + CurrUserObj.FirmNumber + "'" });
                    }
                    else
                    {
                        if (RecordNum == null)
                        {
                            myQuery = myQuery + " WHERE hol_firm_no = '" + CurrUserObj.FirmNumber + "' ";
                            if (AllRecords == false)
                            {
                                myQuery = myQuery + (" and ROWNUM <= " + (1).ToString());
                            }
                            myQuery = DBHelper.QueryCreator(new string[] { myQuery, " and hol_firm_no = '" + CurrUserObj.FirmNumber + "'" });
                        }
                        else
                        {
                            myQuery = myQuery + " WHERE hol_firm_no = '" + CurrUserObj.FirmNumber + "' and rownum <= " + RecordNum.ToString();
                        }

                    }
                }
                dbCommand = _DBFORTEST.GetSqlStringCommand(myQuery);
                // Two cursors are added here, while the other read methods add only MASTER_CUR.
                DBHelper.AddCursor(ref dbCommand, "MASTER_CUR");
                DBHelper.AddCursor(ref dbCommand, "PRM_CUR");
                myDS = _DBFORTEST.ExecuteDataSet(dbCommand);
            }
            finally
            {
                if (dbCommand != null) dbCommand.Dispose();
            }
            return myDS;
        }
        /// <summary>
        /// Returns null on success or the exception message on failure. The SelectHoliUI path logs
        /// every call and builds literal SQL. The other path logs and builds a command only for
        /// add, update or delete.
        /// </summary>
        public string SetHoliday(DateTime HoliDate, string HoliDesc, string HoliMarket, string UserAction, string OptionName)
        {
            string strResult = null;
            string myQuery = string.Empty;
            DbCommand dbCommand = null;
            DataSet myDS = new DataSet();
            try
            {
                if (OptionName == "SelectHoliUI")
                {
                    int intModuleID = 2287;
                    string strDescr = ("Holiday ") + HoliDesc + (" for Holiday Date& Market, Action = ") + UserAction;

                    dalLDClassLibrary vDalLdcl = new dalLDClassLibrary(CurrUserObj);
                    vDalLdcl.OptionHistory(Constants.MAKERMODULECODE, strDescr, intModuleID, Constants.MAKERFORMTYPE, "", "");

                    // ADDMODE inserts a row and DELETEMODE deletes one. Any other action updates
                    // only the description. Delete and update both match on firm, date and market
                    // together.
                    if (UserAction == Constants.ADDMODE)
                    {
                        myQuery = " Insert into LDINTRANET.FT_T_HOLI (HOL_FIRM_NO,HOL_DATE,HOL_DESC,HOL_MARKET) ";
                        // Free text goes through EscapeSql. The date is written as day,
                        // abbreviated month and four-digit year, and the month abbreviation
                        // follows the current culture.
                        myQuery = myQuery + " values ( '" + CurrUserObj.FirmNumber + "','" + HoliDate.ToString("dd/MMM/yyyy") + "','" + EscapeSql(HoliDesc) + "','" + EscapeSql(HoliMarket) + "')";
                    }
                    else if (UserAction == Constants.DELETEMODE)
                    {
                        myQuery = "Delete from LDINTRANET.FT_T_HOLI where HOL_FIRM_NO='" + CurrUserObj.FirmNumber + "' and HOL_DATE='" + HoliDate.ToString("dd/MMM/yyyy") + "' and HOL_MARKET='" + EscapeSql(HoliMarket) + "'";
                    }
                    else
                    {
                        myQuery = "update LDINTRANET.FT_T_HOLI set HOL_DESC = '" + EscapeSql(HoliDesc) + "'";
                        myQuery = myQuery + " where HOL_FIRM_NO='" + CurrUserObj.FirmNumber + "' and HOL_DATE='" + HoliDate.ToString("dd/MMM/yyyy") + "' and HOL_MARKET='" + EscapeSql(HoliMarket) + "'";
                    }
                    dbCommand = _DBFORTEST.GetSqlStringCommand(myQuery);
                    DBHelper.AddCursor(ref dbCommand, "MASTER_CUR");
                }
                else
                {
                    if (UserAction == Constants.ADDMODE || UserAction == Constants.UPDATEMODE || UserAction == Constants.DELETEMODE)
                    {
                        int intModuleID = 1450;
                        string strDescr = ("Holiday ") + HoliDesc + (" for Holiday Date& Market, Action = ") + UserAction;
                        dalLDClassLibrary vDalLdcl = new dalLDClassLibrary(CurrUserObj);
                        vDalLdcl.OptionHistory(Constants.MAKERMODULECODE, strDescr, intModuleID, Constants.MAKERFORMTYPE, "", "");
                        // Only the first character of the action reaches the procedure, so an
                        // action such as "Update" would be sent as "U".
                        string Actn = UserAction.Substring(0, 1);


                        dbCommand = _DBFORTEST.GetStoredProcCommand("HOLI_ROW");
                        _DBFORTEST.AddInParameter(dbCommand, "VP_FIRMNO", DbType.String, CurrUserObj.FirmNumber);
                        _DBFORTEST.AddInParameter(dbCommand, "VP_ACTIONTYPE", DbType.String, Actn);
                        // Here the date is bound as a DateTime parameter, so no text date format
                        // is involved, unlike the SQL path.
                        _DBFORTEST.AddInParameter(dbCommand, "VP_HOLIDATE", DbType.DateTime, HoliDate);
                        _DBFORTEST.AddInParameter(dbCommand, "VP_HOLIDESC", DbType.String, HoliDesc);
                        _DBFORTEST.AddInParameter(dbCommand, "VP_HOLIMARKET", DbType.Int32, HoliMarket);
                    }
                }
                // Outside SelectHoliUI, an action other than add, update or delete leaves
                // dbCommand null at this point. Any exception from this call ends in the catch and
                // is returned as text.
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
        /// Returns all holidays of the current firm with no row limit and writes no history entry.
        /// The two branches differ only in the case of the schema name.
        /// </summary>
        public DataSet getHolidayDOSDetails(string OptionName)
        {
            DataSet myDS = new DataSet();
            DbCommand dbCommand = null;
            string myQuery = string.Empty;
            try
            {
                if (OptionName == "SelectHoliUI")
                {

                    myQuery = " " + " Select HOL_DATE, " + " HOL_DESC, HOL_MARKET, " + " case when HOL_MARKET = '0' " +
                         " then 'ALL' " + " when HOL_MARKET = '1' " + " then 'CASH' " + "  when HOL_MARKET = '2' " +
                         " then  'DERIVATIVES'  " + " when HOL_MARKET = '3' " + " then 'CURRENCY' " + "   when HOL_MARKET = '4' " +
                         " then   'SLB' " + "  when HOL_MARKET = '5' " + " then 'Commodities'	  END as HOL_MARKET1 ";
                    myQuery += " from LDINTRANET.FT_T_HOLI";
                    myQuery = myQuery + " Where hol_firm_no = '" + CurrUserObj.FirmNumber + "' ";

                }
                else
                {
                    myQuery = " " + " Select HOL_DATE, " + " HOL_DESC, HOL_MARKET, " + " case when HOL_MARKET = '0' " +
                         " then 'ALL' " + " when HOL_MARKET = '1' " + " then 'CASH' " + "  when HOL_MARKET = '2' " +
                         " then  'DERIVATIVES'  " + " when HOL_MARKET = '3' " + " then 'CURRENCY' " + "   when HOL_MARKET = '4' " +
                         " then   'SLB' " + "  when HOL_MARKET = '5' " + " then 'Commodities'	  END as HOL_MARKET1 ";
                    myQuery += " from ldintranet.FT_T_HOLI";
                    myQuery = myQuery + " Where hol_firm_no = '" + CurrUserObj.FirmNumber + "' ";

                }
                dbCommand = _DBFORTEST.GetSqlStringCommand(myQuery);
                DBHelper.AddCursor(ref dbCommand, "MASTER_CUR");
                myDS = _DBFORTEST.ExecuteDataSet(dbCommand);
            }
            finally
            {
                if (dbCommand != null) dbCommand.Dispose();
            }
            return myDS;
        }
        #endregion

    }
}
