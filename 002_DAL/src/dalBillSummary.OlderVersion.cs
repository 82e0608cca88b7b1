/*
 * Wraps external bill-summary and Sebimtf sauda-transfer routines and returns their results as
 * DataTable or DataSet objects. Each public method follows the same steps. It first records an
 * option-history entry under "Sebimtf" through dalLDClassLibrary. It then calls an Ldcommon or
 * dradebex library object, passing the shared _ldClass. Finally it copies _ldClass.gcErrormessage
 * into the gcErrormessage field and throws when ErrorHelper.HasError reports an error. The save
 * method picks one of two processing paths from its flags and always returns a DataSet with two
 * named tables.
 */
using System;
using System.Data;

namespace DAL
{
    public partial class dalBillSummary
    {
        /// <summary>
        /// Holds the error text copied from _ldClass after the most recent library call. Each
        /// method overwrites it, so it only reflects the last operation.
        /// </summary>
        private string gcErrormessage = string.Empty;
        private System.Data.Common.DbCommand cmd = null;
        private Microsoft.Practices.EnterpriseLibrary.Data.Database Db;

        /// <summary>
        /// Forwards every argument to the Ldcommon bill-summary routine and returns its table. If
        /// the library leaves an error message on _ldClass, it throws that message instead of
        /// returning.
        /// </summary>
        public System.Data.DataTable Billsummary(string tcBackend, int tnDatasessionid, string tcDbfalias,
            int tnIncludejv, int tnAngleselection, string tcBillsumfilter, string tcLedgersumfilter,
            System.DateTime tdLedgerdate, int tnClearbalance, System.DateTime tdTransactiondate)
        {
            DataTable dtbillsummary = new DataTable();
            Ldcommon.ldclasslibrary lddal = new Ldcommon.ldclasslibrary();
            // Builds the operation text for the history entry from the ledger date. The
            // clearbalance clause is appended only when tnClearbalance is 0.
            String oprStr = "select * from accountmaster where accountdate <= N" + tdLedgerdate + "N " + (tnClearbalance == 0 ? "and clearbalance = 0 " : "");
            oprStr += "order by accountdate ";
            new dalLDClassLibrary(_currUser).OptionHistory("Sebimtf", oprStr, 160);
            // Inserts _ldClass as an extra argument before tnClearbalance. The library reports
            // failures through _ldClass.gcErrormessage rather than by throwing, which is why the
            // next lines read it back.
            dtbillsummary = lddal.Billsummary(tcBackend, tnDatasessionid, tcDbfalias, tnIncludejv, tnAngleselection, tcBillsumfilter, tcLedgersumfilter, tdLedgerdate, _ldClass, tnClearbalance, tdTransactiondate);
            gcErrormessage = _ldClass.gcErrormessage;
            if (ErrorHelper.HasError(gcErrormessage))
            {
                throw new Exception(gcErrormessage);
            }
            return dtbillsummary;
        }
        /// <summary>
        /// Runs the Sebimtf refresh formula for a sauda transfer and returns the resulting DataSet.
        /// </summary>
        public System.Data.DataSet SebimtfSaudatransfer(int tnProductcode, string tcProducttype, System.DateTime tdTransactiondate,
            System.DateTime tdPreviousdate, System.DateTime tdBankpreviousdate, int tnClearBalance, System.DateTime tdFinancedate, int tnIncludefo,
            int tnApplyelmonNormalstk, System.DateTime tdVardate, int tnIncludenormalstk, int tnIncludemarginac, System.DateTime tdSqoffdate,
            string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcSqExchangecode, string tcSqbooktypcode, int tnSqsettlement, System.DateTime tdGlobalstartdate,
            System.DateTime tdFundedstockdate, System.DateTime tdSpandate, int tnIncludemarginbenstocks,
            System.DateTime tdPoadate, int tnIncludenoneligible, int tnFundedstockatcost, int tnMarksebimtffirst, int tnSebimtfinbothexchng)
        {
            DataSet dsSebimtfsqoff = new DataSet();
            string oprstr = "Sauda transfer";
            new dalLDClassLibrary(_currUser).OptionHistory("Sebimtf", oprstr, 1457);
            dradebex.Transactiontransfer objsebimtf = new dradebex.Transactiontransfer();
            dsSebimtfsqoff = objsebimtf.Sebimtfrefreshformula(_ldClass, tnProductcode, tcProducttype, tdTransactiondate, tdPreviousdate, tdBankpreviousdate, tnClearBalance, tdFinancedate, tnIncludefo,
                   tnApplyelmonNormalstk, tdVardate, tnIncludenormalstk, tnIncludemarginac, tdSqoffdate,
                   tcExchangecode, tcBooktypecode, tnSettlement, tcSqExchangecode, tcSqbooktypcode, tnSqsettlement, tdGlobalstartdate,
                   tdFundedstockdate, tdSpandate, tnIncludemarginbenstocks, tdPoadate, tnIncludenoneligible, tnFundedstockatcost, tnMarksebimtffirst, tnSebimtfinbothexchng);
            gcErrormessage = _ldClass.gcErrormessage;
            if (ErrorHelper.HasError(gcErrormessage))
            {
                throw new Exception(gcErrormessage);
            }
            // A DataSet that is null or has no tables is treated as no data. A DataSet whose
            // tables are present but have zero rows still passes and is returned.
            if (dsSebimtfsqoff == null || dsSebimtfsqoff.Tables.Count == 0)
                throw new Exception("No records are found");

            return dsSebimtfsqoff;
        }
        /// <summary>
        /// Fetches the square-off positions for the other-transfer screen. Unlike
        /// SebimtfSaudatransfer, the emptiness check here is on rows, so a table with no rows
        /// throws "No records are found".
        /// </summary>
        public System.Data.DataTable SebimtfSaudaothertransfer(int tnProductcode, string tcProducttype, string tcExchangecode, string tcBooktypecode, int tnSettlement,
            string tcSqExchangecode, string tcSqbooktypcode, int tnSqsettlement,int tnIgnoremargincheck, int tnSebimtfinboth)
        {
            dradebex.Transactiontransfer objsebimtf = new dradebex.Transactiontransfer();

            string oprstr = "Sauda Other Transfer";
            new dalLDClassLibrary(_currUser).OptionHistory("Sebimtf", oprstr, 1457);
            
            DataTable dtSqoffpositions = objsebimtf.SebimtfSqoffposition(_ldClass, tnProductcode, tcProducttype, tcExchangecode, tcBooktypecode, tnSettlement, tcSqExchangecode, tcSqbooktypcode, tnSqsettlement,tnIgnoremargincheck,tnSebimtfinboth);
            gcErrormessage = _ldClass.gcErrormessage;
            if (ErrorHelper.HasError(gcErrormessage))
            {
                throw new Exception(gcErrormessage);
            }
            if (dtSqoffpositions == null || dtSqoffpositions.Rows.Count == 0)
                throw new Exception("No records are found");
            return dtSqoffpositions;
        }
        /// <summary>
        /// Saves the transfer along one of two paths. With tnIgnoreIntradayTrades equal to 0 it
        /// saves square-off positions. Otherwise, only when tnSaveNormalTrade is true, it runs the
        /// sale transfer and then the buy transfer. If neither condition holds, nothing is
        /// processed and the DataSet holds two empty tables.
        /// </summary>
        public System.Data.DataSet SaveSebimtfSaudaothertransfer(int tnProductcode,string tcExchangecode, string tcBooktypecode, int tnSettlement,
            string tcSqExchangecode, string tcSqbooktypcode, int tnSqsettlement, System.DateTime tdTransactiondate, int tnIgnoremargincheck, string tcProducttype,String tcCashsettlementfilter
            , bool tnSaveNormalTrade, out System.Data.DataTable tblTradedisplay, System.DateTime tdPreviousdate, System.DateTime tdBankpreviousdate, int tnClearBalance
           , System.DateTime tdFinancedate, int tnIncludefo, int tnApplyelmonNormalstk, System.DateTime tdVardate, int tnIncludenormalstk, int tnIncludemarginac, System.DateTime tdSqoffdate,
           System.DateTime tdGlobalstartdate,
            System.DateTime tdFundedstockdate, System.DateTime tdSpandate, int tnIncludemarginbenstocks,
            System.DateTime tdPoadate,string tcSebimtfMainxmlfile, out System.Data.DataTable tblSebimtfmaster, int tnStopfurthertransfer, out System.Data.DataTable tblSebimtfultil
           , int tnIncludenoneligible, string tcVoucherseries, System.DateTime tdVoucherdate, string tcNarration1, string tcNarration2, string tcNarration3
           , string tcNarration4, out string tcJournalfile, string tcSeriestag, string tcOffsettaccount,int tnSqoffsebimtffirst,int tnFundedstockatcost,int tnSebimtfinbothexchng,int tnIgnoreIntradayTrades)
        {
            DataSet dsSebimtfsqoff = new DataSet();
            // Every out parameter is assigned up front because C# requires them to be set on each
            // return path. On the square-off path they stay empty.
            tblSebimtfmaster = new DataTable();
            tblSebimtfultil = new DataTable();
            tcJournalfile = string.Empty;
            string oprstr = "SA SQOFF";
            new dalLDClassLibrary(_currUser).OptionHistory("Sebimtf", oprstr, 1457);
            dradebex.Transactiontransfer objsebimtf = new dradebex.Transactiontransfer();
            tblTradedisplay = new DataTable();
            DataTable dtSqoffpositions = new DataTable();
            DataTable objdt = new DataTable();
            
            if (tnIgnoreIntradayTrades == 0)
            {
                    dtSqoffpositions = objsebimtf.SaveSebimtfsqoffposition(_ldClass, tcExchangecode, tcBooktypecode, tnSettlement, tcSqExchangecode, tcSqbooktypcode, tnSqsettlement, tnProductcode, tdTransactiondate, tnIgnoremargincheck,tnSebimtfinbothexchng);
                    gcErrormessage = _ldClass.gcErrormessage;
                    // An error message beginning with "NM" skips both the error check and the
                    // no-records check. The method then carries on and returns whatever table came
                    // back.
                    if (gcErrormessage.Substring(0, 2) != "NM")
                    {
                        if (ErrorHelper.HasError(gcErrormessage))
                            throw new Exception(gcErrormessage);
                        if (dtSqoffpositions == null || dtSqoffpositions.Rows.Count == 0)
                            throw new Exception("No records are found");
                    }            
            }
            else if (tnSaveNormalTrade)
            {
                // Re-initialises the connection held by _ldClass before the sale transfer. The
                // same call is repeated before the buy transfer.
                string Errmsg = DBConnection.Initconnection(_currUser, _ldClass, "");
                // The sale transfer fills tblTradedisplay through the ref parameter.
                string tcerrmsg = objsebimtf.UpdateSebimtfsaletransfer(_ldClass, tnProductcode, tcProducttype, tdTransactiondate, tcCashsettlementfilter, ref tblTradedisplay,tnSqoffsebimtffirst,tnSebimtfinbothexchng);
                gcErrormessage = _ldClass.gcErrormessage;
                // As on the square-off path, messages starting with "NM" are not raised as errors,
                // so the buy transfer still runs after them.
                if (gcErrormessage.Substring(0, 2)!="NM")
                {
                    if (ErrorHelper.HasError(gcErrormessage))
                        throw new Exception(gcErrormessage);
                }
                string Errmsg2 = DBConnection.Initconnection(_currUser, _ldClass, "");
                // The buy transfer replaces tblSebimtfmaster, tblSebimtfultil and tcJournalfile
                // through its out parameters. Its result becomes the second table of the returned
                // DataSet.
                objdt = objsebimtf.UpdateSebimtfbuytransfer(_ldClass, tnProductcode, tcProducttype, tdTransactiondate, tdPreviousdate, tdBankpreviousdate, tnClearBalance, tdFinancedate, tnIncludefo,
                     tnApplyelmonNormalstk, tdVardate, tnIncludenormalstk, tnIncludemarginac, tdSqoffdate,
                     tcExchangecode, tcBooktypecode, tnSettlement, tcSqExchangecode, tcSqbooktypcode, tnSqsettlement, tdGlobalstartdate,
                     tdFundedstockdate, tdSpandate, tnIncludemarginbenstocks, tdPoadate, tcSebimtfMainxmlfile
                     , out tblSebimtfmaster, tnStopfurthertransfer, out tblSebimtfultil, tnIncludenoneligible, tcVoucherseries, tdVoucherdate, tcNarration1, tcNarration2, tcNarration3
           , tcNarration4, out tcJournalfile, bllBase.getDownloadPath(),tnIgnoremargincheck, tcSeriestag, tcOffsettaccount, tnFundedstockatcost, tnSebimtfinbothexchng);
                // There is no "NM" exemption here, so any error reported by the buy transfer
                // aborts the save.
                gcErrormessage = _ldClass.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                    throw new Exception(gcErrormessage);
            }
            // On the "NM" square-off path the library may return null. This substitutes an empty
            // table so the table can still be named and added.
            if (dtSqoffpositions == null)
                dtSqoffpositions = new DataTable();
            // The fixed names "SqoffPositions" and "SebimtfRefreshTable" let callers look up the
            // tables by name. The two names must differ, because a DataSet rejects duplicate table
            // names.
            dtSqoffpositions.TableName = "SqoffPositions";
            objdt.TableName = "SebimtfRefreshTable";
            dsSebimtfsqoff.Tables.Add(dtSqoffpositions);
            dsSebimtfsqoff.Tables.Add(objdt);
            return dsSebimtfsqoff;
        }

    }
}
