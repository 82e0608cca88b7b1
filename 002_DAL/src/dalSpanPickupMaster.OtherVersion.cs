/*
 * Reads and writes span pickup master rows for the current user's firm, building Oracle SQL text
 * with the firm number and quoted values joined in. The constructor opens a connection on the
 * shared ldclasslibrary object pobjLD and also gets an Enterprise Library Database object. Reads
 * run through that Database object as one command with two cursors. Writes run on pobjLD.gcConn
 * inside one Oracle transaction. Every method that touches the connection calls
 * DBConnection.Kill(pobjLD) in its finally block, and none of them reopens it. Errors reach
 * callers either as an exception built from pobjLD.gcErrormessage or, for writes, as a returned
 * message string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Text;
using Oracle.ManagedDataAccess.Client;
using System.Linq;

namespace DAL
{
    public class dalSpanPickupMaster : DalDispose
    {
        /// <summary>
        /// Used by the read methods; writes go through pobjLD.gcConn instead.
        /// </summary>
        Database odb;
        private Model.modUser _CurrUserObj;
        /// <summary>
        /// Holds the connection opened in the constructor and the error text (gcErrormessage) that
        /// methods check after their work.
        /// </summary>
        Ldcommon.ldclasslibrary pobjLD = null;
        /// <summary>
        /// Overwritten by each method that checks pobjLD.gcErrormessage, so it only ever holds the
        /// most recent result.
        /// </summary>
        string vErrMsg = string.Empty;
        public dalSpanPickupMaster(Model.modUser vCurrUserObj)
        {
            pobjLD = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            odb = DBHelper.GetDatabase(this.CurrUserObj);
            // The returned string is not checked here; later methods look at pobjLD.gcErrormessage
            // instead.
            string ret = DBConnection.Initconnection(CurrUserObj, pobjLD, "");
        }

        private Model.modUser CurrUserObj
        {
            set { _CurrUserObj = value; }
            get { return _CurrUserObj; }
        }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a '...' literal, for example AB'C
        /// becomes AB''C; null stays null and concatenates as nothing.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Only builds the SQL text and does not run it. A non-empty tcmainstring is inserted as-is
        /// before the firm condition and joined to it with " and ". For example, CCODE like 'A%'
        /// gives "... where CCODE like 'A%' and FIRM_NUMBER='&lt;firm&gt;' order by CCODE". When
        /// tcmainstring is empty, WHERE is followed directly by the firm condition.
        /// </summary>
        public string SerachChargeCode(string tcmainstring)
        {
            string lcStr = string.Empty;
            lcStr += "SELECT CCODE,CNAME,CSHORTNAME,ACPERTGROUP,ACSPLMARGIN,nInitialMargin,nMTMMargin,NSPANCATEGORY, FIRM_NUMBER ";

            lcStr += "from " + LD.Constants.ServerDB + "Sp_Master where ";

            if (!string.IsNullOrEmpty(tcmainstring))
            {

                lcStr = lcStr + tcmainstring + " and ";

            }
            else
            {
                lcStr += " ";

            }
            lcStr = lcStr + "FIRM_NUMBER='" + CurrUserObj.FirmNumber + "' order by CCODE";

            return lcStr;

        }
        /// <summary>
        /// The work is done by a new ldclasslibrary, but pobjLD is passed in, so any error text
        /// lands in pobjLD.gcErrormessage and is raised as an exception.
        /// </summary>
        public DataSet GetExchangeDetails(int tnDatasessionid, int tnAngleselection)
        {
            DataSet ds1 = null;

            try
            {

                Ldcommon.ldclasslibrary LDAddlib = new Ldcommon.ldclasslibrary();
                ds1 = LDAddlib.getExchangemaster(tnDatasessionid, tnAngleselection, pobjLD);
                vErrMsg = pobjLD.gcErrormessage;
                if (ErrorHelper.HasError(vErrMsg)) throw new Exception(vErrMsg);
                return ds1;
            }
            finally
            {
                DBConnection.Kill(pobjLD);
            }
        }
        /// <summary>
        /// Runs one statement per SpanPickup, with the kind of statement chosen by UserAction, and
        /// commits only after the last one. Returns "" on success, or the exception message after a
        /// rollback. The history entry is written before the transaction begins, so it is recorded
        /// even when the write fails.
        /// </summary>
        public string AddUpdateDelOperation(List<Model.SpanPickup> _SpanData, string UserAction, string oldCCode)
        {
            string Str1 = "SpanPickupMaster" + " : " + UserAction;
            var lslocoString = "Span Pickup Master";
            var lnCscvNumber = 2290;
            new dalLDClassLibrary(CurrUserObj).OptionHistory(lslocoString, Str1, lnCscvNumber, "", "", "", 0, true, 1);

            string retStr = null;
            string Insertstringa = String.Empty;
            DataSet dsinsert = new DataSet();
            DbCommand dbc = null;
            OracleTransaction oraTrans = null;

            // The command and the transaction share the constructor's connection, so the
            // statements for every row commit or roll back together.
            oraTrans = pobjLD.gcConn.BeginTransaction();
            OracleCommand OracleCmd = pobjLD.gcConn.CreateCommand();
            OracleCmd.CommandType = CommandType.Text;
            OracleCmd.Transaction = oraTrans;

            int Polin = 0;
            int Polmm = 0;
            OracleCmd.BindByName = true;
            try
            {

                foreach (Model.SpanPickup _temp in _SpanData)
                {

                    // If UserAction matches no mode, Insertstringa keeps its previous value, which
                    // is empty on the first row, and that text is still executed.
                    if (UserAction == Constants.ADD_MODE)
                    {

                        // The model's boolean flags are written as 1 or 0.
                        if (_temp.nInitialMargin) Polin = 1; else Polin = 0;
                        if (_temp.nMTMMargin) Polmm = 1; else Polmm = 0;

                        Insertstringa = "INSERT INTO " + LD.Constants.ServerDB + "SPMASTER(Firm_Number, finYear, ccode, EXCHCODE, ";
                        Insertstringa = Insertstringa + "nInitialMargin, nMTMMargin, DTDATE) VALUES('" + CurrUserObj.FirmNumber + "', ";
                        // Takes the first four characters of FinancialYear. A shorter value throws
                        // ArgumentOutOfRangeException, which the catch below turns into the
                        // returned message.
                        Insertstringa = Insertstringa + "'" + CurrUserObj.FinancialYear.Substring(0, 4) + "', '" + SqlText(_temp.cChargeCode.Trim()) + "', '" + SqlText(_temp.EXCHCODE.Trim()) + "', " + Convert.ToInt16(Polin).ToString() + ", ";
                        // DTDATE is computed by the database at insert time and is not taken from
                        // the model.
                        Insertstringa = Insertstringa + Convert.ToInt16(Polmm).ToString() + ", LastDayofMonth(add_months(Sysdate,0)))";
                    }
                    else if (UserAction == Constants.UPDATE_MODE)
                    {

                        if (_temp.nInitialMargin) Polin = 1; else Polin = 0;
                        if (_temp.nMTMMargin) Polmm = 1; else Polmm = 0;

                        Insertstringa = "Update " + LD.Constants.ServerDB + "SPMASTER Set ";
                        Insertstringa = Insertstringa + "Firm_Number='" + CurrUserObj.FirmNumber + "', ";
                        Insertstringa = Insertstringa + "EXCHCODE='" + SqlText(_temp.EXCHCODE.Trim()) + "', ";
                        Insertstringa = Insertstringa + "ccode='" + SqlText(_temp.cChargeCode.Trim()) + "', ";
                        Insertstringa = Insertstringa + "nInitialMargin=" + Convert.ToInt16(Polin).ToString() + ", nMTMMargin=" + Convert.ToInt16(Polmm).ToString() + " ";
                        // The row is found by oldCCode, the code before the edit, while the SET
                        // clause writes the new code, so a charge code can be renamed. The same
                        // oldCCode applies to every item in the list.
                        Insertstringa = Insertstringa + "Where ccode='" + SqlText(oldCCode) + "' ";
                        Insertstringa = Insertstringa + "and EXCHCODE='" + SqlText(_temp.EXCHCODE.Trim()) + "' ";
                        Insertstringa = Insertstringa + "and Firm_Number='" + CurrUserObj.FirmNumber + "' ";
                    }
                    else if (UserAction == Constants.DELETE_MODE)
                    {

                        Insertstringa = "Delete from " + LD.Constants.ServerDB + "SPMASTER ";
                        Insertstringa = Insertstringa + "Where ccode='" + SqlText(_temp.cChargeCode.Trim()) + "' ";
                        Insertstringa = Insertstringa + "and Firm_Number='" + CurrUserObj.FirmNumber + "' ";
                        Insertstringa = Insertstringa + "and EXCHCODE='" + SqlText(_temp.EXCHCODE.Trim()) + "' ";
                    }

                    OracleCmd.CommandText = Insertstringa;
                    // The affected row count is not checked, so an update or delete that matches
                    // no row still counts as success.
                    int result1q = OracleCmd.ExecuteNonQuery();
                }

                oraTrans.Commit();
                OracleCmd.Dispose();
                OracleCmd = null;
                retStr = "";
            }
            catch (Exception ex)
            {
                retStr = ex.Message;
                // Errors from the rollback are swallowed so that the original exception message is
                // the one returned.
                try { oraTrans.Rollback(); } catch { }
                if (OracleCmd != null) OracleCmd.Dispose();
            }
            finally
            {
                if (!(dbc == null)) dbc.Dispose();
                DBConnection.Kill(pobjLD);
            }
            return retStr;

        }

        /// <summary>
        /// Builds two SELECTs and runs them as one command with the cursors cur1 and cur2. The
        /// second query always returns every row for the firm, ordered by CCODE. Count is always
        /// set to 0.
        /// </summary>
        public DataSet getSpanPickupMain(int? vRecordnumber, bool AllRecords, out int Count)
        {
            DataSet ds = new DataSet();
            DbCommand dbc = null;
            StringBuilder strBuilder = new StringBuilder();
            string qrystr = string.Empty;

            try
            {
                Count = 0;

                if (AllRecords)
                {
                    // With AllRecords, the first query returns every firm row plus a finYear
                    // column taken from the first four characters of FinancialYear.
                    strBuilder.Append("SELECT CCODE,CNAME,CSHORTNAME,ACPERTGROUP,ACSPLMARGIN,nInitialMargin, nMTMMargin,nspancategory, FIRM_NUMBER, '" + CurrUserObj.FinancialYear.Substring(0, 4) + "' finYear ");
                    strBuilder.Append("from ");
                    strBuilder.Append(LD.Constants.ServerDB + "Sp_Master where FIRM_NUMBER='" + CurrUserObj.FirmNumber + "'");

                    qrystr = strBuilder.ToString();
                }
                else
                {
                    strBuilder.Append("SELECT CCODE,CNAME,CSHORTNAME,ACPERTGROUP,ACSPLMARGIN,nInitialMargin, nMTMMargin,nspancategory ");
                    strBuilder.Append("from " + LD.Constants.ServerDB + "Sp_Master ");
                    strBuilder.Append("where FIRM_NUMBER='" + CurrUserObj.FirmNumber + "'");

                    if (!vRecordnumber.HasValue)
                    {
                        if (!AllRecords)
                        {
                            // rownum < 200 returns at most 199 rows.
                            strBuilder.Append(" AND rownum < 200");
                        }
                    }
                    else
                    {
                        // Paging skips the rowids of the first vRecordnumber firm rows and returns
                        // everything after them, with no upper limit. For example, 199 skips the
                        // 199 rows shown by the first page.
                        strBuilder.Append(" AND rowid NOT IN (SELECT rowid FROM " + LD.Constants.ServerDB + "Sp_Master where FIRM_NUMBER='" + CurrUserObj.FirmNumber + "' AND rownum <= " + vRecordnumber + ")");
                        qrystr = strBuilder.ToString();
                    }
                }

                qrystr = DBHelper.QueryCreator(new string[] { strBuilder.ToString(), "select CCODE,CNAME,CSHORTNAME,ACPERTGROUP,ACSPLMARGIN, nInitialMargin, nMTMMargin, nspancategory, FIRM_NUMBER from " + LD.Constants.ServerDB + "Sp_Master where FIRM_NUMBER='" + CurrUserObj.FirmNumber + "' order by CCODE" });
                dbc = odb.GetSqlStringCommand(qrystr);
                DBHelper.AddCursor(ref dbc, "cur1");
                DBHelper.AddCursor(ref dbc, "cur2");
                ds = odb.ExecuteDataSet(dbc);

                string lslocoString = "Span Pickup Master : View";
                var lnCscvNumber = 2290;
                // The history entry is written after the query runs, unlike in
                // AddUpdateDelOperation.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("Span Pickup History", lslocoString, lnCscvNumber, "", "", "", 0, true, 1);

                vErrMsg = pobjLD.gcErrormessage;
                if (ErrorHelper.HasError(vErrMsg)) throw new Exception(vErrMsg);
            }
            finally
            {
                if (!(dbc == null)) dbc.Dispose();
                DBConnection.Kill(pobjLD);
            }

            return ds;
        }

        /// <summary>
        /// Returns two result sets for the firm, filtered to one charge code when cChargeCode is
        /// not null. Only the first result set has the finYear column.
        /// </summary>
        public DataSet getSpanPickupData(string cChargeCode)
        {
            DataSet ds = new DataSet();
            DbCommand dbc = null;
            StringBuilder strBuilder = new StringBuilder();
            string qrystr = string.Empty;
            try
            {
                // The history label treats blank codes as "Get", but the filter below is skipped
                // only for null, so an empty or blank code still adds a ccode condition.
                var ret = "SpanPickupMaster" + " : " + (!string.IsNullOrWhiteSpace(cChargeCode) ? "Get Span Pickup" : "Get");
                new dalLDClassLibrary(CurrUserObj).OptionHistory("Span Pickup Master", ret, 2290, "", "", "", 0, true, 1);

                strBuilder.Append("SELECT CCODE,CNAME,CSHORTNAME,ACPERTGROUP,ACSPLMARGIN,nInitialMargin, nMTMMargin,nspancategory, FIRM_NUMBER, '" + CurrUserObj.FinancialYear.Substring(0, 4) + "' finYear ");
                strBuilder.Append("from ");
                strBuilder.Append(LD.Constants.ServerDB + "Sp_Master where FIRM_NUMBER='" + CurrUserObj.FirmNumber + "'");

                if (cChargeCode != null)
                {
                    // ORDER BY is added only when filtering, so the unfiltered first query has no
                    // ordering.
                    strBuilder.Append(" and ccode= '" + SqlText(cChargeCode) + "'" + " order by CCODE");
                    qrystr = strBuilder.ToString();
                }

                qrystr = DBHelper.QueryCreator(new string[] { strBuilder.ToString(), "select CCODE,CNAME,CSHORTNAME,ACPERTGROUP,ACSPLMARGIN, nInitialMargin, nMTMMargin, nspancategory, FIRM_NUMBER from " + LD.Constants.ServerDB + "Sp_Master where FIRM_NUMBER='" + CurrUserObj.FirmNumber + "'" + (cChargeCode != null ? " and ccode='" + SqlText(cChargeCode) + "'" : "") + " order by CCODE" });
                dbc = odb.GetSqlStringCommand(qrystr);
                DBHelper.AddCursor(ref dbc, "cur1");
                DBHelper.AddCursor(ref dbc, "cur2");
                ds = odb.ExecuteDataSet(dbc);

                vErrMsg = pobjLD.gcErrormessage;
                if (ErrorHelper.HasError(vErrMsg)) throw new Exception(vErrMsg);
            }
            finally
            {
                if (!(dbc == null)) dbc.Dispose();
                DBConnection.Kill(pobjLD);
            }

            return ds;
        }
    }
}
