// Members of bllMarginMoney that its pieces call and no file of the source holds, written for this
// build from their callers.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace BLL
{
    public partial class bllMarginMoney
    {
        /// <summary>
        /// The trading session of the segments on the transaction date, as globalposmargincalc
        /// reads it: the lprcount of the firm's t_fobodbalance rows for the segment codes given
        /// and that due date; -1 when a row holds -1, else the last count read, 0 when none.
        /// </summary>
        private int getsegmentcodes(string tcNseexchange, string tcNsecurexchange, string tcMcxcurexchange, string tcMcxcapexchange, string tcNcdexexchange,
            string tcNmceexchange, string tcBsecurcode, string tcBsefexchange, string tcMcxcomexchange, string tcIcexexchange, string tcNsecomexchange,
            string tcBsecomexchange, DateTime tdTransactiondate, string tcNsecashexchange, string tcBsecashexchange)
        {
            List<string> codes = new[] { tcNseexchange, tcNsecurexchange, tcMcxcurexchange, tcMcxcapexchange, tcNcdexexchange, tcNmceexchange, tcBsecurcode,
                tcBsefexchange, tcMcxcomexchange, tcIcexexchange, tcNsecomexchange, tcBsecomexchange, tcNsecashexchange, tcBsecashexchange }
                .Where(c => !string.IsNullOrWhiteSpace(c)).ToList();
            if (codes.Count == 0)
                return 0;

            DataTable sessions = FoBodBalance("select distinct lprcount", codes, tdTransactiondate);
            int settlement = 0;
            foreach (DataRow row in sessions.Rows)
            {
                if (Convert.ToString(row["lprcount"]).Trim() == "-1")
                    return -1;
                settlement = Convert.ToInt32(row["lprcount"]);
            }
            return settlement;
        }

        /// <summary>The firm's t_fobodbalance rows of the segment codes on the due date, with the columns selected.</summary>
        private DataTable FoBodBalance(string select, List<string> codes, DateTime tdDuedate)
        {
            var db = DAL.DBConnection.GetDatabase(CurrUserObj);
            DbCommand cmd = db.GetSqlStringCommand(select + " from t_fobodbalance where ccode = :ccode and ccurcode in ("
                + string.Join(",", codes.Select((c, i) => ":code" + i)) + ") and dduedate = :dduedate");
            db.AddInParameter(cmd, "ccode", DbType.String, CurrUserObj.FirmNumber);
            for (int i = 0; i < codes.Count; i++)
                db.AddInParameter(cmd, "code" + i, DbType.String, codes[i]);
            db.AddInParameter(cmd, "dduedate", DbType.Date, tdDuedate.Date);
            DataSet ds = db.ExecuteDataSet(cmd);
            return ds.Tables.Count > 0 ? ds.Tables[0] : new DataTable();
        }
    }
}
