using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    /// <summary>
    /// The client bill's data layer, written for this build from its caller (no file holds it): whether a
    /// client is registered on an exchange, on the client and exchange tables the client UCC list joins.
    /// </summary>
    public class dalClientBill : DalDispose
    {
        readonly Model.modUser CurrUserObj;

        public dalClientBill(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        public bool CheckStockExchange(string tcClientcode, string tcExchange)
        {
            Database db = DBConnection.GetDatabase(CurrUserObj);
            using (DbCommand cmd = db.GetSqlStringCommand(
                "select count(*) from client c inner join clientexchange e on c.branchcode = e.excparent" +
                " inner join exchange m on m.excode = e.exccode where c.stakcode = :clientcode and exchange = :exchange"))
            {
                db.AddInParameter(cmd, "clientcode", DbType.String, tcClientcode);
                db.AddInParameter(cmd, "exchange", DbType.String, tcExchange);
                object count = db.ExecuteScalar(cmd);
                return count != null && count != DBNull.Value && Convert.ToInt32(count) > 0;
            }
        }
    }
}
