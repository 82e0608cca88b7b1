using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using A;

namespace DAL
{
    public partial class dalDeleteDayData : DalDispose
    {
        private Database DB;

        private Model.modUser CurrUserObj { get; set; }


        public dalDeleteDayData(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            DB = DBHelper.GetDatabase(CurrUserObj);
        }
        public DataTable getDeleteDayData(DateTime tdstartdate, DateTime tdenddate, string tcFormOption, string tcFirmnumber)
        {
            DataSet ds = new DataSet();
            DbCommand dbCMD = null;

            try
            {
                string tcClientparam = APIConstants.c26 + tdstartdate.ToString(APIConstants.c27) + APIConstants.c28 + tdenddate.ToString(APIConstants.c27) + APIConstants.c29;
                dalLDClassLibrary objClsLib = new dalLDClassLibrary(CurrUserObj);
                objClsLib.OptionHistory(APIConstants.c30, tcClientparam, 797, APIConstants.c31, "", "", 0, true, 1);
                string tcStartdate = tdstartdate.ToString(APIConstants.c32);
                string tcEndDate = tdenddate.ToString(APIConstants.c32);

                string lcSQL = APIConstants.c33;
                lcSQL = lcSQL + APIConstants.c34;
                lcSQL = lcSQL + APIConstants.c35;
                lcSQL = lcSQL + APIConstants.c36;
                lcSQL = lcSQL + APIConstants.c37 + tcStartdate + APIConstants.c3;
                lcSQL = lcSQL + APIConstants.c38 + tcEndDate + APIConstants.c3;
                lcSQL = lcSQL + APIConstants.c8 + tcFirmnumber + APIConstants.c6;
                lcSQL = lcSQL + APIConstants.c39;
                lcSQL = lcSQL + APIConstants.c40;
                lcSQL = lcSQL + APIConstants.c41;
                lcSQL = lcSQL + APIConstants.c42;
                lcSQL = lcSQL + APIConstants.c43;

                if (tcFormOption == APIConstants.c44)
                {
                    lcSQL = lcSQL + APIConstants.c45;
                }
                else if (tcFormOption == APIConstants.c46)
                {
                    lcSQL = lcSQL + APIConstants.c47;
                }

                lcSQL = lcSQL + APIConstants.c48;

                dbCMD = DB.GetSqlStringCommand(lcSQL);
                DBHelper.AddCursor(ref dbCMD, APIConstants.c49);
                ds = DB.ExecuteDataSet(dbCMD);
            }
            finally
            {
                if (dbCMD != null) dbCMD.Dispose();
            }
            return ds.Tables[0];
        }


        public string ExProcDeleteDayData(Model.tblDeleteDay objDeletedayParam, DateTime tdStartDate, string TerminalNo, string TranType)
        {
            string lcErrMsg = null;
            DB = DBHelper.GetDatabase(CurrUserObj);
            DbCommand dbCMD = null;
            try
            {
                string tcClientparam = APIConstants.c26 + tdStartDate.ToString(APIConstants.c27) + APIConstants.c50 + Convert.ToString(TerminalNo) + APIConstants.c51;
                dalLDClassLibrary objClsLib = new dalLDClassLibrary(CurrUserObj);
                objClsLib.OptionHistory(APIConstants.c30, tcClientparam, 797, APIConstants.c31, "", "", 0, true, 1);
                dbCMD = DB.GetStoredProcCommand(APIConstants.c52);
                DB.AddInParameter(dbCMD, APIConstants.c53, DbType.String, CurrUserObj.FirmNumber);
                DB.AddInParameter(dbCMD, APIConstants.c54, DbType.String, CurrUserObj.FinancialYear);
                DB.AddInParameter(dbCMD, APIConstants.c55, DbType.String, objDeletedayParam._EXCHCODE);
                DB.AddInParameter(dbCMD, APIConstants.c56, DbType.String, objDeletedayParam._GROUPNAME);
                DB.AddInParameter(dbCMD, APIConstants.c57, DbType.String, objDeletedayParam._GROUPCODE.PadRight(2, ' '));
                DB.AddInParameter(dbCMD, APIConstants.c58, DbType.Int32, objDeletedayParam._VALLAN);
                DB.AddInParameter(dbCMD, APIConstants.c59, DbType.Int32, objDeletedayParam._SETTLEVALLAN);
                DB.AddInParameter(dbCMD, APIConstants.c60, DbType.Date, tdStartDate);
                DB.AddInParameter(dbCMD, APIConstants.c61, DbType.String, TerminalNo);
                DB.AddInParameter(dbCMD, APIConstants.c62, DbType.String, TranType);
                DB.AddInParameter(dbCMD, APIConstants.c63, DbType.String, APIConstants.c64);

                int retValue = DB.ExecuteNonQuery(dbCMD);
                lcErrMsg = APIConstants.c65;
            }
            catch (Exception ex)
            {
                lcErrMsg = APIConstants.c66 + ex.Message;
            }
            finally
            {
                if (dbCMD != null)
                {
                    dbCMD.Dispose();
                }
            }
            return lcErrMsg;
        }
    }
}
