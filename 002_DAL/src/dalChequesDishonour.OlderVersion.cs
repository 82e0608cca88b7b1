/*
 * Two report lookups that log an option-history entry, call a report component with _UserObj and
 * hand back the table it returns. GetChequeDishonourDet chooses its history entry by whether a
 * client code was given, then passes the dates and code through to Cqprint. GetManualSpanJVDet
 * logs a fixed entry and reads an account code from OMCONTROLP. It then turns the Operation and
 * segment flag into a numeric setting for ExchangeSpandebit. Both methods store their result in
 * _dtBase and the component's message in gcErrorMessage, so these fields keep the latest call's
 * values. DBConnection.Kill runs in a finally block on every exit path.
 */
#region
using Ldcommon;
using System;
using Model;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Linq;



#endregion

namespace DAL
{
    /// <summary>
    /// Each public method follows the same order. It records an option history entry, calls a
    /// report component with the shared _UserObj, and turns a non-empty _UserObj.gcErrormessage into
    /// an exception.
    /// </summary>
    public partial class dalChequesDishonour
    {
        #region Variables

        /// <summary>
        /// Stays null until GetManualSpanJVDet fetches the user's database through
        /// DBHelper.GetDatabase.
        /// </summary>
        Database _db = null;

        /// <summary>
        /// Holds a copy of _UserObj.gcErrormessage, taken after each component call and before the
        /// error check.
        /// </summary>
        string gcErrorMessage = string.Empty;
        /// <summary>
        /// Shared result field: each method overwrites it and returns it, so a second call replaces
        /// the table from the first.
        /// </summary>
        DataTable _dtBase = new DataTable();

        #endregion

        #region Properties


        #endregion

        #region Constructor


        #endregion

        #region Public Functions

        #region GetChequeDishonourDet

        /// <summary>
        /// function for getting cheque dishonour details
        /// </summary>
        /// <param name="tdStartDate"></param>
        /// <param name="tdEndDate"></param>
        /// <param name="tcClientcode"></param>
        /// <returns></returns>
        public DataTable GetChequeDishonourDet(
            DateTime tdStartDate,
            DateTime tdEndDate,
            string tcClientcode)
        {

            // There is no catch block, so any exception from history logging, the component or the
            // error check propagates after the finally block runs.
            try
            {
                // A non-blank client code selects the client-wise history entry with the code in
                // its input value; a null, empty or whitespace code falls back to the date-range
                // entry.
                if (!string.IsNullOrWhiteSpace(tcClientcode))
                {
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(
                        "Chequedishonour.cs",
                        "Chequedishonour(" + tcClientcode,
                        2775, "5.5.11");

                }
                else
                {
                    // Produces "(start:end:)", with both dates in dd-MMM-yyyy form and an empty
                    // third field.
                    string tcInputvalue = "(" + tdStartDate.ToString("dd-MMM-yyyy")
                        + ":" + tdEndDate.ToString("dd-MMM-yyyy")
                        + ":" + ")";

                    string tcMessage = "Chequedishonour.cs";
                    int tnMessageno = 1195;

                    new dalLDClassLibrary(CurrUserObj).OptionHistory(
                        tcMessage,
                        tcInputvalue,
                         tnMessageno,
                        "5.5.11");

                }

                // The component receives the date range and the client code whichever history
                // branch ran.
                chequeprint.Cqprint _oCheque = new chequeprint.Cqprint();
                _dtBase = _oCheque.Chequedishonour(_UserObj, tdStartDate, tdEndDate, tcClientcode);

                // The message must be read right after the call, because _UserObj carries only the
                // latest component's message.
                gcErrorMessage = _UserObj.gcErrormessage;

                if (ErrorHelper.HasError(gcErrorMessage))
                {
                    throw new Exception(gcErrorMessage);
                }
            }
            finally
            {
                // Runs on both the success and the failure path, after the error check has had a
                // chance to throw.
                DBConnection.Kill(_UserObj);
            }

            // Reached only when no exception was thrown, so the caller never gets a table
            // alongside an error.
            return _dtBase;
        }


        #endregion

        #region GetVarMarginDetails



        #endregion

        #region GetManualSpanJVDet

