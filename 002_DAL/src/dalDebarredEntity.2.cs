using System;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using System.Data.OleDb;
using Model;
using Model.Paramaters;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Diagnostics;


namespace DAL
{
    public partial class dalDebarredEntity : DalDispose
    {

        private Database mDb;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser mymodUser;

        #region Constructor
        public dalDebarredEntity(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            mDb = DBHelper.GetDatabase(CurrUserObj);
        }

        private modUser CurrUserObj
        {
            get { return mymodUser; }
            set { mymodUser = value; }
        }
        #endregion 
        #region getDebarredEntity
        public DataSet getDebarredEntity(int? vRecordnumber, bool AllRecords, string tcOptionType, out int Count)
        {
            string strLog  = "GetDebarredEntity (" + (AllRecords == false ? "Active Records)" : "All Records , OptionType:" + tcOptionType + ")");
            new dalLDClassLibrary(CurrUserObj).OptionHistory("ENT", strLog, 1358, "", "", "", 0, true, 1);

            DataSet Ds = new DataSet();
            DbCommand dbCmd = null;
            System.Text.StringBuilder str = new System.Text.StringBuilder();
            string strSQL = string.Empty;
            try
            {               
                Count = 0;
                str.Append("Select tblDebarredEntity.* ");
                str.Append(",convert(PanNumber USING utf8) PanNumber_ ");
                str.Append(",convert(AccountName USING utf8) AccountName_ ");
                str.Append(",convert(registrationnumber USING utf8) registrationnumber_ ");
                str.Append(",convert(clientcode USING utf8) clientcode_ ");
                str.Append(",convert(bankaccountnumber USING utf8) bankaccountnumber_ ");
                str.Append(" from tblDebarredEntity ");
                if (vRecordnumber is null)
                {
                    str.Append(" Where FirmNumber=" + CurrUserObj.FirmNumber + "");
                    if (AllRecords != true)
                    {
                        str.Append(" and active = 'Y'");
                    }
                    strSQL = DBHelper.QueryCreator(str.ToString(), "Order By AccountName Limit 0," + CurrUserObj.FirmNumber + "");
                }
                else
                {
                    str.Append("Where FirmNumber=" + CurrUserObj.FirmNumber + " and Recordnumber=" + vRecordnumber);
                    strSQL = str.ToString();
                }
                dbCmd = mDb.GetSqlStringCommand(strSQL);
                DBHelper.AddCursor(ref dbCmd);
                DBHelper.AddCursor(ref dbCmd, "pcSqlMsg");
                Ds = mDb.ExecuteDataSet(dbCmd);             
            }
            finally
            {
                if (dbCmd != null)
                    dbCmd.Dispose();
            }
            return Ds;
        }
        #endregion

     
        #region  UpdateDebarredEntity
        /// <summary>
        ///UpdateDebarredEntity  UpdateDebarredEntity
        /// </summary>
        public string UpdateDebarredEntity(DebarredEntityParam vDebarredParam,string UserAction)
        {
            string vErrmsg = null;
            DbCommand dbCmd = null;
            try
            {
                try
                {
                    string strLog = "For DebarredCode ="+ vDebarredParam.DebarredCode + (UserAction == "Del" ? " Delete " : UserAction == "Reactivate" ? " Reactivate " : " Update");
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("ENT", strLog, 1358, "", "", "", 0, true, 1);

                    if (UserAction == "Del")
                    {
                        dbCmd = mDb.GetStoredProcCommand("Pro_UpdateUserDebarDelete");
                        mDb.AddInParameter(dbCmd, "pDelete", DbType.String, "true");
                    }
                    else if (UserAction == "Edit")
                    {
                        dbCmd = mDb.GetStoredProcCommand("Pro_UpdateUserDebarDelete");
                        mDb.AddInParameter(dbCmd, "pDelete", DbType.String, "false");
                        if (string.IsNullOrWhiteSpace(vDebarredParam.panNumber))
                            vDebarredParam.panNumber = " ";
                    }
                    else if (UserAction == "Reactivate")
                    {
                        dbCmd = mDb.GetStoredProcCommand("Pro_UpdateUserDebarDelete");
                        mDb.AddInParameter(dbCmd, "pDelete", DbType.String, "R");
                    }

                    mDb.AddInParameter(dbCmd, "FirmNumber", DbType.String, vDebarredParam.FirmNumber);
                    mDb.AddInParameter(dbCmd, "pDebarredCode", DbType.String, vDebarredParam.DebarredCode);
                    mDb.AddInParameter(dbCmd, "pAccountName", DbType.String, vDebarredParam.AccountName);
                    mDb.AddInParameter(dbCmd, "paddress1", DbType.String, vDebarredParam.address1);
                    mDb.AddInParameter(dbCmd, "paddress2", DbType.String, vDebarredParam.address2);
                    mDb.AddInParameter(dbCmd, "paddress3", DbType.String, vDebarredParam.address3);
                    mDb.AddInParameter(dbCmd, "pCity", DbType.String, vDebarredParam.city);
                    mDb.AddInParameter(dbCmd, "pPincode", DbType.Int32, string.IsNullOrEmpty(vDebarredParam.pincode) ? 0 : Convert.ToInt32(vDebarredParam.pincode));
                    mDb.AddInParameter(dbCmd, "pPhone1", DbType.String, vDebarredParam.phone1);
                    mDb.AddInParameter(dbCmd, "pPhone2", DbType.String, vDebarredParam.phone2);
                    mDb.AddInParameter(dbCmd, "pStartDate", DbType.Date, vDebarredParam.startDate);
                    mDb.AddInParameter(dbCmd, "pEndDate", DbType.Date, vDebarredParam.endDate);
                    mDb.AddInParameter(dbCmd, "pPanNumber", DbType.String, vDebarredParam.panNumber);
                    mDb.AddInParameter(dbCmd, "pfirstName", DbType.String, vDebarredParam.firstName);
                    mDb.AddInParameter(dbCmd, "pmiddleName", DbType.String, vDebarredParam.middleName);
                    mDb.AddInParameter(dbCmd, "plastName", DbType.String, vDebarredParam.lastName);
                    mDb.AddInParameter(dbCmd, "pReasonEnforcementAction", DbType.String, vDebarredParam.reason);
                    mDb.AddInParameter(dbCmd, "pDebarmentActionBy", DbType.String, vDebarredParam.debarmentactionby);
                    mDb.AddInParameter(dbCmd, "pOtherDebarmentActionBy", DbType.String, vDebarredParam.otherdebarmentactionby);
                    mDb.AddInParameter(dbCmd, "pDebarredEntryBasis", DbType.String, vDebarredParam.debarredentrybasis);
                    mDb.AddInParameter(dbCmd, "pOrderSource", DbType.String, vDebarredParam.ordersource);
                    mDb.AddInParameter(dbCmd, "pOrderNo", DbType.String, vDebarredParam.orderno);
                    mDb.AddInParameter(dbCmd, "pOrderDate", DbType.Date, vDebarredParam.orderdate);
                    mDb.AddInParameter(dbCmd, "pPenalty", DbType.String, vDebarredParam.penalty);
                    mDb.AddInParameter(dbCmd, "pClientCode", DbType.String, vDebarredParam.clientcode);
                    mDb.AddInParameter(dbCmd, "pBankAccountNumber", DbType.String, vDebarredParam.bankaccountnumber);
                    mDb.AddInParameter(dbCmd, "pRegistrationnumber", DbType.String, vDebarredParam.registrationnumber);
                    mDb.AddInParameter(dbCmd, "pdateofbirth", DbType.Date, vDebarredParam.dateofbirth);
                    mDb.AddInParameter(dbCmd, "pRaisedBy", DbType.String, vDebarredParam.raisedby);
                    mDb.AddInParameter(dbCmd, "pApprovedBy", DbType.String, vDebarredParam.approvedby);
                    mDb.AddInParameter(dbCmd, "pRemarks", DbType.String, vDebarredParam.remarks);

                    int returnvalue = mDb.ExecuteNonQuery(dbCmd);
                    vErrmsg = "";
                }
                catch (Exception ex)
                {
                    vErrmsg = ex.Message;
                }
            }
            finally
            {
                if (dbCmd != null)
                    dbCmd.Dispose();
            }
            return vErrmsg;

        }
        #endregion

