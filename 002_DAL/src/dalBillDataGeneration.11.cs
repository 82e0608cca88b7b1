using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Diagnostics;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;

namespace DAL
{
    public partial class dalBillDataGeneration : DalDispose
    {
        #region "Declaration"
        Database DBEnterprise;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Model.modUser _CurrentUser;
        private Ldcommon.ldclasslibrary objLDCommon = null;
        #endregion

        #region "Constructor"
        public dalBillDataGeneration(Model.modUser vCurrUserObj)
        {
            _CurrentUser = vCurrUserObj;
            DBEnterprise = DBHelper.GetDatabase(_CurrentUser);
            objLDCommon = new Ldcommon.ldclasslibrary();
            string ErrorMsg = DBConnection.Initconnection(_CurrentUser, objLDCommon, "");
        }
        #endregion

        #region "JV Details"
        /// <summary>
        /// Get all Journal details
        /// </summary>
        public DataTable getJVDetails(string _FilterCriteria)
        {
            string strSQL = string.Empty;
            DataSet DS = new DataSet();
            DbCommand DBCmd = null;

            try
            {
                strSQL = "SELECT A.FIRMNUMBER, ";
                strSQL += " A.FIN_YEAR, A.VOUCHERNUMBER, A.VOUCHERTYPE, A.LONGNARRATE, A.VOUCHERDATE, ";
                strSQL += " A.LAST_GENERATED_DATE, ";
                strSQL += " A.BOOKTYPE, A.FINTYPE, ";
                strSQL += " A.FORUSERLOGIN, A.FORMID, A.RECORD_DATE, B.MARKETTYPE ";
                strSQL += " from BOLT.JVOUCHER A ";
                strSQL += " WHERE  ";
                strSQL += " FIRMNUMBER = '" + _CurrentUser.FirmNumber + "'";
                strSQL += " AND " + _FilterCriteria;
                DBCmd = DBEnterprise.GetSqlStringCommand(strSQL);
                DBHelper.AddCursor(ref DBCmd, "DataJournal");
                DS = DBEnterprise.ExecuteDataSet(DBCmd);
            }
            finally
            {
                if (DBCmd != null)
                    DBCmd.Dispose();
            }
            return DS.Tables[0];
        }

        /// <summary>
        /// Get all Journal details count
        /// </summary>
        public DataSet getJVDetailsCount(string _FilterCriteria1, string _FilterCriteria2, string _JVNumber)
        {
            string strJV = string.Empty;
            string strLedger = string.Empty;
            string _SQL = string.Empty;
            DataSet DS = new DataSet();
            DbCommand DBCmd = null;

            try
            {
                strJV = "SELECT VOUCHERTYPE,A.DEBIT from BOLT.JVOUCHER A ";
                strJV += " WHERE FIRMNUMBER = '" + _CurrentUser.FirmNumber + "'";
                strJV += " AND VOUCHERNUMBER = " + _JVNumber + " ";
                strJV += " AND " + _FilterCriteria1 + "";

                strLedger = "SELECT SL.Firmnumber,SL.FIN_YEAR,SL.JV ";
                strLedger += ",CASE WHEN  ROUND(SUM(SL.DEBIT),2) = 0 THEN  ";
                strLedger += " ROUND(SUM(SL.CREDIT),2) ";
                strLedger += " ELSE  ROUND(SUM(SL.DEBIT),2)  END AS VALUE ";
                strLedger += " FROM LEDGER SL ";
                strLedger += " INNER JOIN ACCOUNT A ";
                strLedger += " ON SL.FIRMNUMBER=A.FIRMNUMBER ";
                strLedger += " AND SL.ACCOUNTNUMBER=A.ACCOUNTNUMBER ";
                strLedger += " WHERE SL.FIRMNUMBER = '" + _CurrentUser.FirmNumber + "'";
                strLedger += " AND SL.JV = " + _JVNumber + "";
                strLedger += " AND SL.FIN_YEAR ='" + _CurrentUser.FinancialYear.Substring(0, 4) + "' ";
                strLedger += " AND " + _FilterCriteria2 + "";
                strLedger += " GROUP BY SL.Firmnumber,SL.FIN_YEAR,SL.JV ";

                _SQL = DBHelper.QueryCreator(new string[] {strJV, strLedger});

                DBCmd = DBEnterprise.GetSqlStringCommand(_SQL);
                DBHelper.AddCursor(ref DBCmd, "DataJV");

                DBHelper.AddCursor(ref DBCmd, "DataLedger");
                DS = DBEnterprise.ExecuteDataSet(DBCmd);
            }
            finally
            {
                if (DBCmd != null)
                    DBCmd.Dispose();
            }

            return DS;
        }
        #endregion "JV Details"

        #region "RunSepForMat"  

        public DataTable getFirmBehaviour()
        {
            string strSQL = string.Empty;
            DataSet DS = new DataSet();
            DbCommand DBCmd = null;

            try
            {
                strSQL = "SELECT FIRMNUMBER,USERLOC,"; 
                strSQL = strSQL + "CASE WHEN (CURRENCYMIN = 'T' OR CURRENCYMIN = 't') THEN 1 ELSE 0 END AS CURRENCYMIN,";
                strSQL = strSQL + "CASE WHEN (RUNSEPFORMUT = 'T') THEN 1 ELSE 0 END AS RUNSEPFORMUT,";
                strSQL = strSQL + "CASE WHEN (DERIVATIVEMIN = 'T' OR DERIVATIVEMIN = 't') THEN 1 ELSE 0 END AS DERIVATIVEMIN";
                strSQL = strSQL + " FROM FIRMBEHAVIOUR";
                strSQL = strSQL + " WHERE FIRMNUMBER = '" + _CurrentUser.FirmNumber + "'";

                DBCmd = DBEnterprise.GetSqlStringCommand(strSQL);
                DBHelper.AddCursor(ref DBCmd, "DataJournal");
                DS = DBEnterprise.ExecuteDataSet(DBCmd);
            }
            finally
            {
                if (DBCmd != null)
                    DBCmd.Dispose();
            }

            return DS.Tables[0];
        }

        public static List<FirmBehaviourEntity> FillFirmBehaviour(DataTable dt)
        {
            List<FirmBehaviourEntity> obj = null;
            try
            {
                obj = (from DataRow row in dt.Rows
                       select new FirmBehaviourEntity()
                       {
                           usrLocation = row["USERLOC"] == DBNull.Value ? string.Empty : (string)row["USERLOC"],
                           CurrencyMin = row["CURRENCYMIN"] == DBNull.Value ? 0 : (Int16)row["CURRENCYMIN"],
                           RunSepformut = row["RUNSEPFORMUT"] == DBNull.Value ? 0 : (Int16)row["RUNSEPFORMUT"],
                           DerivativeMin = row["DERIVATIVEMIN"] == DBNull.Value ? 0 : (Int16)row["DERIVATIVEMIN"]
                       }).ToList();
                if (obj.Count == 0)
                {
                    obj.Add(new FirmBehaviourEntity()
                    {
                        CurrencyMin = 0,
                        RunSepformut = 0,
                        DerivativeMin = 0
                    });
                }
            }
            finally
            {
            }
            return obj;
        }

        #endregion "RunSepForMat"        
    }
}
