/*
 * Supports a delete-day operation. One method lists the lot numbers found in a date range, adding
 * exchange and product codes for positions, and the other runs the deleting stored procedure. Both
 * write an option-history entry through dalLDClassLibrary before touching data, so a log entry
 * exists even if the later step fails. The database handle comes from the user object held in
 * CurrUserObj.
 */
using System;
using System.Data;
using System.Data.Common;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlClient;
using Ldcommon;

namespace DAL
{
    public partial class dalDeleteDayData
    {
        #region Declaration

        modUser currUserObj;
        private Database genDB;

        private modUser CurrUserObj
        {
            get { return currUserObj; }
            set { currUserObj = value; }
        }

        #endregion

        #region constructor
        //* Function Name; dalDeleteDayData
        //* Created Date; 02-05-2013
        public dalDeleteDayData(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
            genDB = DBHelper.GetDatabase(CurrUserObj);
        }
        #endregion

        //* Function Name;getDeleteDayData
        //* Return Value;DataTable
        //* Created Date;07/07/2013
        public DataTable getDeleteDayData(DateTime tdstartdate, DateTime tdenddate,string tcFormOption,string tcFirmnumber)
        {
            DataSet dstemp = new DataSet();
            DbCommand oDbCommand1 = null;
	    try
            {
                string strhistory = "";
                // The history text uses dd/MM/yyyy, while the query below uses dd/MMM/yyyy inside
                // CONVERT. The month abbreviation from dd/MMM/yyyy follows the current culture.
                strhistory = "From Date " + tdstartdate.ToString("dd/MM/yyyy") + " To Date " + tdenddate.ToString("dd/MM/yyyy");
                new dalLDClassLibrary(CurrUserObj).OptionHistory("1", strhistory, 797, "NEW", "", "", 0, true);
                string strdtfrom,strdtto;
                strdtfrom = tdstartdate.ToString("dd/MMM/yyyy");
                strdtto = tdenddate.ToString("dd/MMM/yyyy");

                string strsql = "";
                // The union has three parts, marked in column p. B covers every distinct lot
                // number in clientbalance regardless of date. L covers lot numbers with
                // transactions in the range. P covers position lots, with exchange and product
                // codes, whose sauda date falls in the range. Every row repeats the range as
                // tstart and tend.
                strsql = "SELECT DISTINCT (minlotnumber) a ,NULL b,NULL c, CONVERT(DATETIME, '" + strdtfrom + "') tstart,  CONVERT(DATETIME, '" + strdtto + "')tend, 'B' p FROM clientbalance";
                // All firmnumber placeholders share one name, so the single parameter added later
                // supplies them all.
                strsql = strsql + " WHERE FIRMNUMBER = " + genDB.BuildParameterName("firmnumber") + "";
                strsql = strsql + " UNION";
                strsql = strsql + " SELECT DISTINCT (minlotnumber)a ,NULL b,NULL c,  CONVERT(DATETIME, '" + strdtfrom + "') tstart,  CONVERT(DATETIME, '" + strdtto + "')tend,'L' p FROM transactionledger";
                strsql = strsql + " WHERE TRANSACTIONDATE >= CONVERT (DATETIME, '" + strdtfrom + "')";
                strsql = strsql + " AND TRANSACTIONDATE <= CONVERT (DATETIME, '" + strdtto + "') AND FIRMNUMBER = " + genDB.BuildParameterName("firmnumber") + "";
                strsql = strsql + " UNION";
                strsql = strsql + " SELECT MINLOTNUMBER a,EXCHCODE b,PL.PRODCODE C,CONVERT(DATETIME,'" + strdtfrom + "') tstart,CONVERT(DATETIME,'" + strdtto + "')tend,'P'p";
                strsql = strsql + " FROM POSITIONLEDGER PL, EXCHPRODMASTER E";
                strsql = strsql + " WHERE PL.FIRMNUMBER = E.FIRMNUMBER AND PL.PRODCODE =  E.PRODCODE AND PL.FIRMNUMBER = " + genDB.BuildParameterName("firmnumber") + ""; 
                strsql = strsql + " AND SAUDADATE >= CONVERT (DATETIME, '" + strdtfrom + "')";
                strsql = strsql + " AND SAUDADATE <= CONVERT (DATETIME, '" + strdtto + "')";
                // DL adds nothing. DLN adds a GROUP BY and HAVING that attach to the last SELECT,
                // keeping only position lots whose buy minus sell balance sums to zero: buy 100
                // and sell 100 is kept, buy 100 and sell 40 is dropped. DLN also adds ORDER BY 1
                // over the whole union. Any other option behaves like DL.
                if (tcFormOption == "DL")
                {
                    strsql = strsql + "";
                }
                else if (tcFormOption == "DLN")
                {
                    strsql = strsql + " GROUP BY MINLOTNUMBER,EXCHCODE,PL.PRODCODE HAVING SUM(BUYBALANCE-SELLBALANCE) = 0 ORDER BY 1";
                }
                strsql = strsql + "";
                oDbCommand1 = genDB.GetSqlStringCommand(strsql);
                // The firm number bound here is the caller's tcFirmnumber, not the one on
                // CurrUserObj.
                genDB.AddInParameter(oDbCommand1, "firmnumber", System.Data.DbType.String, tcFirmnumber);
                DBHelper.AddCursor(ref oDbCommand1, "CurQueryResults");
                dstemp = genDB.ExecuteDataSet(oDbCommand1);
            }
            finally { if (oDbCommand1 != null) oDbCommand1.Dispose(); }
            return dstemp.Tables[0];
        }
        //* Function Name;ExProcDeleteDayData
        //* Return Value;String
        //* Created Date;23/07/2013
        public string ExProcDeleteDayData(tblDeleteDay objDeletedayParam, DateTime tdStartDate, string TerminalNo, string TranType)
        {
            string lcErrorMessage = null;
            // The handle is refreshed from the user before each run.
            genDB = DBHelper.GetDatabase(CurrUserObj);
            DbCommand cmd = null;
            try
            {
                string strhistory = "";
                strhistory = "Start-Date " + tdStartDate.ToString("dd/MM/yyyy") + " IPAddress" + Convert.ToString(TerminalNo);
                new dalLDClassLibrary(CurrUserObj).OptionHistory("1", strhistory, 797, "NEW", "", "", 0, true);

                cmd = genDB.GetStoredProcCommand("PROC_DELETEDAYNEW");
                genDB.AddInParameter(cmd, "firmnumber", System.Data.DbType.String, CurrUserObj.FirmNumber);
                genDB.AddInParameter(cmd, "pcYear", System.Data.DbType.String, CurrUserObj.FinancialYear);
                genDB.AddInParameter(cmd, "lcExch", System.Data.DbType.String, objDeletedayParam._EXCHCODE);
                genDB.AddInParameter(cmd, "lcGroupName", System.Data.DbType.String, objDeletedayParam._GROUPNAME);
                // The group code is padded to at least two characters, so "A" becomes "A ". A null
                // code throws here and comes back as an error message.
                genDB.AddInParameter(cmd, "lcValaccCd", System.Data.DbType.String, objDeletedayParam._GROUPCODE.PadRight(2, ' '));
                genDB.AddInParameter(cmd, "lnvalLan", System.Data.DbType.Int32, objDeletedayParam._VALLAN);
                genDB.AddInParameter(cmd, "lnsetlvalLan", System.Data.DbType.Int32, objDeletedayParam._SETTLEVALLAN);
                genDB.AddInParameter(cmd, "StartDate", System.Data.DbType.Date, tdStartDate);
                genDB.AddInParameter(cmd, "pcPC", System.Data.DbType.String, TerminalNo);
                genDB.AddInParameter(cmd, "pcOPTION", System.Data.DbType.String, TranType);
                // The NOFROM parameter is always sent as ALL.
                genDB.AddInParameter(cmd, "pcNOFROM", System.Data.DbType.String, "ALL");
                genDB.ExecuteNonQuery(cmd);
                lcErrorMessage = "SUCCESS";
            }
            catch (Exception ex)
            {
                // Failures inside the try are returned as text starting with "Error in deleteday"
                // instead of being thrown, so callers must compare the result with "SUCCESS".
                lcErrorMessage = "Error in deleteday " + ex.Message;
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
           
            return lcErrorMessage;
        }
    } 
}
