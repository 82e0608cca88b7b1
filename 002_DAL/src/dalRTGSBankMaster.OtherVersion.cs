/*
 * Reads and saves RTGS bank master rows for the current user's firm. The constructor resolves the
 * Database from the user and initialises a connection, and every method below relies on both. The
 * three read methods build on one query made of GlobalConstants.fltrac007 to fltrac010, filtered
 * on e.FIRMNO. They differ in extra conditions, ordering and cursor count, and they let database
 * exceptions propagate. SetRTGSBankMaster writes an option-history entry, then calls the procedure
 * named by GlobalConstants.spsetRTGSBankMaster. It returns null or the exception message.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System.Xml.Serialization;
using System.Data.SqlClient;
namespace DAL
{
    //*********************************************************** 
    /// <summary> 
    /// Description of the dalRTGSBankMaster. 
    /// </summary> 
    //*********************************************************** 
    public class dalRTGSBankMaster
    {
        /// <summary>
        /// Set once in the constructor. All commands in this class are created and executed through
        /// it.
        /// </summary>
        private Database database;
        #region global variables
        modUser curUserObj;
        Ldcommon.ldclasslibrary objDB = null;
        #endregion
        
        #region constructor 
        /// <summary> 
        /// Parameterized constructor for dalRTGSBankMaster 
        /// </summary> 
        /// <param name="vCurrUserObj">The Current User object</param> 
        public dalRTGSBankMaster(Model.modUser vCurrUserObj)
        {
            // Assigned before GetDatabase and Initconnection because both read CurrUserObj.
            this.CurrUserObj = vCurrUserObj;
            database = DBHelper.GetDatabase(CurrUserObj);
            this.objDB = new Ldcommon.ldclasslibrary();
            DBConnection.Initconnection(CurrUserObj, objDB, "");
        }
        #endregion

        #region Methods

        #region Properties
        /// <summary> 
        /// Gets and Sets the Current User object 
        /// </summary> 
        public modUser CurrUserObj
        {
            get { return curUserObj; }
            set { curUserObj = value; }
        }
        #endregion

        #region Get RTGS Bank Master details

        /// <summary> 
        /// Gets the RTGS Bank Master details.
        /// </summary> 
        public DataSet GetRTGSBankMaster(int? RecordNum, bool AllRecords, out int Count)
        {
            DataSet dsLegalHeirTr = new DataSet();
            DbCommand cmdFormMaster = null;
            Count = 0;
            string SQLString = string.Empty;
            try
            {
                // SRS S-16 QueryExtraction - Start
                SQLString = GlobalConstants.fltrac007;
                SQLString += GlobalConstants.fltrac008; //Remove subtable method defination added
                SQLString += GlobalConstants.fltrac009;
                SQLString += GlobalConstants.fltrac010;
                // SRS S-16 QueryExtraction - End

                if (AllRecords)
                {
                    // With AllRecords true, RecordNum is ignored and the result is every row for
                    // the firm.
                    SQLString = SQLString + "\n where e.FIRMNO =" + CurrUserObj.FirmNumber + "";
                    string[] strings = new string[] { SQLString, " order by A.DOS,A.TOKEN_NO desc " + CurrUserObj.FirmNumber + "" };
                    SQLString = DBHelper.QueryCreator(strings);
                }
                else
                {
                    // AllRecords is already false on this path, so the nested check always adds
                    // rownum=1 and only the first row comes back.
                    if (!RecordNum.HasValue)
                    {
                        SQLString = SQLString + "\n where e.FIRMNO =" + CurrUserObj.FirmNumber + "";
                        if (!AllRecords)
                        {
                            SQLString += " and rownum=" + 1;
                        }
                        string[] strings1 = new string[] { SQLString, " order by A.DOS,A.TOKEN_NO desc " + CurrUserObj.FirmNumber + "" };
                        SQLString = DBHelper.QueryCreator(strings1);
                    }
                    else
                    {
                        // SRS S-6 Query Function Removal to take advantage of DB query cache - Start
                        SQLString += "\n where e.FIRMNO =" + CurrUserObj.FirmNumber + " and A.RTGSBANKCODE >=" + RecordNum;
                        // SRS S-6 Query Function Removal to take advantage of DB query cache - End
                    }
                }
                // Two cursor parameters are bound for this read. getRTGSBankDOSDetails and
                // getRTGSBanKSearch bind only CURSOR.
                cmdFormMaster = database.GetSqlStringCommand(SQLString);
                DBHelper.AddCursor(ref cmdFormMaster, GlobalConstants.CURSOR);
                DBHelper.AddCursor(ref cmdFormMaster, GlobalConstants.CURSOR2);
                dsLegalHeirTr = database.ExecuteDataSet(cmdFormMaster);
            }
            finally
            {
                // Disposal runs even when execution throws. There is no catch, so the exception
                // continues to the caller.
                if (cmdFormMaster != null)
                {
                    cmdFormMaster.Dispose();
                }
            }
            return dsLegalHeirTr;
        }
        #endregion

        #region Save RTGS BANK Details

        /// <summary>
        /// Saves only for the three GlobalConstants user modes. Any other UserAction skips history
        /// and the procedure call and returns null. Exceptions, including a failed history write,
        /// are returned as their message.
        /// </summary>
        public string SetRTGSBankMaster(string RTGSBankName, string IFSCCode,
                                                              string Branch, string City, string State,string RTGSBankAddress,
                                                               string UserAction)
        {
            #region local variables
            string sMsg = null;
            string sqlString = string.Empty;
            DbCommand cmdSqlStatement = null;
            DataSet dsUIDMax = new DataSet();
            #endregion

            try
            {
                if (UserAction == GlobalConstants.UserAddDarwinMode || UserAction == GlobalConstants.UserModifyDarwinMode || UserAction == GlobalConstants.UserUpdateDarwinmode)
                {

                    // A null RTGSBankName concatenates as empty text, so building RefNo does not
                    // throw.
                    string RefNo = "RTGSBankName - " + RTGSBankName + "; User Action:" + UserAction;
                    string Initials = GlobalConstants.MenuModule;
                    int Optioncode = 1595;

                    dalLDClassLibrary dalclass = new dalLDClassLibrary(CurrUserObj);
                    // SRS S-6(Master) Adding options history - Start
                    dalclass.OptionHistory(Initials, RefNo, Optioncode, GlobalConstants.Status, "", "", 0, true);
                    // SRS S-6(Master) Adding options history - End

                    string strUserAction = UserAction.Substring(0, 1);
                    cmdSqlStatement = database.GetStoredProcCommand(GlobalConstants.spsetRTGSBankMaster);
                    database.AddInParameter(cmdSqlStatement, "P_FIRMNO", DbType.String, CurrUserObj.FirmNumber);
                    // Each null or empty text argument is replaced by GlobalConstants.EMPTY before
                    // binding, so the procedure never receives a null for these six fields.
                    database.AddInParameter(cmdSqlStatement, "RTGSBANKNAME", DbType.String, string.IsNullOrEmpty(RTGSBankName) ? GlobalConstants.EMPTY : RTGSBankName);
                    database.AddInParameter(cmdSqlStatement, "IFSCCODE", DbType.String, string.IsNullOrEmpty(IFSCCode) ? GlobalConstants.EMPTY : IFSCCode);
                    database.AddInParameter(cmdSqlStatement, "BRANCH", DbType.String, string.IsNullOrEmpty(Branch) ? GlobalConstants.EMPTY : Branch);
                    database.AddInParameter(cmdSqlStatement, "CITY", DbType.String, string.IsNullOrEmpty(City) ? GlobalConstants.EMPTY : City);
                    database.AddInParameter(cmdSqlStatement, "STATE", DbType.String, string.IsNullOrEmpty(State) ? GlobalConstants.EMPTY : State);
                    database.AddInParameter(cmdSqlStatement, "RTGSBANKADDRESS", DbType.String, string.IsNullOrEmpty(RTGSBankAddress) ? GlobalConstants.EMPTY : RTGSBankAddress);
                    database.AddInParameter(cmdSqlStatement, "UserAction", DbType.String, strUserAction);

                    // The affected-row count is not read. Success means no exception was raised.
                    int num = database.ExecuteNonQuery(cmdSqlStatement);
                }
            }
            catch (Exception ex)
            {
                sMsg = ex.Message;
            }
            finally
            {
                if (cmdSqlStatement != null)
                {
                    cmdSqlStatement.Dispose();
                }
            }

            return sMsg;
        }

        #endregion

        #region Get RTGS Bank DOS details

        /// <summary> 
        /// Gets the RTGS Bank DOS details
        /// </summary> 
        public DataSet getRTGSBankDOSDetails()
        {
            DataSet dsBulkCashHeader = new DataSet();

            DbCommand cmdAddModify = null;
            string sqlString = string.Empty;
            try
            {
                // SRS S-16 QueryExtraction - Start
                sqlString = GlobalConstants.fltrac007;
                sqlString += GlobalConstants.fltrac008;
                sqlString += GlobalConstants.fltrac009;
                sqlString += GlobalConstants.fltrac010;
                // SRS S-16 QueryExtraction - End

                sqlString = sqlString + "\n where e.FIRMNO =" + CurrUserObj.FirmNumber + "";

                cmdAddModify = database.GetSqlStringCommand(sqlString);
                DBHelper.AddCursor(ref cmdAddModify, GlobalConstants.CURSOR);

                dsBulkCashHeader = database.ExecuteDataSet(cmdAddModify);
            }
            finally
            {
                if (cmdAddModify != null)
                {
                    cmdAddModify.Dispose();
                }
            }
            return dsBulkCashHeader;
        }
        #endregion

        #region GetRTGSBanKSearch

        /// <summary>
        /// Appends one optional condition chosen from SearchFilter to the firm filter, then orders
        /// by A.DOS and A.RTGSBANKCODE.
        /// </summary>
        public DataSet getRTGSBanKSearch(string SearchFilter)
        {
            DataSet ds = new DataSet();

            DbCommand cmdAddModify = null;
            string sqlString = string.Empty;
            string Conditionstr = string.Empty;
            try
            {
                // SRS S-16 QueryExtraction - Start
                sqlString = GlobalConstants.fltrac007;
                sqlString += GlobalConstants.fltrac008;
                sqlString += GlobalConstants.fltrac009;
                sqlString += GlobalConstants.fltrac010;
                // SRS S-16 QueryExtraction - End

                if (SearchFilter == "")
                {

                }
                else
                {
                    if (SearchFilter != "")
                    {
                        // GlobalConstants.RTGSStatus adds no condition. RTGSBankwaysStatus uses
                        // the ready-made GlobalConstants.RTGSBankSearch text. A null SearchFilter
                        // reaches this switch, falls to default, and becomes like ''.
                        switch (SearchFilter)
                        {
                            case GlobalConstants.RTGSStatus:
                                break;
                            case GlobalConstants.RTGSBankwaysStatus:
                                Conditionstr = GlobalConstants.RTGSBankSearch;
                                break;
                            default:
                                // Quotes are doubled, so O'Neil becomes like 'O''Neil'. The column
                                // is upper-cased but SearchFilter is used as given, with no %
                                // added, so any wildcards must come from the caller.
                                Conditionstr = " and upper(A.RTGSBANKNAME ) like '" + (SearchFilter ?? string.Empty).Replace("'", "''") + "' ";
                                break;
                        }
                    }
                }
                // Conditionstr is appended straight after the firm filter, so every condition text
                // must begin with " and".
                sqlString = sqlString + "\n where e.FIRMNO =" + CurrUserObj.FirmNumber + "" + Conditionstr;
                sqlString += " order by A.DOS,A.RTGSBANKCODE asc ";
                cmdAddModify = database.GetSqlStringCommand(sqlString);
                DBHelper.AddCursor(ref cmdAddModify, GlobalConstants.CURSOR);

                ds = database.ExecuteDataSet(cmdAddModify);
            }
            finally
            {
                if (cmdAddModify != null)
                {
                    cmdAddModify.Dispose();
                }
            }
            return ds;
        }
    }

        #endregion
    #endregion

}
