/*
 * Reads and writes holiday rows for the current user's firm through an Enterprise Library Database
 * chosen from that user. Each method first picks one of two query or command shapes by comparing
 * OptionName with the option text from R0.c1634802. GetHoliday and SetHoliday also record an
 * option-history entry through dalLDClassLibrary before they touch the data. Reads build SQL text
 * by joining resource fragments with the firm number and return a DataSet. SetHoliday runs either
 * built SQL text or a stored procedure, and it reports failure as a returned message instead of an
 * exception. The constructor must run first, because every method uses the user and database it
 * stores.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Ldcommon;

namespace DAL
{
    /// <summary>
    /// Holiday Data Access Layer
    /// </summary>
    public class dalHolidayMaster
    {
        /// <summary>
        /// Every method builds and runs its commands on this Database. It is fixed once in the
        /// constructor, from the user passed there.
        /// </summary>
        Database currDB;
        modUser _currUserObj;
        /// <summary>
        /// Created in the constructor and passed to DBConnection.Initconnection together with the
        /// user.
        /// </summary>
        ldclasslibrary ldclasslib = null;
        #region Construction

        public dalHolidayMaster(modUser vCurrUserObj)
        {
            // The user is stored first because the next two calls read it through CurrUserObj.
            CurrUserObj = vCurrUserObj;
            currDB = DBHelper.GetDatabase(CurrUserObj);
            ldclasslib = new ldclasslibrary();
            DBConnection.Initconnection(CurrUserObj, ldclasslib, "");

        }

        #endregion

        #region modUser

        /// <summary>
        /// Assigning a different user after construction changes the firm number and history
        /// entries used by later calls. currDB stays the database chosen for the constructor's
        /// user.
        /// </summary>
        public modUser CurrUserObj
        {
            get { return _currUserObj; }
            set { _currUserObj = value; }
        }

        #endregion

        #region Function GetHoliday

        /// <summary>
        /// Function to get Holiday Details Based On the Search Criteria
        /// </summary>
        public DataSet GetHoliday(int? RecordNum, bool AllRecords, string CalledFor, string OptionName, out Int32 Count)
        {
            // Count is set to 0 here and no path in this method changes it. The rows come back
            // only in the returned DataSet.
            Count = 0;
            DataSet ds = new DataSet();
            DbCommand dbCmd = null;
            string sqlQry = string.Empty;
            // The two halves of this if differ only in the resource fragments they use and the
            // module ID they pass to OptionHistory. Their AllRecords and RecordNum logic is the
            // same.
            if (OptionName == R0.ResX(R0.c1634802))
            {
                // A history entry is written only when CalledFor equals one of two resource
                // values. It runs before the try below, so an exception from it reaches the caller
                // before any command exists.
                if (CalledFor == R0.ResX(R0.c1460996) || CalledFor == R0.ResX(R0.c1461009))
                {
                    int moduleID = 2287;
                    string OptionHistoryDesc = R0.ResX(R0.c1634835) + CalledFor + R0.ResX(R0.c903196);
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(R0.ResX(R0.c279776), OptionHistoryDesc, moduleID, R0.ResX(R0.c2738), "", "", 0, true);
                }
                sqlQry = R0.ResX(R0.c1634920);
                sqlQry = sqlQry + R0.ResX(R0.c1635122);
                // There are three query shapes. AllRecords joins this query with a second one
                // through DBHelper.QueryCreator. A missing RecordNum does the same with a
                // different filter and an appended limit. A given RecordNum appends the number
                // itself and skips QueryCreator.
                if (AllRecords)
                {
                    sqlQry = sqlQry + R0.ResX(R0.c1635358) + CurrUserObj.FirmNumber + R0.ResX(R0.c1635419);
                    string[] sqlArr = { sqlQry, R0.ResX(R0.c1635528) + CurrUserObj.FirmNumber + R0.ResX(R0.c42657) };
                    sqlQry = DBHelper.QueryCreator(sqlArr);
                }
                else
                {
                    if (!RecordNum.HasValue)
                    {
                        sqlQry = sqlQry + R0.ResX(R0.c1635672) + CurrUserObj.FirmNumber + R0.ResX(R0.c1635419);
                        if (!AllRecords)
                        {
                            // string.Concat turns the int 1 into the text "1", so the digit
                            // follows the R0.c1291813 fragment directly.
                            sqlQry = string.Concat(sqlQry, R0.ResX(R0.c1291813), 1);
                        }
                        string[] sqlArr = { sqlQry, R0.ResX(R0.c1635528) + CurrUserObj.FirmNumber + R0.ResX(R0.c42657) };
                        sqlQry = DBHelper.QueryCreator(sqlArr);
                    }
                    else
                    {
                        // RecordNum is appended as decimal text. For RecordNum 42, the query ends
                        // with the R0.c1635733 fragment followed by "42".
                        sqlQry = sqlQry + R0.ResX(R0.c1635672) + CurrUserObj.FirmNumber + R0.ResX(R0.c1635733) + RecordNum;
                    }
                }

            }
            else
            {
                if (CalledFor == R0.ResX(R0.c1460996) || CalledFor == R0.ResX(R0.c1461009))
                {
                    int moduleID = 1450;
                    string OptionHistoryDesc = R0.ResX(R0.c1635883) + CalledFor + R0.ResX(R0.c903196);
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(R0.ResX(R0.c279776), OptionHistoryDesc, moduleID, R0.ResX(R0.c2738), "", "", 0, true);
                }
                sqlQry = R0.ResX(R0.c1635958);
                sqlQry = sqlQry + R0.ResX(R0.c1636220);
                if (AllRecords)
                {
                    sqlQry = sqlQry + R0.ResX(R0.c1635358) + CurrUserObj.FirmNumber + R0.ResX(R0.c1636440);
                    string[] sqlArr = { sqlQry, R0.ResX(R0.c1636541) + CurrUserObj.FirmNumber + R0.ResX(R0.c42657) };
                    sqlQry = DBHelper.QueryCreator(sqlArr);
                }
                else
                {
                    if (!RecordNum.HasValue)
                    {
                        sqlQry = sqlQry + R0.ResX(R0.c1635672) + CurrUserObj.FirmNumber + R0.ResX(R0.c1636440);
                        if (!AllRecords)
                        {
                            sqlQry = string.Concat(sqlQry, R0.ResX(R0.c1291813), 1);
                        }
                        string[] sqlArr = { sqlQry, R0.ResX(R0.c1636541) + CurrUserObj.FirmNumber + R0.ResX(R0.c42657) };
                        sqlQry = DBHelper.QueryCreator(sqlArr);
                    }
                    else
                    {
                        sqlQry = sqlQry + R0.ResX(R0.c1635672) + CurrUserObj.FirmNumber + R0.ResX(R0.c1636677) + RecordNum;
                    }
                }
            }

            // The try has no catch, so a database error reaches the caller and the finally only
            // disposes the command.
            try
            {
                dbCmd = currDB.GetSqlStringCommand(sqlQry);
                // Two cursor parameters are added whichever of the three query shapes was built.
                DBHelper.AddCursor(ref dbCmd, R0.ResX(R0.c306894));
                DBHelper.AddCursor(ref dbCmd, R0.ResX(R0.c306907));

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

        #region Function SetHoliday
        /// <summary>
        /// To Update/Insert/Delete The Parsed Values to Holiday Table
        /// </summary>
        public string SetHoliday(DateTime HoliDate, string HoliDesc, string HoliMarket, string UserAction, string OptionName)
        {
            // errorMsg stays null when the command runs without an exception. Callers therefore
            // read null as success and any other value as the exception message.
            string errorMsg = null;
            string strQry = string.Empty;
            DbCommand dbCmd = null;
            var dsResp = new DataSet();
            try
            {
                // This branch always logs history and builds SQL text with one cursor. The other
                // branch logs and builds a stored-procedure call only for the three listed
                // actions.
                if (OptionName == R0.ResX(R0.c1634802))
                {
                    int moduleID = 2287;
                    string OptionHistoryDesc = R0.ResX(R0.c1636819) + HoliDesc + R0.ResX(R0.c1636902) + UserAction;
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(R0.ResX(R0.c279776), OptionHistoryDesc, moduleID, R0.ResX(R0.c2738), "", "", 0, true);
                    // Single quotes are doubled because the description goes inside a SQL string
                    // literal. For example, it's becomes it''s, and a null description becomes
                    // empty.
                    string safeDesc = (HoliDesc ?? string.Empty).Replace("'", "''");
                    // The statement is chosen by matching UserAction against resource values. Any
                    // value that matches neither of the first two falls to the last form, which is
                    // built from the description, firm number and date.
                    if (UserAction == R0.ResX(R0.c248516))
                    {
                        strQry = R0.ResX(R0.c1636911);
                        // HoliDate is written with the format string from R0.c278472, so every
                        // date in these statements shares that one pattern.
                        strQry = strQry + R0.ResX(R0.c380258) + CurrUserObj.FirmNumber + R0.ResX(R0.c300194) + HoliDate.ToString(R0.ResX(R0.c278472)) + R0.ResX(R0.c300194) + safeDesc + R0.ResX(R0.c243562);
                    }
                    else if (UserAction == R0.ResX(R0.c246058))
                    {
                        strQry = R0.ResX(R0.c1637073) + CurrUserObj.FirmNumber + R0.ResX(R0.c1637184) + HoliDate.ToString(R0.ResX(R0.c278472)) + R0.ResX(R0.c42657);
                    }
                    else
                    {
                        strQry = R0.ResX(R0.c1637233) + safeDesc + R0.ResX(R0.c42657);
                        strQry = strQry + R0.ResX(R0.c1637342) + CurrUserObj.FirmNumber + R0.ResX(R0.c1637184) + HoliDate.ToString(R0.ResX(R0.c278472)) + R0.ResX(R0.c42657);
                    }
                    dbCmd = currDB.GetSqlStringCommand(strQry);
                    DBHelper.AddCursor(ref dbCmd, R0.ResX(R0.c306894));
                }
                else
                {
                    if (UserAction == R0.ResX(R0.c248516) || UserAction == R0.ResX(R0.c246291) || UserAction == R0.ResX(R0.c246058))
                    {
                        int moduleID = 1450;
                        string OptionHistoryDesc = R0.ResX(R0.c1635883) + HoliDesc + R0.ResX(R0.c1636902) + UserAction;
                        new dalLDClassLibrary(CurrUserObj).OptionHistory(R0.ResX(R0.c279776), OptionHistoryDesc, moduleID, R0.ResX(R0.c2738), "", "", 0, true);
                        // The procedure receives only the first character of UserAction, so a
                        // UserAction of "Xyz" passes "X".
                        string action = UserAction.Substring(0, 1);
                        dbCmd = currDB.GetStoredProcCommand(R0.ResX(R0.c1637389));
                        currDB.AddInParameter(dbCmd, R0.ResX(R0.c246133), DbType.String, CurrUserObj.FirmNumber);
                        currDB.AddInParameter(dbCmd, R0.ResX(R0.c250902), DbType.String, action);
                        currDB.AddInParameter(dbCmd, R0.ResX(R0.c1637432), DbType.DateTime, HoliDate);
                        currDB.AddInParameter(dbCmd, R0.ResX(R0.c1637459), DbType.String, HoliDesc);
                        currDB.AddInParameter(dbCmd, R0.ResX(R0.c1637486), DbType.Int32, HoliMarket);
                    }
                }
                // Exceptions from OptionHistory, from building the command and from this execute
                // all land in the catch below, because all of them run inside the try.
                int respCount = currDB.ExecuteNonQuery(dbCmd);
            }
            catch (Exception ex)
            {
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

        #region Getting Holiday DOS details

        /// <summary>
        /// Function to get and option name based holiday DOS DataSet
        /// </summary>
        public DataSet getHolidayDOSDetails(string OptionName)
        {
            DataSet ds = new DataSet();
            DbCommand dbCmd = null;
            string sqlQry = string.Empty;
            try
            {
                // This uses the same opening fragments and firm filter as the AllRecords case of
                // GetHoliday, but has no QueryCreator step, only one cursor and no history entry.
                // The test is written with != so the other option's query comes first.
                if (OptionName != R0.ResX(R0.c1634802))
                {
                    sqlQry = R0.ResX(R0.c1635958);
                    sqlQry = sqlQry + R0.ResX(R0.c1636220);
                    sqlQry = sqlQry + R0.ResX(R0.c1635358) + CurrUserObj.FirmNumber + R0.ResX(R0.c1636440);
                }
                else
                {
                    sqlQry = R0.ResX(R0.c1634920);
                    sqlQry = sqlQry + R0.ResX(R0.c1635122);
                    sqlQry = sqlQry + R0.ResX(R0.c1635358) + CurrUserObj.FirmNumber + R0.ResX(R0.c1635419);
                }
                // Any database error reaches the caller after the finally disposes the command.
                dbCmd = currDB.GetSqlStringCommand(sqlQry);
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
