/*
 * Wraps contract-report routines of exchangecontract for an institutional summary screen, and can
 * first run database procedures that refresh turnover and bill data. Every method follows the same
 * pattern: create an exchangecontract, pass it CurrLdObj and the caller's filters, then read
 * CurrLdObj.gcErrormessage and throw if ErrorHelper.HasError reports an error. A finally block
 * then hands CurrLdObj to DBConnection.Kill, whether the call returned or threw. GetScripcode,
 * GetInstFamily and GetInstClient all call getInstsumfilter and differ only in the part number
 * they pass. Boolean results are returned to callers as strings.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using SharedComponents;
using System.Data.Common;
using Ldcommon;
using Model;
using contract;



namespace DAL
{
    #region Derivatives Class

    /// <summary>
    /// This class handles all the database functionalities for different derivatives related activities
    /// </summary>
    public partial class dalInstitutionalsummary
    {
        #region dalarbitrageContracts

        /// <summary>
        /// Builds the institutional contract summary DataSet. When tnRunTurnbrokonrefresh is 1, it
        /// first runs the refresh procedures. It then logs an option-history entry and calls either
        /// the cash or the derivative contract routine, depending on tcOptionname.
        /// </summary>
        public DataSet GetInstitutionalsummary(string tcExchangecode,
                string tcBooktype,
                int tnSettlement,
                string tcClientfilter,
                DateTime tdTransactiondate,
                int tnPrintbouncecontract,
                int tnOnlyfailures,
                bool tlContbillcombile,
                string tcExchoperation,
                string tcScripfilter,
                int tnSortorder,
                int tnEntirecontract,
                int tnstartcontractno,
                int tnEndcontractno,
                int tnIgnoresubbrok,
                int tnIgnoreeconfirm, int tnIgnorefamily, string tcSaudatype, string tcOptionname, int tnTurnoverautorein, int tnRunTurnbrokonrefresh, string tcBooktypecode, int tnManualoverride)
        {


            // There is no catch block, so any exception reaches the caller. The finally block
            // still releases CurrLdObj on every path.
            try
            {
                DataSet loCashcontract = null;
                // The same fixed part value of 2 is passed to both contract routines below.
                int tnPart = 2;

                // Both stored procedures run only on a refresh request. Any other value, 0
                // included, skips straight to the report.
                if (tnRunTurnbrokonrefresh == 1)
                {
                    // proc_autorein needs both flags set to 1. proc_billautorein below needs only
                    // the refresh flag.
                    if (tnTurnoverautorein == 1)
                    {
                        DbCommand oCmd = CurrDatabase.GetStoredProcCommand("proc_autorein");

                        CurrDatabase.AddInParameter(oCmd, "pcFirmnumber", DbType.String, CurrLdObj.gcFirmnumber);
                        CurrDatabase.AddInParameter(oCmd, "pcLdYear", DbType.String, CurrLdObj.gcFinancialyear);
                        // The exchange code goes to this procedure unchanged, unlike the trimmed
                        // and padded value sent to proc_billautorein.
                        CurrDatabase.AddInParameter(oCmd, "pcExchgroup", DbType.String, tcExchangecode);
                        CurrDatabase.AddInParameter(oCmd, "pcBooktype", DbType.String, tcBooktype);
                        CurrDatabase.AddInParameter(oCmd, "pnSettno", DbType.Int32, tnSettlement);
                        // Narration numbers are fixed at 0. Every broker and master-broker
                        // parameter, including the start and end bounds, gets the same fixed
                        // twelve-character string.
                        CurrDatabase.AddInParameter(oCmd, "pnNarrationno ", DbType.Int32, 0);
                        CurrDatabase.AddInParameter(oCmd, "pcBroker ", DbType.String, "ZZZZZZZZZZZZ");
                        CurrDatabase.AddInParameter(oCmd, "pcMasterbroker ", DbType.String, "ZZZZZZZZZZZZ");
                        CurrDatabase.AddInParameter(oCmd, "pnStartNarration ", DbType.Int32, 0);
                        CurrDatabase.AddInParameter(oCmd, "pcStartbroker ", DbType.String, "ZZZZZZZZZZZZ");
                        CurrDatabase.AddInParameter(oCmd, "pcStartmasterbroker ", DbType.String, "ZZZZZZZZZZZZ");
                        CurrDatabase.AddInParameter(oCmd, "pnEndnarration ", DbType.Int32, 0);
                        CurrDatabase.AddInParameter(oCmd, "pcEndbroker", DbType.String, "ZZZZZZZZZZZZ");
                        CurrDatabase.AddInParameter(oCmd, "pcEndmasterbroker", DbType.String, "ZZZZZZZZZZZZ");
                        // A database error here surfaces as an exception. In that case
                        // proc_billautorein and the report are skipped, but the finally block
                        // still runs.
                        int cntcashlist = CurrDatabase.ExecuteNonQuery(oCmd);
                    }

                    // This procedure runs on every refresh, even when proc_autorein was skipped.
                    DbCommand oCommand = CurrDatabase.GetStoredProcCommand("proc_billautorein");
                    CurrDatabase.AddInParameter(oCommand, "pcFirmnumber", DbType.String, CurrLdObj.gcFirmnumber);
                    CurrDatabase.AddInParameter(oCommand, "pcLdYear", DbType.String, CurrLdObj.gcFinancialyear);
                    // Trims the code and then pads it on the right to four characters: " FO"
                    // becomes "FO  ". A code longer than four characters after trimming is passed
                    // without truncation.
                    CurrDatabase.AddInParameter(oCommand, "pcExchgroup", DbType.String, tcExchangecode.Trim().PadRight(4, ' '));
                    // pcExchange receives the book-type code, not the exchange code.
                    CurrDatabase.AddInParameter(oCommand, "pcExchange", DbType.String, tcBooktypecode);
                    CurrDatabase.AddInParameter(oCommand, "pcBooktype", DbType.String, tcBooktype);
                    CurrDatabase.AddInParameter(oCommand, "pnSettno", DbType.Int32, tnSettlement);
                    CurrDatabase.AddInParameter(oCommand, "pdTrandate", DbType.Date, tdTransactiondate);
                    CurrDatabase.AddInParameter(oCommand, "pnNarrationno", DbType.Int32, 0);
                    CurrDatabase.AddInParameter(oCommand, "pnContractno", DbType.Int32, 0);
                    // The caller controls only the manual-override flag. pnAutore_push is always
                    // 1.
                    CurrDatabase.AddInParameter(oCommand, "pnManualoverride", DbType.Int32, tnManualoverride);
                    CurrDatabase.AddInParameter(oCommand, "pnAutore_push", DbType.Int32, 1);
                    CurrDatabase.AddInParameter(oCommand, "pnNarrationno ", DbType.Int32, 0);
                    CurrDatabase.AddInParameter(oCommand, "pcBroker ", DbType.String, "ZZZZZZZZZZZZ");
                    CurrDatabase.AddInParameter(oCommand, "pcMasterbroker ", DbType.String, "ZZZZZZZZZZZZ");
                    CurrDatabase.AddInParameter(oCommand, "pnStartNarration ", DbType.Int32, 0);
                    CurrDatabase.AddInParameter(oCommand, "pcStartbroker ", DbType.String, "ZZZZZZZZZZZZ");
                    CurrDatabase.AddInParameter(oCommand, "pcStartmasterbroker ", DbType.String, "ZZZZZZZZZZZZ");

                    CurrDatabase.AddInParameter(oCommand, "pnEndnarration ", DbType.Int32, 0);
                    CurrDatabase.AddInParameter(oCommand, "pcEndbroker", DbType.String, "ZZZZZZZZZZZZ");
                    CurrDatabase.AddInParameter(oCommand, "pcEndmasterbroker", DbType.String, "ZZZZZZZZZZZZ");
                    // The turnover-bill and run-contract-turnover switches are fixed at -1 and 1
                    // and are not exposed as parameters.
                    CurrDatabase.AddInParameter(oCommand, "pnTurnbillauto", DbType.Int32, (-1));
                    CurrDatabase.AddInParameter(oCommand, "pnRunContTurn", DbType.Int32, 1);
                    int cntbilllist = CurrDatabase.ExecuteNonQuery(oCommand);
                }

                exchangecontract CurrObj = new exchangecontract();
                // The match is exact and case-sensitive. Any other value, including
                // "cashinstclaim" in lower case, takes the derivative branch. A null tcOptionname
                // throws here, and on a refresh that happens after both procedures have already
                // run.
                if (tcOptionname.Equals("CashInstClaim") || tcOptionname.Equals("DerInstClaim"))
                {


                    // Logs the request before the report is built. The description joins the date
                    // in "dd-MMM-yyyy" form with the exchange, book type and settlement, for
                    // example "Settno:" followed by "17". The cash path records 1435 and the
                    // derivative path 1437.
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(CurrUserObj.UUID, "cashinstcontract" + tdTransactiondate.ToString("dd-MMM-yyyy") + "TrnExch:" + tcExchangecode + "TrnBkType:" + tcBooktype + "Settno:" + Convert.ToString(tnSettlement), 1435, CurrLdObj.gcOptions, "", "", 0, true);
                    // Both routines receive the same argument list in the same order, so a new
                    // filter must be added to both calls.
                    loCashcontract = CurrObj.cashinstcontract(CurrLdObj, tcExchangecode, tcBooktype, tnSettlement, tcClientfilter, tdTransactiondate, tnPrintbouncecontract, tnOnlyfailures, tnPart, tlContbillcombile, tcExchoperation, tcScripfilter, tnSortorder, tnEntirecontract, tnstartcontractno,tnEndcontractno, tnIgnoresubbrok, tnIgnoreeconfirm, tnIgnorefamily, tcSaudatype);
                }
                else
                {

                    new dalLDClassLibrary(CurrUserObj).OptionHistory(CurrUserObj.UUID, "DerInstcontract" + tdTransactiondate.ToString("dd-MMM-yyyy") + "TrnExch:" +tcExchangecode +"TrnBkType:" +tcBooktype +"Settno:" + Convert.ToString(tnSettlement), 1437, CurrLdObj.gcOptions, "", "", 0, true);
                    loCashcontract = CurrObj.Derinstcontract(CurrLdObj, tcExchangecode, tcBooktype, tnSettlement, tcClientfilter, tdTransactiondate, tnPrintbouncecontract, tnOnlyfailures, tnPart, tlContbillcombile, tcExchoperation, tcScripfilter, tnSortorder, tnEntirecontract, tnstartcontractno,
                        tnEndcontractno, tnIgnoresubbrok, tnIgnoreeconfirm, tnIgnorefamily, tcSaudatype);
                }
                // Errors from the contract routines come back through gcErrormessage, not as
                // exceptions. When one is present, the DataSet already built is discarded and an
                // Exception carrying that text is thrown.
                CurrExceptionMessage = CurrLdObj.gcErrormessage;
                if (ErrorHelper.HasError(CurrExceptionMessage))
                {
                    throw new Exception(CurrExceptionMessage);
                }

                return loCashcontract;
            }
            finally
            {
                DBConnection.Kill(CurrLdObj);
            }
        }

        /// <summary>
        /// Runs the BSE custom-markup routine with the caller's filters and file path. It returns
        /// its boolean outcome as text.
        /// </summary>
        public string GetBSECustmarkup(string tcExchangecode, string tcBooktypecode,
               string tnVallan,
               string tcTransactionfilter,
               string tcOperation, DateTime tdTrandate, string tcFilepath, string tcBooktype, string tcMainoperation)
        {

            try
            {
                bool loCustmarkup = false;

                exchangecontract CurrObj = new exchangecontract();
                loCustmarkup = CurrObj.Bsecustmarkup(CurrLdObj, tcExchangecode, tcBooktypecode, tnVallan, tcTransactionfilter, tcOperation, tdTrandate, tcFilepath, tcBooktype, tcMainoperation);

                // The error text is checked even after a false result, so a failure with a message
                // throws rather than returning "False".
                CurrExceptionMessage = CurrLdObj.gcErrormessage;
                if (ErrorHelper.HasError(CurrExceptionMessage))
                {
                    throw new Exception(CurrExceptionMessage);
                }

                // Convert.ToString on a bool yields "True" or "False", so callers must compare
                // against those exact strings.
                return Convert.ToString(loCustmarkup);
            }
            finally
            {
                DBConnection.Kill(CurrLdObj);
            }

        }

        /// <summary>
        /// Updates an institutional rate for one client, scrip and buy/sell side in the given
        /// contract file. It returns "True" or "False".
        /// </summary>
        public string GetSetinstrateupdate(string tccontractfile, string tcClientcode, string tcScripcode,
            string tcBuysellindicator, string tcCashsettlementfilter, string tcOptionname)
        {
            try
            {
                bool tlUpdate = false;

                exchangecontract CurrObj = new exchangecontract();
                // ToUpperInvariant makes the test case-insensitive, so "DerInstClaim" and
                // "derinstclaim" both call setInstrateupdate. Any other value calls
                // setDerInstrateupdate, and a null option throws before either runs.
                if (tcOptionname.ToUpperInvariant().Equals("DERINSTCLAIM"))
                {
                    tlUpdate = CurrObj.setInstrateupdate(CurrLdObj, tccontractfile, tcClientcode, tcScripcode,
                                                         tcBuysellindicator, tcCashsettlementfilter);
                }
                else
                {
                    tlUpdate = CurrObj.setDerInstrateupdate(CurrLdObj, tccontractfile, tcClientcode, tcScripcode,
                        tcBuysellindicator, tcCashsettlementfilter);
                }

                // The same gcErrormessage check as in the other methods applies here, so a set
                // error message overrides the boolean result.
                CurrExceptionMessage = CurrLdObj.gcErrormessage;
                if (ErrorHelper.HasError(CurrExceptionMessage))
                {
                    throw new Exception(CurrExceptionMessage);
                }

                return Convert.ToString(tlUpdate);
            }
            finally
            {
                DBConnection.Kill(CurrLdObj);
            }
        }

        /// <summary>
        /// Returns the getInstsumfilter table for part 3, filtered by exchange group, transaction
        /// date and family.
        /// </summary>
        public DataTable GetScripcode(string tcExchgroupvallan, DateTime tdTransactiondate, string tcFamily)
        {
            try
            {
                DataTable FamListDataSet = null;
                int tnPart = 3;

                exchangecontract CurrObj = new exchangecontract();
                // The part number is the only thing that distinguishes this method from
                // GetInstFamily.
                FamListDataSet = CurrObj.getInstsumfilter(CurrLdObj, tcExchgroupvallan, tdTransactiondate, tnPart,
                                 tcFamily);

                CurrExceptionMessage = CurrLdObj.gcErrormessage;
                if (ErrorHelper.HasError(CurrExceptionMessage))
                {
                    throw new Exception(CurrExceptionMessage);
                }

                return FamListDataSet;
            }
            finally
            {
                DBConnection.Kill(CurrLdObj);
            }
        }

        /// <summary>
        /// Passes the caller's tnAngleselection straight through as the part number. With 1 or 3 it
        /// behaves exactly like GetInstFamily or GetScripcode.
        /// </summary>
        public DataTable GetInstClient(string tcExchgroupvallan, DateTime tdTransactiondate, string tcFamily,
            int tnAngleselection)
        {
            try
            {
                DataTable FamListDataSet = null;

                exchangecontract CurrObj = new exchangecontract();
                FamListDataSet = CurrObj.getInstsumfilter(CurrLdObj, tcExchgroupvallan, tdTransactiondate,
                                 tnAngleselection, tcFamily);

                // A null table may still be returned if no error message is set, so callers should
                // check for null.
                CurrExceptionMessage = CurrLdObj.gcErrormessage;
                if (ErrorHelper.HasError(CurrExceptionMessage))
                {
                    throw new Exception(CurrExceptionMessage);
                }

                return FamListDataSet;
            }
            finally
            {
                DBConnection.Kill(CurrLdObj);
            }
        }

        /// <summary>
        /// Returns the getInstsumfilter table for part 1 with the same filters as GetScripcode.
        /// </summary>
        public DataTable GetInstFamily(string tcExchgroupvallan, DateTime tdTransactiondate, string tcFamily)
        {
            try
            {
                DataTable FamListDataSet = null;
                int tnPart = 1;

                exchangecontract CurrObj = new exchangecontract();
                FamListDataSet = CurrObj.getInstsumfilter(CurrLdObj, tcExchgroupvallan, tdTransactiondate, tnPart,
                                 tcFamily);

                CurrExceptionMessage = CurrLdObj.gcErrormessage;
                if (ErrorHelper.HasError(CurrExceptionMessage))
                {
                    throw new Exception(CurrExceptionMessage);
                }

                return FamListDataSet;
            }
            finally
            {
                // Killing the connection here means a later call on this object relies on
                // CurrLdObj being usable again after DBConnection.Kill.
                DBConnection.Kill(CurrLdObj);
            }
        }

        #endregion dalarbitrageContracts
   }

    #endregion Derivatives Class
}
