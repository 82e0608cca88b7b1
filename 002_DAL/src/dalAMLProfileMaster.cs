/*
 * Reads anti-money-laundering profile rows for the current user's firm and saves one profile
 * through a stored procedure. The constructor resolves the Database from the user and initialises
 * a connection. Every later method depends on that setup. The two read methods share one query
 * built from GlobalConstants.fltrac011 to fltrac014 and differ only in their filters and in how
 * many cursor parameters they add. GetdalAMLProfileCode writes an option-history entry, then calls
 * SPSETAMLProfMaster. It returns null or an error message instead of throwing, while the read
 * methods let exceptions reach the caller.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System.Xml.Serialization;
using System.Data.SqlClient;
using System.Text;

namespace DAL
{
    /// <summary> 
    /// Description of the dalAMLProfileMaster. 
    /// </summary> 
    //*********************************************************** 
    public partial class dalAMLProfileMaster
    {
        
        /// <summary>
        /// Set once in the constructor from DBHelper.GetDatabase for the current user. Every query
        /// and stored-procedure command in this class is created and run through it.
        /// </summary>
        private Database database;
        #region global variables
        modUser curUserObj ;
        /// <summary>
        /// Created in the constructor and passed with the current user to
        /// DBConnection.Initconnection.
        /// </summary>
        Ldcommon.ldclasslibrary objDB = null;
        #endregion

        #region constructor

        /// <summary> 
        /// Parameterized constructor for dalAMLProfileMaster 
        /// </summary> 
        /// <param name="vCurrUserObj">The Current User object</param> 
        public dalAMLProfileMaster(Model.modUser vCurrUserObj)
        {
            // The property is assigned first because the next two lines read CurrUserObj. Moving
            // this line later would hand them the old field value, which is null for a new
            // instance.
            this.CurrUserObj = vCurrUserObj;
            database = DBHelper.GetDatabase(CurrUserObj);
            this.objDB = new Ldcommon.ldclasslibrary();
            DBConnection.Initconnection(CurrUserObj, objDB, "");
        }
        #endregion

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

        #region Get AML Profile Details

        /// <summary>
        /// Returns one of three query shapes, all limited to the user's firm. AllRecords gives
        /// every row; no RecordNum gives the first row; a RecordNum gives the matching AMLCODE.
        /// Count is set to 0 and is not assigned again in this method.
        /// </summary>
        public DataSet GetdalAMLLoad(int? RecordNum, bool AllRecords, string tcCalledFor, out int Count)
        {
            DataSet dsdalAMLProfileMaster = new DataSet();
            DbCommand cmdRateMaster = null;
            Count = 0;

            string SQLString = string.Empty;

            try
            {

                // Option history is written only for "LOAD" and "LOADGRID". The comparison is
                // case-sensitive. Any other tcCalledFor, null included, skips the history and
                // still runs the query.
                if (tcCalledFor == "LOAD" || tcCalledFor == "LOADGRID")
                {

                    int lnOptionCode = 1471;
                    string Location = " AML History :: Calling Loads : " + tcCalledFor + " ;Time: ";
                    dalLDClassLibrary dalclass = new dalLDClassLibrary(CurrUserObj);
                    // SRS S-6(Master) Adding options history - Start
                    dalclass.OptionHistory(GlobalConstants.Module, Location, lnOptionCode, GlobalConstants.Status, "", "", 0, true);
                    // SRS S-6(Master) Adding options history - End
                }
                // SRS S-16 QueryExtraction - Start
                SQLString = GlobalConstants.fltrac011;
                SQLString += GlobalConstants.fltrac012;
                SQLString += GlobalConstants.fltrac013;
                SQLString += GlobalConstants.fltrac014;
                // SRS S-16 QueryExtraction - End

                if (AllRecords)
                {
                    // With AllRecords true, RecordNum is ignored and the firm filter is the only
                    // condition.
                    SQLString = SQLString + "\n where FIRMNO =" + CurrUserObj.FirmNumber + "";

                    string[] strings = new string[] { SQLString, " order by DOS " + CurrUserObj.FirmNumber + "" };
                    SQLString = DBHelper.QueryCreator(strings);
                }
                else
                {
                    // This branch needs AllRecords false, so the inner !AllRecords test below is
                    // always true here and rownum=1 is always added.
                    if (!RecordNum.HasValue)
                    {
                        SQLString = SQLString + "\n where FIRMNO =" + CurrUserObj.FirmNumber + "";

                        if (!AllRecords)
                        {
                            SQLString += " and rownum=" + 1;
                        }
                        string[] strings1 = new string[] { SQLString, " order by DOS " + CurrUserObj.FirmNumber + "" };
                        SQLString = DBHelper.QueryCreator(strings1);
                    }
                    else
                    {
                        // For firm 5 and RecordNum 12 this appends "where FIRMNO =5 and AMLCODE =
                        // 12". Unlike the other two shapes, the text is not passed through
                        // DBHelper.QueryCreator.
                        SQLString = SQLString + "\n where FIRMNO =" + CurrUserObj.FirmNumber + " and AMLCODE = " + RecordNum;
                    }
                }
                // Two cursor parameters, CURSOR and CURSOR2, are added before execution.
                // getAMLDOSDetails adds only CURSOR.
                cmdRateMaster = database.GetSqlStringCommand(SQLString);
                DBHelper.AddCursor(ref cmdRateMaster, GlobalConstants.CURSOR);
                DBHelper.AddCursor(ref cmdRateMaster, GlobalConstants.CURSOR2);
                dsdalAMLProfileMaster = database.ExecuteDataSet(cmdRateMaster);
            }
            finally
            {
                // The command is disposed whether or not execution throws. Nothing is caught, so
                // database errors reach the caller.
                if (cmdRateMaster != null)
                {
                     cmdRateMaster.Dispose();
                }
            }
            return dsdalAMLProfileMaster;
        }
        #endregion

        #region Get AML DOS Details
        /// <summary>
        /// Runs the same base query filtered only by firm, with no ordering step, no history entry
        /// and one cursor parameter.
        /// </summary>
        public DataSet getAMLDOSDetails()
        {

            DataSet dsSDDMaster = new DataSet();
            DbCommand cmdSDRDOS = null;

            StringBuilder sbSqlString = new StringBuilder();

            try
            {
                // SRS S-16 QueryExtraction - Start
                sbSqlString.Append(GlobalConstants.fltrac011);
                sbSqlString.Append(GlobalConstants.fltrac012);
                sbSqlString.Append(GlobalConstants.fltrac013);
                sbSqlString.Append(GlobalConstants.fltrac014);
                // SRS S-16 QueryExtraction - End
                sbSqlString.Append("\n where FIRMNO =" + CurrUserObj.FirmNumber + "");

                cmdSDRDOS = database.GetSqlStringCommand(sbSqlString.ToString());
                DBHelper.AddCursor(ref cmdSDRDOS, GlobalConstants.CURSOR);

                dsSDDMaster = database.ExecuteDataSet(cmdSDRDOS);
            }
            finally
            {
                if (cmdSDRDOS != null)
                {
                    cmdSDRDOS.Dispose();
                }
            }
            return dsSDDMaster;

        }
        #endregion

        #region Save AML Profile Details 
        
        /// <summary> 
        /// Saves the AML Profile Details 
        /// </summary> 
        public string GetdalAMLProfileCode(Model.GetAMLProfileCode vELTALIOParam, string UserAction)
        {
            #region local variables
            // Runs SPSETAMLProfMaster. It returns null on success or when UserAction is not add,
            // modify or update, and otherwise returns the exception message. A null vELTALIOParam, or
            // a FinancialYear shorter than four characters, is read inside the try and so also
            // ends up as the returned message.
            string sMsg = null;
            string sqlString = string.Empty;
            DbCommand cmdSqlStatement = null;
            DataSet dsUIDMax = new DataSet();
            #endregion

            try
            {
                // The three mode constants are compared with ==, which is case-sensitive and
                // ordinal.
                if (UserAction == GlobalConstants.UserAddDarwinMode || UserAction == GlobalConstants.UserModifyDarwinMode || UserAction == GlobalConstants.UserUpdateDarwinmode)
                {

                    // The same option code as the history written by GetdalAMLLoad, so loads and
                    // saves share one history code.
                    int Optioncode = 1471;
                    // vELTALIOParam is read before the history call, so a null parameter throws
                    // before any history entry is written.
                    string RefNo = "Calling SET for Code: " + vELTALIOParam.AMLCode + " :: User Action: " + UserAction;

                    dalLDClassLibrary dalclass = new dalLDClassLibrary(CurrUserObj);
                    // SRS S-6(Master) Adding options history - Start
                    dalclass.OptionHistory(GlobalConstants.Module, RefNo, Optioncode, GlobalConstants.Status, "", "", 0, true);
                    // SRS S-6(Master) Adding options history - End

                    cmdSqlStatement = database.GetStoredProcCommand("SPSETAMLProfMaster");
                    database.AddInParameter(cmdSqlStatement, "P_FIRMNO", DbType.String, CurrUserObj.FirmNumber);
                    // Only the first four characters of FinancialYear are sent, as a string under
                    // DbType.Int32.
                    database.AddInParameter(cmdSqlStatement, "P_FYEAR", DbType.Int32, CurrUserObj.FinancialYear.Substring(0, 4));
                    database.AddInParameter(cmdSqlStatement, "AMLCODE", DbType.Int32, vELTALIOParam.AMLCode);
                    database.AddInParameter(cmdSqlStatement, "DAILYJOBTURN", DbType.Int32, vELTALIOParam.DailyJobTurn);
                    database.AddInParameter(cmdSqlStatement, "TOTALJOBTURN", DbType.Int32, vELTALIOParam.TotalJobTurn);
                    database.AddInParameter(cmdSqlStatement, "DAILYDELITURN", DbType.Int32, vELTALIOParam.DailyDeliTurn);
                    database.AddInParameter(cmdSqlStatement, "TOTALDELITURN", DbType.Int32, vELTALIOParam.TotalDeliTurn);
                    database.AddInParameter(cmdSqlStatement, "DELITOTTURN", DbType.Int32, vELTALIOParam.DeliTotTurn);
                    database.AddInParameter(cmdSqlStatement, "TILLDATETOTTURN", DbType.Int32, vELTALIOParam.TillDateTotTurn);
                    database.AddInParameter(cmdSqlStatement, "DAILYRECEIPTS", DbType.Double, vELTALIOParam.DailyReceipts);
                    database.AddInParameter(cmdSqlStatement, "TOTALRECEIPTS", DbType.Double, vELTALIOParam.TotalReceipts);
                    database.AddInParameter(cmdSqlStatement, "DAILYPAYMENTS", DbType.Double, vELTALIOParam.DailyPayments);
                    database.AddInParameter(cmdSqlStatement, "TOTALPAYMENTS", DbType.Double, vELTALIOParam.TotalPayments);
                    // The procedure's UserAction comes from vELTALIOParam.icuact, not from the
                    // UserAction argument. That argument only decides whether the save runs and
                    // appears in the history text.
                    database.AddInParameter(cmdSqlStatement, "UserAction", DbType.String, vELTALIOParam.icuact);

                    // The returned row count is not inspected. Success is judged only by the
                    // absence of an exception.
                    int rowsAffected = database.ExecuteNonQuery(cmdSqlStatement);
                }
            }
            catch (Exception ex)
            {
                // Only the message text is kept. The exception type and stack trace are dropped
                // before returning.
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
    }
}
