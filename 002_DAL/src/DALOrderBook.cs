using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    /// <summary>
    /// The order book's brokerage statement, which no file holds, written from its caller
    /// (BLLCrossMonth.getOrderDetailsBromStatement): it runs, on the customer database the host's
    /// configuration names (DALHelper.CUST_DB_NAME), the procedure of its own name with the
    /// caller's values as parameters, and hands back the rows of its cursor. The procedure's name
    /// is this build's convention.
    /// </summary>
    public static class DALOrderBook
    {
        public static DataSet GetOrderDetailsBromStatement(string UserName, string CYYYYMM, string CCLIENTCODE, int InsType, string CPAYIN, DateTime frmDate, DateTime toDate, string CFamilyCode, string CCLUSTERCODE, string CAREACODE, string CREGIONCODE, string CNATIONALCODE, string CBRANCHCODE)
        {
            Database loDatabase = DatabaseFactory.CreateDatabase(DALHelper.CUST_DB_NAME);
            DbCommand loCommand = loDatabase.GetStoredProcCommand("GetOrderDetailsBromStatement");
            loDatabase.AddInParameter(loCommand, "UserName", DbType.String, UserName);
            loDatabase.AddInParameter(loCommand, "CYYYYMM", DbType.String, CYYYYMM);
            loDatabase.AddInParameter(loCommand, "CCLIENTCODE", DbType.String, CCLIENTCODE);
            loDatabase.AddInParameter(loCommand, "InsType", DbType.Int32, InsType);
            loDatabase.AddInParameter(loCommand, "CPAYIN", DbType.String, CPAYIN);
            loDatabase.AddInParameter(loCommand, "frmDate", DbType.Date, frmDate);
            loDatabase.AddInParameter(loCommand, "toDate", DbType.Date, toDate);
            loDatabase.AddInParameter(loCommand, "CFamilyCode", DbType.String, CFamilyCode);
            loDatabase.AddInParameter(loCommand, "CCLUSTERCODE", DbType.String, CCLUSTERCODE);
            loDatabase.AddInParameter(loCommand, "CAREACODE", DbType.String, CAREACODE);
            loDatabase.AddInParameter(loCommand, "CREGIONCODE", DbType.String, CREGIONCODE);
            loDatabase.AddInParameter(loCommand, "CNATIONALCODE", DbType.String, CNATIONALCODE);
            loDatabase.AddInParameter(loCommand, "CBRANCHCODE", DbType.String, CBRANCHCODE);
            DBHelper.AddCursor(ref loCommand);
            return loDatabase.ExecuteDataSet(loCommand);
        }
    }
}
