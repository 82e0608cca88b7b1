// Members of bllMarginMoney that its pieces call and no file of the source holds, written for this
// build from their callers; the procedure FOCalculator runs and its parameters are not in the source.
using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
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

        /// <summary>
        /// Gathers the F&amp;O balance of the run (its first part, beside the CSV loader): the firm's
        /// t_fobodbalance rows of the exchange codes given, due on the transaction date. Both
        /// events are set when it ends, also when it fails, so the run never waits for ever.
        /// </summary>
        private void CollectionHel(string tcBackend, string tcNsefocode, string tcMcxcurcode, string tcNsecurcode, string tcBsefocode, string tcMcxfocode,
            string tcBsecurcode, string tcMcxcomexchange, string tcNcdexcomexchange, string tcNmceexchange, string tcIcexexchangecode, string tcBsecomexchange,
            string tcNsecomexchange, string tcBsecashexchange, string tcNsecashexchange, int tnDatasessionid, DateTime tdTransactiondate,
            ref AutoResetEvent[] GetArg, string tcFilepath, ref DataTable toFoBodBalance)
        {
            try
            {
                List<string> codes = new[] { tcNsefocode, tcMcxcurcode, tcNsecurcode, tcBsefocode, tcMcxfocode, tcBsecurcode, tcMcxcomexchange, tcNcdexcomexchange,
                    tcNmceexchange, tcIcexexchangecode, tcBsecomexchange, tcNsecomexchange, tcBsecashexchange, tcNsecashexchange }
                    .Where(c => !string.IsNullOrWhiteSpace(c)).ToList();
                if (codes.Count > 0)
                    toFoBodBalance = FoBodBalance("select *", codes, tdTransactiondate);
            }
            finally
            {
                GetArg[0].Set();
                GetArg[1].Set();
            }
        }

        /// <summary>
        /// The run's calculation: hands the F&amp;O balance, the collected tables and the margin
        /// file's tables (in that order in the list), each as XML with its schema, to the
        /// database procedure FOCalculator, which works out the margins.
        /// </summary>
        private void FOCalculator(List<object> toData)
        {
            DataTable balance = (DataTable)toData[0];
            DataSet collection = (DataSet)toData[1];
            DataSet marginFile = (DataSet)toData[2];
            var db = DAL.DBConnection.GetDatabase(CurrUserObj);
            DbCommand cmd = db.GetStoredProcCommand("FOCalculator");
            db.AddInParameter(cmd, "tcFobodbalance", DbType.String, Xml(w => balance.WriteXml(w, XmlWriteMode.WriteSchema)));
            db.AddInParameter(cmd, "tcCollection", DbType.String, Xml(w => collection.WriteXml(w, XmlWriteMode.WriteSchema)));
            db.AddInParameter(cmd, "tcMarginfile", DbType.String, Xml(w => marginFile.WriteXml(w, XmlWriteMode.WriteSchema)));
            db.ExecuteNonQuery(cmd);
        }

        private static string Xml(Action<StringWriter> write)
        {
            using (StringWriter writer = new StringWriter())
            {
                write(writer);
                return writer.ToString();
            }
        }

        /// <summary>Releases a worker of the run once it has ended, logging the error it ended with, if any.</summary>
        private void MySubAsyncCompletedHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e != null && e.Error != null)
                bllBase.WriteLog("Span Binary Formatter :: globalposmargincalc", e.Error.Message, "Exceptions", true, true);
            (sender as BackgroundWorker).Dispose();
        }
    }
}
