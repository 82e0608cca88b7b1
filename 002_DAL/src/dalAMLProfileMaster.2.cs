using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Web;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Ldcommon;

namespace DAL
{
    /// <summary>
    /// Reads and saves AML profile limits. Every query and the save are scoped to the current
    /// user's firm number.
    /// </summary>
    public partial class dalAMLProfileMaster : DalDispose
    {
        private Database vCom;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Model.modUser mcurruserobj;
        ldclasslibrary vLd = null;
        public dalAMLProfileMaster(Model.modUser vCurrUserObj)
        {
            // The user is set before the database lookup and the connection setup, because both
            // read it.
            this.CurrUserObj = vCurrUserObj;
            this.vCom = DBHelper.GetDatabase(this.CurrUserObj);
            vLd = new ldclasslibrary();
            string Error = this.DBConnection.Initconnection(CurrUserObj, vLd);
        }
        public Model.modUser CurrUserObj
        {
            get { return this.mcurruserobj; }
            set { this.mcurruserobj = value; }
        }
        public DataSet GetdalAMLLoad(int? RecordNum, bool AllRecords, string tcCalledFor, out int Count)
        {
            DataSet ds = new DataSet();
            DbCommand vCmd = null;
            Count = 0;
            string vSQLStr = string.Empty;
            try
            {
                // Only "SHOW" and "LOAD" are written to user history. Any other tcCalledFor value
                // reads without logging.
                if (tcCalledFor == "SHOW" || tcCalledFor == "LOAD")
                {
                    int mnOptID = 1471;//Paramaters for user history sp
                    string historyDesc = "Action : " + tcCalledFor + ",AML Code: ";//Description to be saved in user history table
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("AML Profile Master", historyDesc, mnOptID, "0", "", "", 0, true);

                }
                vSQLStr = " SELECT count(*) AS recordcount,0 AS currentrow,0 AS totalpage,0 AS currentpage, AMLCode, AMLProfileCode,DailyJobTurn,TotalJobTurn,";
                vSQLStr = vSQLStr + " DailyDeliTurn,TotalDeliTurn,DeliTotTurn,TillDateTotTurn,DailyReceipts,TotalReceipts,";
                vSQLStr = vSQLStr + " dailypayments, totalpayments FROM amlprofilemaster";

                if (AllRecords)
                {
                    vSQLStr = vSQLStr + " WHERE firmnumber =" + CurrUserObj.FirmNumber + "  ";

                    // Both the full load and the first-page load wrap the firm's rows ordered by
                    // amlcode from highest down.
                    vSQLStr = DBHelper.QueryCreator(vSQLStr, " SELECT * FROM amlprofilemaster where firmnumber =" + CurrUserObj.FirmNumber + " ORDER BY amlcode DESC");
                }
                else
                {
                    if (RecordNum == null)
                    {
                        vSQLStr = vSQLStr + " WHERE firmnumber =" + CurrUserObj.FirmNumber + "  ";
                        if (!AllRecords)
                            vSQLStr = vSQLStr + DBHelper.WhereRowNumEqualTo + 1.ToString();

                        vSQLStr = DBHelper.QueryCreator(vSQLStr, " SELECT * FROM amlprofilemaster where firmnumber =" + CurrUserObj.FirmNumber + " ORDER BY amlcode DESC");
                    }
                    else
                    {
                        // With a RecordNum, only profiles whose amlcode is below it are read: 120
                        // reads codes up to 119. This query is not passed through QueryCreator.
                        vSQLStr = vSQLStr + " WHERE firmnumber =" + CurrUserObj.FirmNumber + "  AND amlcode < " + RecordNum;
                    }
                }
                vCmd = vCom.GetSqlStringCommand(vSQLStr);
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


        public DataSet getAMLDOSDetails()
        {
         
            DataSet ds = new DataSet();
            DbCommand vCmd = null;
            StringBuilder vSQLStr = new StringBuilder();
            try
            {
                vSQLStr.Append(" SELECT count(*) AS recordcount,0 AS currentrow,0 AS totalpage,0 AS currentpage, AMLCode, AMLProfileCode,DailyJobTurn,TotalJobTurn,");
                vSQLStr.Append(" DailyDeliTurn,TotalDeliTurn,DeliTotTurn,TillDateTotTurn,DailyReceipts,TotalReceipts,");
                vSQLStr.Append(" dailypayments, totalpayments FROM amlprofilemaster");
                vSQLStr.Append(" WHERE firmnumber =" + CurrUserObj.FirmNumber + "  ");
                vCmd = vCom.GetSqlStringCommand(vSQLStr.ToString());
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
        /// Returns null on success and otherwise the exception message, so errors inside the try
        /// never reach the caller.
        /// </summary>
        public string GetdalAMLProfileCode(Model.GetAMLProfileCode vELTALIOParam, string UserAction)
        {
         
            string vErrorMsg = null;
            string VEditStr = string.Empty;
            DbCommand vCmd = null;
            DataSet dsTemp = new DataSet();
            try
            {
                if (UserAction == "Add" || UserAction == "Modify" || UserAction == "Delete")
                {
                    int mnOptID = 1471;//Paramaters for user history sp
                    string historyDesc = "Action : " + vELTALIOParam.AMLCode.ToString()+ "," + UserAction ;//Description to be saved in user history table
                    // History is written before the procedure runs, so the entry stays even when
                    // the save fails.
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("AML Profile Master", historyDesc, mnOptID, "0", "", "", 0, true);

                    vCmd = vCom.GetStoredProcCommand("SetAmlProfile");//sp call
                    vCom.AddInParameter(vCmd, "firmnumber", DbType.String, CurrUserObj.FirmNumber);
                    // Only the first four characters of the financial year are passed. A shorter
                    // value throws here, and its message is returned.
                    vCom.AddInParameter(vCmd, "financialyear", DbType.Int32, CurrUserObj.FinancialYear.Substring(0, 4));
                    vCom.AddInParameter(vCmd, "amlcode", DbType.Int32, vELTALIOParam.AMLCode);
                    vCom.AddInParameter(vCmd, "dailyjobturn", DbType.Int32, vELTALIOParam.DailyJobTurn);
                    vCom.AddInParameter(vCmd, "totaljobturn", DbType.Int32, vELTALIOParam.TotalJobTurn);
                    vCom.AddInParameter(vCmd, "dailydeliturn", DbType.Int32, vELTALIOParam.DailyDeliTurn);
                    vCom.AddInParameter(vCmd, "totaldeliturn", DbType.Int32, vELTALIOParam.TotalDeliTurn);
                    vCom.AddInParameter(vCmd, "delitottturn", DbType.Int32, vELTALIOParam.DeliTotTurn);
                    vCom.AddInParameter(vCmd, "Tillajdaytotturn", DbType.Int32, vELTALIOParam.TillDateTotTurn);
                    // Receipt and payment limits are sent as Double, while the turnover limits
                    // above are sent as Int32.
                    vCom.AddInParameter(vCmd, "dailyreceipts", DbType.Double, vELTALIOParam.DailyReceipts);
                    vCom.AddInParameter(vCmd, "totalreceipts", DbType.Double, vELTALIOParam.TotalReceipts);
                    vCom.AddInParameter(vCmd, "dailypayments", DbType.Double, vELTALIOParam.DailyPayments);
                    vCom.AddInParameter(vCmd, "totalpayments", DbType.Double, vELTALIOParam.TotalPayments);
                    // The procedure's action comes from icuact. UserAction is used only for the
                    // check above and for the history text.
                    vCom.AddInParameter(vCmd, "useraction", DbType.String, vELTALIOParam.icuact);

                }
                int Inserted = vCom.ExecuteNonQuery(vCmd);
            }
            catch (Exception aex)
            {
                vErrorMsg = aex.Message;
            }
            finally
            {
                if (vCmd != null)
                    vCmd.Dispose();
            }
            return vErrorMsg;

        }

    }
}