        #region getDebarredAccCriteria
        public DataSet getDebarredAccCriteria(string strSearchCriteria)
        {
            string strLog = "getDebarredAccCriteria";
            new dalLDClassLibrary(CurrUserObj).OptionHistory("ENT", strLog, 1358, "", "", "", 0, true, 1);

            DataSet Ds = new DataSet();
            DbCommand dbCmd = null;
            System.Text.StringBuilder str = new System.Text.StringBuilder();
            
            try
            {
                str.Append("Select tblDebarredEntity.* ");
                str.Append(",convert(PanNumber USING utf8) PanNumber_ ");
                str.Append(",convert(AccountName USING utf8) AccountName_ ");
                str.Append(",convert(registrationnumber USING utf8) registrationnumber_ ");
                str.Append(",convert(clientcode USING utf8) clientcode_ ");
                str.Append(",convert(bankaccountnumber USING utf8) bankaccountnumber_ ");
                str.Append(" from tblDebarredEntity ");
                str.Append(" Where FirmNumber=" + CurrUserObj.FirmNumber + "");
                str.Append(strSearchCriteria);
                
                dbCmd = mDb.GetSqlStringCommand(str.ToString());
                DBHelper.AddCursor(ref dbCmd);
                Ds = mDb.ExecuteDataSet(dbCmd);
              
            }
            finally
            {
                if (dbCmd != null)
                    dbCmd.Dispose();
            }
            return Ds;
        }
        #endregion
    }
}
