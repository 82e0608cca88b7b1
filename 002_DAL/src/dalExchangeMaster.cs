using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace DAL
{
    public partial class dalExchangeMaster
    {
        private Database cDB;
        private modUser CurrUserObj;
        
        public dalExchangeMaster(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            cDB = DBHelper.GetDatabase(CurrUserObj);
        }
        public DataSet GetExchangeMaster(int? RecordNum,bool AllRecords,out int Count)
        {
            DataSet DS = new DataSet();
            DbCommand dbcmd = null;
            Count = 0;
            string strSQL = string.Empty;

            try
            {
                string vAction = "AMC OPTION LOG";
                int vFormCaption = 11;
                new dalLDClassLibrary(CurrUserObj).OptionHistory("EXCHANGE MASTER", vAction, vFormCaption, "EXCHANGE", "", "", 0, true);
                if (AllRecords)
                {
                    strSQL = " SELECT refcur/* formatter-ignore-start */";
                    strSQL += " AS \"CODE\", refcur.pearl_code as \"PEARL_CODE\",";
                    strSQL += " refcur.nse_code as \"NSE_CODE\", refcur.kotak_code as \"KOTAK_CODE\",";
                    strSQL += " refcur.EXCHANGE_TYPE as \"EXCHANGE_CODE\"";
                    strSQL = strSQL + " FROM NBFC.EXCHANGEMASTER refcur WHERE FIRM_NO='" + CurrUserObj.FirmNumber + "' ";
                    string[] vCriteria = new string[2];
                    vCriteria[0] = strSQL;
                    vCriteria[1] = (" WHERE refcur.FIRM_NO='" + CurrUserObj.FirmNumber + "'");
                    strSQL = DBHelper.QueryCreator(vCriteria);

                }
                else
                {
                    strSQL = " SELECT refcur/* formatter-ignore-start */";
                    strSQL += " AS \"CODE\", refcur.pearl_code as \"PEARL_CODE\",";
                    strSQL += " refcur.nse_code as \"NSE_CODE\", refcur.kotak_code as \"KOTAK_CODE\",";
                    strSQL += " refcur.EXCHANGE_TYPE as \"EXCHANGE_CODE\"";
                    if (!RecordNum.HasValue)
                    {
                        strSQL = strSQL + " FROM NBFC.EXCHANGEMASTER refcur WHERE FIRM_NO='" + CurrUserObj.FirmNumber + "' ";
                        if (!AllRecords)
                        {
                            strSQL = strSQL + "  AND ROWNUM<=" + 1;
                        }
                        string[] vCriteria = new string[2];
                        vCriteria[0] = strSQL;
                        vCriteria[1] = (" WHERE refcur.FIRM_NO='" + CurrUserObj.FirmNumber + "'");
                        strSQL = DBHelper.QueryCreator(vCriteria);
                    }
                    else
                    {
                        strSQL = string.Concat(strSQL, " FROM NBFC.EXCHANGEMASTER refcur WHERE FIRM_NO='", CurrUserObj.FirmNumber, "'  AND ROWNUM<=", RecordNum);
                    }

                }
                dbcmd = cDB.GetSqlStringCommand(strSQL);
                DBHelper.AddCursor(ref dbcmd, "refcur");
                DBHelper.AddCursor(ref dbcmd, "refcur1");
                DS = cDB.ExecuteDataSet(dbcmd);

            }
            finally
            {
                if (dbcmd != null)
                    dbcmd.Dispose();
            }
            return DS;
        }
        public string GetExchangeDetails(getExchangeMast vExchParam, string UserAction)
        {
            string strResult = null;
            string strSQL = string.Empty;

            DbCommand dbcmd = null;
            DataSet DS = new DataSet();

            try
            {
                try
                {
                    string vModule = "Exchange Master";
                    string vAction = "Provider Code : " + vExchParam.CODE + ", Exchange : " + UserAction;
                    int vFormCaption = 11;
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(vModule, vAction, vFormCaption, "EXCHANGE", "", "", 0, true);
                    if (UserAction == "Add" || UserAction == "Modify" || UserAction == "Delete")
                    {
                            dbcmd = cDB.GetStoredProcCommand("PKGRUNS.SPEXCHANGEDETAILS");
                            cDB.AddInParameter(dbcmd, "FIRMNO", DbType.String, CurrUserObj.FirmNumber);
                            cDB.AddInParameter(dbcmd, "FINYEAR", DbType.String, CurrUserObj.FinancialYear);
                            cDB.AddInParameter(dbcmd, "CODE", DbType.String, vExchParam.CODE);
                            cDB.AddInParameter(dbcmd, "EXCHANGE", DbType.String, vExchParam.EXCHANGE);
                            cDB.AddInParameter(dbcmd, "OPERATION", DbType.String, vExchParam.OPERATION);
                            cDB.AddInParameter(dbcmd, "CODETYPE", DbType.String, vExchParam.CODETYPE);
                            cDB.AddInParameter(dbcmd, "WAPOPERATION", DbType.String, vExchParam.WAPOPERATION);
                            cDB.AddInParameter(dbcmd, "CSEGMENTPERMITTED", DbType.String, vExchParam.CSEGMENTPERMITTED);
                            cDB.AddInParameter(dbcmd, "ICUACT", DbType.String, vExchParam.icuact);
                            cDB.AddInParameter(dbcmd, "NPREFERENCE", DbType.String, vExchParam.NPREFERENCE);
                            cDB.AddInParameter(dbcmd, "NMARGINPREFERENCE", DbType.String, vExchParam.NMARGINPREFERENCE);
                            cDB.AddInParameter(dbcmd, "NFTEXCHANGECODE", DbType.String, vExchParam.NFTEXCHANGECODE);
                    }
                    int ReturnCode1 = cDB.ExecuteNonQuery(dbcmd);
                }

                catch (Exception ex)
                {
                    strResult = ex.Message;
                }



            }
            finally
            {


                if (dbcmd != null)
                    dbcmd.Dispose();


            }
            return strResult;
        }
        public string SetEmpTargetMaster(EmployeeTargetMaster vEmpParam)
        {
            string strResult = null;
            DbCommand dbcmd = null;
            DataTable dtCharge;

            string strSQL = string.Empty;
            try
            {
                string vAction;
                string vModule = "Exchange Master";
                var _with1 = vEmpParam;
                vAction = "icuAct  : " + (_with1.icuact == UserActions.Add ? "Add" : _with1.icuact == UserActions.modified ? "Modify" : "Delete");
                int vFormCaption = 2671;
                new dalLDClassLibrary(CurrUserObj).OptionHistory(vModule, vAction, vFormCaption, "EXCHANGE", "", "", 0, true);

                if (vEmpParam.icuact == UserActions.Add)
                {
                    strSQL = "SELECT DESIGNATION FROM NBFC.DESIGNATION";
                    strSQL = strSQL + " WHERE FIRMNO=" + CurrUserObj.FirmNumber + " AND DESIGNATION='" + (vEmpParam.cDesignation ?? string.Empty).Replace("'", "''") + "'";
                    dtCharge = new dalLDClassLibrary(CurrUserObj).LD_DataTable(strSQL, true);
                    if ((dtCharge != null) && dtCharge.Rows.Count > 0)
                    {
                        throw new Exception("Designation Already Exist");
                    }
                    strSQL = "INSERT INTO NBFC.EMPLOYEETARGETMASTER";
                    strSQL = strSQL + " (FIRMNO,FINYEAR,EMPTARGETCODE,EMPTARGETDESC,DESIGNATION,TARGETS) ";
                    strSQL = strSQL + "VALUES( ";
                    strSQL = strSQL + "'" + CurrUserObj.FirmNumber + "'," + CurrUserObj.FinancialYear.Substring(0, 4) + ",";
                    strSQL = strSQL + ":DESIGNATION," + vEmpParam.nNooftimes + "," + vEmpParam.nNoofacccounts + ",";
                    strSQL = strSQL + vEmpParam.nAUM + "," + vEmpParam.nIncentive + "," + vEmpParam.nnoofsip + "," + vEmpParam.nMFlumpsum + ",:REMARK)";

                    strResult = "SUCCESSFUL";
                }
                else if (vEmpParam.icuact == UserActions.modified)
                {
                    strSQL = "UPDATE NBFC.EMPLOYEETARGETMASTER SET ";
                    strSQL = strSQL + "TARGETS=" + vEmpParam.nNooftimes + ",EMPTARGETCODE=" + vEmpParam.nNoofacccounts + ",";
                    strSQL = strSQL + "EMPTARGETDESC=" + vEmpParam.nAUM + ",EMPMASTROW =" + vEmpParam.nIncentive + ",EMPMASTROW =" + vEmpParam.nnoofsip + ",";
                    strSQL = strSQL + "EMPMASTROW =" + vEmpParam.nMFlumpsum + ",EMPMASTROW =:REMARK";
                    strSQL = strSQL + " WHERE FIRMNO=" + CurrUserObj.FirmNumber + " AND DESIGNATION=:DESIGNATION";
                    strResult = "SUCCESSFUL";
                }
                else if (vEmpParam.icuact == UserActions.Delete)
                {
                    strSQL = "DELETE FROM NBFC.EMPLOYEETARGETMASTER";
                    strSQL = strSQL + " WHERE FIRMNO=" + CurrUserObj.FirmNumber + " AND DESIGNATION=:DESIGNATION";
                    strResult = "SUCCESSFUL";
                }
                dbcmd = cDB.GetSqlStringCommand(strSQL);
                if (vEmpParam.icuact == UserActions.Add)
                {
                    cDB.AddInParameter(dbcmd, "DESIGNATION", DbType.String, vEmpParam.cDesignation ?? (object)DBNull.Value);
                    cDB.AddInParameter(dbcmd, "REMARK", DbType.String, vEmpParam.cRemark ?? (object)DBNull.Value);
                }
                else if (vEmpParam.icuact == UserActions.modified)
                {
                    cDB.AddInParameter(dbcmd, "REMARK", DbType.String, vEmpParam.cRemark ?? (object)DBNull.Value);
                    cDB.AddInParameter(dbcmd, "DESIGNATION", DbType.String, vEmpParam.cDesignation ?? (object)DBNull.Value);
                }
                else if (vEmpParam.icuact == UserActions.Delete)
                {
                    cDB.AddInParameter(dbcmd, "DESIGNATION", DbType.String, vEmpParam.cDesignation ?? (object)DBNull.Value);
                }

                cDB.ExecuteNonQuery(dbcmd);



            }
            catch (Exception ex)
            {
                strResult = ex.Message;
            }
            return strResult;
        }
        public DataSet GetEmpTargetMaster(int? RecordNum,bool AllRecords,out int Count)
        {
            DataSet DS = new DataSet();
            DbCommand dbcmd = null;
            Count = 0;
            string strSQL = string.Empty;

            try
            {
                string vAction = "EMPLOYEE TARGET MASTER";
                int vFormCaption = 2671;
                new dalLDClassLibrary(CurrUserObj).OptionHistory("Exchange Master", vAction, vFormCaption, "EXCHANGE", "", "", 0, true);
                if (AllRecords)
                {
                    strSQL = " SELECT refcur.FIRMNO AS \"FIRMNO\", '" + CurrUserObj.FinancialYear.Substring(0, 4) + "' AS \"FINYEAR\",";
                    strSQL += " refcur.DESIGNATION AS \"DESIGNATION\", REFCUR1.DESIGNATION AS \"CDESIGNATIONDESC\" , refcur/*formatter-ignore-start */ AS \"TARGETS\",";
                    strSQL += " refcur.EMPTARGETCODE AS \"EMPTARGETCODE\", refcur.EMPTARGETDESC AS \"EMPTARGETDESC\", refcur.EMPMASTROW AS \"EMPMASTROW\"";
                    strSQL += " FROM NBFC.EMPLOYEETARGETMASTER refcur INNER JOIN NBFC.DESIGNATION REFCUR1 ON refcur.DESIGNATION = Refcur1.DESIGNATIONNO";
                    strSQL = strSQL + " WHERE refcur.FIRMNO='" + CurrUserObj.FirmNumber + "' ";
                    string[] vCriteria = new string[2];
                    vCriteria[0] = strSQL;
                    vCriteria[1] = (" WHERE refcur.FIRMNO='" + CurrUserObj.FirmNumber + "'");
                    strSQL = DBHelper.QueryCreator(vCriteria);
                }
                else
                {
                    strSQL = " SELECT refcur.FIRMNO AS \"FIRMNO\", '" + CurrUserObj.FinancialYear.Substring(0, 4) + "' AS \"FINYEAR\",";
                    strSQL += " refcur.DESIGNATION AS \"DESIGNATION\", REFCUR1.DESIGNATION AS \"CDESIGNATIONDESC\" , refcur/*formatter-ignore-start */ AS \"TARGETS\",";
                    strSQL += " refcur.EMPTARGETCODE AS \"EMPTARGETCODE\", refcur.EMPTARGETDESC AS \"EMPTARGETDESC\", refcur.EMPMASTROW AS \"EMPMASTROW\"";
                    strSQL += " FROM NBFC.EMPLOYEETARGETMASTER refcur INNER JOIN NBFC.DESIGNATION REFCUR1 ON refcur.DESIGNATION = Refcur1.DESIGNATIONNO";
                    if (!RecordNum.HasValue)
                    {
                        strSQL = strSQL + " WHERE refcur.FIRMNO='" + CurrUserObj.FirmNumber + "' ";
                        if (!AllRecords)
                        {
                            strSQL = strSQL + "  AND ROWNUM<=" + 1;
                        }
                        string[] vCriteria = new string[2];
                        vCriteria[0] = strSQL;
                        vCriteria[1] = (" WHERE refcur.FIRMNO='" + CurrUserObj.FirmNumber + "'");
                        strSQL = DBHelper.QueryCreator(vCriteria);
                    }
                    else
                    {
                        strSQL = string.Concat(strSQL, " WHERE refcur.FIRMNO='", CurrUserObj.FirmNumber, "'  AND ROWNUM<=", RecordNum);
                    }
                }
                dbcmd = cDB.GetSqlStringCommand(strSQL);
                DBHelper.AddCursor(ref dbcmd, "refcur");
                DBHelper.AddCursor(ref dbcmd, "refcur1");
                DS = cDB.ExecuteDataSet(dbcmd);

            }
            finally
            {
                if (dbcmd != null)
                    dbcmd.Dispose();
            }
            return DS;
        }



    }
}
