/*
 * Reads and saves RTGS bank master rows for the current user's firm, and disposes through
 * DalDispose. The constructor resolves vCom from the user and initialises a connection on vLd. The
 * read methods build SQL from DBHelper pieces plus a firm filter on alias b, and bind cursors
 * named "recordset" and, for one method, "recordcount". SetRTGSBankMaster logs option history,
 * then calls setrtgsbankmaster. It returns null or an exception message instead of throwing.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Web;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Ldcommon;

namespace DAL
{
    public class dalRTGSBankMaster : DalDispose
    {
        /// <summary>
        /// Database for the current user, set in the constructor and used for every command in the
        /// class.
        /// </summary>
        private Database vCom;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Model.modUser mcurruserobj;
        ldclasslibrary vLd = null;
        public dalRTGSBankMaster(Model.modUser vCurrUserObj)
        {
            // CurrUserObj is assigned first because the following two calls read it.
            this.CurrUserObj = vCurrUserObj;
            this.vCom = DBHelper.GetDatabase(this.CurrUserObj);
            vLd = new ldclasslibrary();
            DBConnection.Initconnection(CurrUserObj, vLd);
        }
        public Model.modUser CurrUserObj
        {
            get { return this.mcurruserobj; }
            set { this.mcurruserobj = value; }
        }
        /// <summary>
        /// Counts and selects RTGSBankMaster rows for the firm. The firm filter is appended with
        /// AND, so it depends on DBHelper.WhereAllRecords having opened the WHERE clause. Count is
        /// set to 0 and not assigned again.
        /// </summary>
        public DataSet GetRTGSBankMaster(int? RecordNum, bool AllRecords, out int Count)
        {

            DataSet ds = new DataSet();
            DbCommand vCmd = null;
            Count = 0;
            string vSQLStr = string.Empty;
            try
            {

                vSQLStr = DBHelper.SelectCountChar;
                vSQLStr = vSQLStr + DBHelper.FROMChar;
                vSQLStr = vSQLStr + " RTGSBankMaster";
                vSQLStr = vSQLStr + DBHelper.WhereAllRecords;



                if (AllRecords)
                {
                    vSQLStr = vSQLStr + " AND b.firmnumber =" + CurrUserObj.FirmNumber + "  ";
                    // The counting text and a full SELECT of the firm's rows are both passed to
                    // DBHelper.QueryCreator, and its result becomes the command text.
                    vSQLStr = DBHelper.QueryCreator(vSQLStr, " SELECT * FROM RTGSBankMaster where firmnumber =" + CurrUserObj.FirmNumber + "  ");
                }
                else
                {
                    if (RecordNum == null)
                    {
                        vSQLStr = vSQLStr + " AND b.firmnumber =" + CurrUserObj.FirmNumber + "  ";
                        // Always true on this path, so DBHelper.WhereRowNumEqualTo followed by "1"
                        // is appended.
                        if (!AllRecords)
                            vSQLStr = vSQLStr + DBHelper.WhereRowNumEqualTo + 1.ToString();

                        vSQLStr = DBHelper.QueryCreator(vSQLStr, "SELECT * FROM RTGSBankMaster  where firmnumber =" + CurrUserObj.FirmNumber + "  ");
                    }
                    else
                    {
                        // Only codes below RecordNum are selected. For RecordNum 40 this gives
                        // codes up to 39, and the text skips QueryCreator.
                        vSQLStr = vSQLStr + " AND b.firmnumber =" + CurrUserObj.FirmNumber + "   AND b.rtgsbankcode< " + RecordNum;
                    }
                }
                vCmd = vCom.GetSqlStringCommand(vSQLStr);
                // Cursor names are literal strings here rather than GlobalConstants values.
                DBHelper.AddCursor(ref vCmd, "recordset");
                DBHelper.AddCursor(ref vCmd, "recordcount");
                ds = vCom.ExecuteDataSet(vCmd);

            }
            finally
            {
                if (vCmd != null)
                    vCmd.Dispose();
            }
            return ds;

        }
        /// <summary>
        /// Runs only for exactly "Add", "Modify" or "Delete", compared case-sensitively. Other
        /// actions return null with no database work.
        /// </summary>
        public string SetRTGSBankMaster(string RTGSBankName, string IFSCCode, string Branch, string City,string State, string RTGSBankAddress,string MICRcode, string UserAction)
        {
            string vErrorMsg = null;
            string VEditStr = string.Empty;
            DbCommand vCmd = null;
            DataSet dsTemp = new DataSet();
            try
            {
                if (UserAction == "Add" || UserAction =="Modify" || UserAction == "Delete")
                {
                    string historyDesc = "RTGS Bank Name :" + RTGSBankName + ", Action : " + UserAction;
                    string mActivityName = "RTGS Bank";
                    int mnOptID = 1595;
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(mActivityName, historyDesc, mnOptID, "0", "", "", 0, true);

                    // Sends "A", "M" or "D" as the action code.
                    string Useraction1 = UserAction.Substring(0, 1);
                    vCmd = vCom.GetStoredProcCommand("setrtgsbankmaster");//sp call
                    vCom.AddInParameter(vCmd, "firmnumber", DbType.String, CurrUserObj.FirmNumber);
                    // Missing values are sent as the four-letter text "null", not as a database
                    // NULL.
                    vCom.AddInParameter(vCmd, "RTGSBankName", DbType.String, string.IsNullOrEmpty(RTGSBankName)? "null" : RTGSBankName);
                    vCom.AddInParameter(vCmd, "IFSCCode", DbType.String, string.IsNullOrEmpty(IFSCCode)? "null" : IFSCCode);
                    vCom.AddInParameter(vCmd, "Branch", DbType.String, string.IsNullOrEmpty(Branch)? "null" : Branch);
                    vCom.AddInParameter(vCmd, "City", DbType.String, string.IsNullOrEmpty(City)? "null" : City);
                    vCom.AddInParameter(vCmd, "State", DbType.String, string.IsNullOrEmpty(State)? "null" : State);
                    vCom.AddInParameter(vCmd, "RTGSBankAddress", DbType.String, string.IsNullOrEmpty(RTGSBankAddress)? "null" : RTGSBankAddress);
                    vCom.AddInParameter(vCmd, "useraction", DbType.String, Useraction1);
                    // MICRcode alone uses IsNullOrWhiteSpace, so "  " becomes "null" here, while
                    // the other fields keep whitespace-only values.
                    vCom.AddInParameter(vCmd, "MICRcode", DbType.String, string.IsNullOrWhiteSpace(MICRcode) ? "null" : MICRcode);
                    int Inserted = vCom.ExecuteNonQuery(vCmd);
                }
            }
            catch (Exception aex)
            {
                // Any failure, including in the history write, is returned as its message text.
                vErrorMsg = aex.Message;
            }
            finally
            {
                if (vCmd != null)
                    vCmd.Dispose();
            }
            return vErrorMsg;

        }

        /// <summary>
        /// Same base counting query and firm filter as GetRTGSBankMaster, with no QueryCreator step
        /// and one cursor.
        /// </summary>
        public DataSet getRTGSBankDOSDetails()
        {

            DataSet ds = new DataSet();
            DbCommand vCmd = null;
            string vSQLStr = string.Empty;
            try
            {

                vSQLStr = DBHelper.SelectCountChar;
                vSQLStr = vSQLStr + DBHelper.FROMChar;
                vSQLStr = vSQLStr + " RTGSBankMaster";
                vSQLStr = vSQLStr + DBHelper.WhereAllRecords;
                vSQLStr = vSQLStr + " AND b.firmnumber =" + CurrUserObj.FirmNumber + "  ";


                vCmd = vCom.GetSqlStringCommand(vSQLStr);
                DBHelper.AddCursor(ref vCmd, "recordset");
                ds = vCom.ExecuteDataSet(vCmd);

            }
            finally
            {
                if (vCmd != null)
                    vCmd.Dispose();
            }
            return ds;

        }
        /// <summary>
        /// Selects named columns with placeholder paging values and an optional name condition,
        /// then orders by the name in lower case.
        /// </summary>
        public DataSet getRTGSBanKSearch(string SearchFilter)
        {

            DataSet ds = new DataSet();
            DbCommand vCmd = null;
            string vwhereclause = string.Empty;
            string vSQLStr = string.Empty;
            try
            {

                vSQLStr = "SELECT count(*) as RecordCount,0 AS currentrow,0 AS totalpage,0 AS currentpage, rtgsbankcode,rtgsbankname,IFSCCode,branch,city,state,address,MICRCode";
                vSQLStr = vSQLStr + DBHelper.FROMChar;
                vSQLStr = vSQLStr + " RTGSBankMaster";
                vSQLStr = vSQLStr + DBHelper.WhereAllRecords;
                vSQLStr = vSQLStr + " AND b.firmnumber =" + CurrUserObj.FirmNumber + "  ";

                // "", "*" and "Profile Name" all leave the firm's rows unrestricted, the last
                // through the no-op " AND 1=1 ".
                if (SearchFilter == "")
                {
                }
                else if (SearchFilter != "")
                {
                    if (SearchFilter == "*")
                    {
                    }
                    else if (SearchFilter == "Profile Name")
                    {
                        vwhereclause = " AND 1=1 ";
                    }
                    else
                    {
                        // A substring match: "bank" becomes LIKE '%bank%', and quotes are doubled.
                        // A null filter reaches this branch and becomes '%%'.
                        vwhereclause = " AND  (RTGSBankName LIKE '%" + (SearchFilter ?? string.Empty).Replace("'", "''") + "%') ";
                    }
                }

                vSQLStr = vSQLStr + vwhereclause;
                vSQLStr = vSQLStr + " ORDER BY lower(rtgsbankname)";
                vCmd = vCom.GetSqlStringCommand(vSQLStr);
                DBHelper.AddCursor(ref vCmd, "recordset");
                ds = vCom.ExecuteDataSet(vCmd);



            }
            finally
            {
                if (vCmd != null)
                    vCmd.Dispose();
            }
            return ds;

        }
    }
}