        /// <summary>
        /// function for getting manual span jv details
        /// </summary>
        /// <param name="tdStartDate"></param>
        /// <param name="tdEndDate"></param>
        /// <param name="cSegmentPermitted"></param>
        /// <returns></returns>
        public DataTable GetManualSpanJVDet(string tcExchane,
           string Operation,
            DateTime tdStartDate,
            DateTime tdEndDate,
            string cSegmentPermitted
            )
        {
            // As in the other method, failures propagate after the finally block; there is no
            // catch.
            try
            {

                // Unlike the cheque entry, the third field is the fixed text "20", giving
                // "(start:end:20)".
                string tcInputvalue = "(" + tdStartDate.ToString("dd-MMM-yyyy")
                + ":" + tdEndDate.ToString("dd-MMM-yyyy")
                + ":" + "20" + ")";

                string tcMessage = "EXCHANGEMARGIN.cs";
                int tnMessageno = 2619;

                new dalLDClassLibrary(CurrUserObj).OptionHistory(
                    tcMessage,
                    tcInputvalue,
                    tnMessageno,
                    "5.5.11");

                string sqlstr = String.Empty;
                int cChkAc = 0;

                DataSet dsLoanledger = new DataSet();
                DbCommand cmdSelectLoanledger = null;

                DataTable dtMarginAcc;

                // Reads the trimmed ACCODE of segment 'M' rows from the most recent tpassigndate
                // in OMCONTROLP.
                sqlstr = @" SELECT trim(ACCODE)Accode
                            FROM   OMCONTROLP
                            WHERE  tpassigndate = (SELECT MAX(tpassigndate)FROM omcontrolp)
                            AND SEGMENT = 'M'";

                sqlstr += @" AND tpconsider = 1";
                sqlstr = sqlstr + @" AND ( EFFFROMDT <= TO_DATE ('" + _UserObj.gcFirmnumber + "','dd/MM/yyyy'))";

                // The command is built on the database object for the current user, and
                // DBHelper.AddCursor adds a cursor to it before the command runs.
                _db = DBHelper.GetDatabase(CurrUserObj);
                cmdSelectLoanledger = _db.GetSqlStringCommand(sqlstr);
                DBHelper.AddCursor(ref cmdSelectLoanledger);
                dsLoanledger = _db.ExecuteDataSet(cmdSelectLoanledger);

                // Indexing Tables[0] assumes the command returned at least one table.
                dtMarginAcc = dsLoanledger.Tables[0];

                if (dtMarginAcc != null && dtMarginAcc.Rows.Count > 0)
                {
                    // Only the first row counts. Convert.ToInt16 throws if the code is not numeric
                    // or falls outside the Int16 range, and an empty result leaves the value at 0.
                    cChkAc = Convert.ToInt16(dtMarginAcc.Rows[0]["Accode"]);
                }


                spanmargin.exchangemargin _objshare = new spanmargin.exchangemargin();

                #region Check parameters

                // The default of 1 covers any Operation/segment pair not listed below. For
                // example, "NSE" with "Y" gives 3 and "BSE" with "C" gives 14. The first matching
                // branch wins.
                int tncChkSeg = 1;

                if ((Operation == "BSE") && (cSegmentPermitted == "Y"))
                    tncChkSeg = 2;

                else if ((Operation == "NSE") && (cSegmentPermitted == "Y"))
                    tncChkSeg = 3;

                else if ((Operation == "NSX") && (cSegmentPermitted == "Y"))
                    tncChkSeg = 4;

                else if ((Operation == "BOTH") && (cSegmentPermitted == "Y"))
                    tncChkSeg = 5;

                else if ((Operation == "NSDXTPO") && (cSegmentPermitted == "Y"))
                    tncChkSeg = 6;

                else if ((Operation == "NCDEX") && (cSegmentPermitted == "Y"))
                    tncChkSeg = 7;

                else if ((Operation == "MCX") && (cSegmentPermitted == "Y"))
                    tncChkSeg = 8;

                else if ((Operation == "NEBOS") && (cSegmentPermitted == "Y"))
                    tncChkSeg = 9;

                else if ((Operation == "NMCXPO") && (cSegmentPermitted == "Y"))
                    tncChkSeg = 10;

                else if ((Operation == "MCXPO") && (cSegmentPermitted == "Y"))
                    tncChkSeg = 11;

                else if ((Operation == "BOTH") && (cSegmentPermitted == "Y"))
                    tncChkSeg = 12;

                else if ((Operation == "BOTH") && (cSegmentPermitted == "C"))
                    tncChkSeg = 13;

                else if ((Operation == "BSE") && (cSegmentPermitted == "C"))
                    tncChkSeg = 14;

                #endregion



                // The numeric setting, the date range and the exchange name go to the span debit
                // component, which reports failure through _UserObj.gcErrormessage.
                _dtBase = _objshare.ExchangeSpandebit(tdStartDate, tdEndDate, tncChkSeg, _UserObj, tcExchane);

                gcErrorMessage = _UserObj.gcErrormessage;

                if (ErrorHelper.HasError(gcErrorMessage))
                {
                    throw new Exception(gcErrorMessage);
                }

            }
            finally
            {
                DBConnection.Kill(_UserObj);
            }

            return _dtBase;
        }


        #endregion

        #region


        #endregion

        #region GetClientPldgeDetails 



        #endregion

        #region ExportExcPledgeScrip





        #endregion

        #region



        #endregion

        #endregion


    }
}
