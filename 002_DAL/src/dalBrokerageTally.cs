/*
 * Wraps calls into external brokerage libraries for book-type transfer, tally and exchange
 * obligation data. Each public method logs an option-history entry, then calls a library object
 * and passes the shared ldcommon instance. It then turns any text left in ldcommon.gcErrormessage
 * into an exception, and kills the connection in a finally block. The constructor opens the
 * connection on ldcommon. Only getExchObligationData calls Initconnection again, once per loop
 * pass; the other methods use whatever connection ldcommon holds when they are called.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System.Data.Common;

using Obligation;
using Intersettle;

namespace DAL
{
    public partial class dalBrokerageTally
    {
        private Database db;
        Model.modUser _CurrUserObj;
        private modUser _CurrentUser
        {
            get
            {
                return _CurrUserObj;
            }
            set
            {
                _CurrUserObj = value;
            }
        }

        /// <summary>
        /// Per-instance object passed into every library call; it carries the connection opened by
        /// DBConnection and the error text read back after each call.
        /// </summary>
        Ldcommon.ldclasslibrary ldcommon = null;

        #region constructors
        public dalBrokerageTally(Model.modUser vCurrUserObj)
        {
            _CurrentUser = vCurrUserObj;
            ldcommon = new Ldcommon.ldclasslibrary();
            // Opens the connection on ldcommon for the given user before any method runs.
            DBConnection.Initconnection(_CurrentUser, ldcommon, "");
        }
        #endregion

       
        public DataTable Autobooktypetransfer(int tnAngleSelection,string tcMainDematsettlementfilter, string tcCashsettlementfilter, string tcNodelsettlementfilter, string tcPhysicalsettlementfilter, string tcDematsettlementfilter, string tcExCashSettlementfilter, DateTime tdTransactionDate)
        {
            DataTable dtReturn  = null;

            try
            {
                // Writes the audit entry before the transfer runs, so a failed call is still
                // logged.
                new dalLDClassLibrary(_CurrentUser).OptionHistory("BT", "Autobooktypetransfer  Transaction Date:" + tdTransactionDate.ToString("dd/MMM/yyyy"), 1116, "0", "", "", 0, true);

                dtReturn = new DataTable();
                // The local value 0 goes in the first position, and the caller's tnAngleSelection
                // goes in the third position of the library call.
                int angleselection = 0;

                Ldcommon.ldclasslibrary alderia = new Ldcommon.ldclasslibrary();
                HoldandIntersettle ldvallan = new HoldandIntersettle();
                dtReturn = ldvallan.Autobooktypetransfer(angleselection, tcMainDematsettlementfilter, tnAngleSelection, ldcommon, tcCashsettlementfilter, tcNodelsettlementfilter, tcPhysicalsettlementfilter, tcDematsettlementfilter, tcExCashSettlementfilter);
                // The library reports failure through gcErrormessage rather than throwing, so it
                // is checked here and raised as an exception.
                string optrf = ldcommon.gcErrormessage;
                if (ErrorHelper.HasError(optrf))
                    throw (new Exception(optrf));

                return dtReturn;
            }
            finally
            {
                // Runs on both success and exception, so the connection is released whichever path
                // is taken.
                DBConnection.Kill(ldcommon);
            }
        }

        public string SaveAutobooktypetransfer(string tcDelFilename, string tcToBeDelFilename, DateTime tdExecutionDate, DateTime tdDoExecutionDate, DateTime tdTransactionDate)
        {
            try
            {
                // Both dates are formatted as dd/MMM/yyyy in the history text.
                string sOption = "Transaction Date:" + tdTransactionDate.ToString("dd/MMM/yyyy") + "   Execution Date:" + tdExecutionDate.ToString("dd/MMM/yyyy");
                new dalLDClassLibrary(_CurrentUser).OptionHistory("BT", sOption, 1116, "0", "", "", 0, true);

                string sResult = string.Empty;
              
                Ldcommon.ldclasslibrary alderia = new Ldcommon.ldclasslibrary();
                HoldandIntersettle ldvallan = new HoldandIntersettle();
                // Only the two file names and the two execution dates reach the library;
                // tdTransactionDate is used just for the history entry.
                sResult = ldvallan.SaveAutobooktypetransfer(ldcommon, tcDelFilename, tcToBeDelFilename, tdExecutionDate, tdDoExecutionDate);
                string optrf = ldcommon.gcErrormessage;
                if (ErrorHelper.HasError(optrf))
                    throw (new Exception(optrf));

                return sResult;
            }
            finally
            {
                DBConnection.Kill(ldcommon);
            }
        }

        /// <summary>
        /// Rewrites a bill filter for one payment table. The whole clause is uppercased, every
        /// occurrence of tcFilterBillname is replaced by the table name, and then column names are
        /// renamed for the known tables. For example, "eqbillno.billdate &gt; x" with
        /// VASEBIPAYMENTSPA becomes "VASEBIPAYMENTSPA.BILL_DATE &gt; X". Any other table name gets
        /// only the table substitution. tcFilterBillname must already be uppercase to match, and
        /// literals inside the clause are uppercased too.
        /// </summary>
        private string mcFilterTransformation(string SqlWhereClause, string tcFilterBillname, string tcTableName)
        {

            string filter = "";

            // A null SqlWhereClause throws here.
            filter = SqlWhereClause.ToUpper().Replace(tcFilterBillname, tcTableName);

            if (tcTableName == "VAPAYMENTSPA")
            {
                filter = filter.ToUpper().Replace("BILLDATE", "DATE");
                filter = filter.ToUpper().Replace("ROW ID", "ROW_ID");
                filter = filter.ToUpper().Replace("TO_TAX", "TOTAL_TAX");
            }
            else if (tcTableName == "VASEBIPAYMENTSPA")
            {
                filter = filter.ToUpper().Replace("BILLDATE", "BILL_DATE");
                filter = filter.ToUpper().Replace("ROW ID", "ROW_ID");
                filter = filter.ToUpper().Replace("TO_TAX", "TOTAL_TAX");
            }
            else if (tcTableName == "VAMFPAYMENTSPA")
            {

                filter = filter.ToUpper().Replace("BILLDATE", "DATE");
                filter = filter.ToUpper().Replace("ROW ID", "ROW_ID");
                // Unlike the other tables, TO_TAX maps to TOTALVALUE for this one.
                filter = filter.ToUpper().Replace("TO_TAX", "TOTALVALUE");
            }
            else if (tcTableName == "VANSEPAYMENTSPA")
            {
                filter = filter.ToUpper().Replace("BILLDATE", "DATE");
                filter = filter.ToUpper().Replace("ROW ID", "ROW_ID");
                filter = filter.ToUpper().Replace("TO_TAX", "TOTAL_TAX");
            }
            return filter;
        }

        public DataTable VallanTally(DateTime tdTransactiondate, string tcBillfilter, string tcLedgerfilter, string tcBranchfilter, int tnAngleselection, string tcCashfilter, string tcFofilter, int tnIncludecustodian)
        {
            DataTable dtReturn = null;

            try
            {
                //hack for the table name.
                string EquityFilter = mcFilterTransformation(tcBillfilter, "EQBILLNO", "VAPAYMENTSPA");
                string SebiFilter = mcFilterTransformation(tcBillfilter, "EQBILLNO", "VASEBIPAYMENTSPA");
                string MFFilter = mcFilterTransformation(tcBillfilter, "EQBILLNO", "VAMFPAYMENTSPA");
                string SEFilter = mcFilterTransformation(tcBillfilter, "EQBILLNO", "VANSEPAYMENTSPA");
                // For selection 22, the SE filter is pointed at the OTC table and two literal
                // conditions are swapped. The Replace calls only match if the text is spaced
                // exactly as written, e.g. "EXCHANGECODE = '14'".
                if (tnAngleselection == 22)
                {
                    SEFilter = SEFilter.Replace("VANSEPAYMENTSPA", "VANSEOTCPAYMENTSPA").Replace("EXCHANGECODE = '14'", "EXCHANGECODE = '15'").Replace("SEBITURNOVER = 4", "SEBITURNOVER = 8");
                }

                // tcBranchfilter must not be null because Trim is called on it; a blank value is
                // logged as "All".
                new dalLDClassLibrary(_CurrentUser).OptionHistory("ZZ", "EqFO TallyData Branch:" + (string.IsNullOrWhiteSpace(tcBranchfilter.Trim()) ? "All" : tcBranchfilter.Trim()) + " Date-" + tdTransactiondate.ToString("dd/MMM/yyyy"), 347, "0", "", "", 0, true);

                dtReturn = new DataTable();

                Ldcommon.ldclasslibrary alderia = new Ldcommon.ldclasslibrary();

                genericfunctions.genfunction ldvallan = new genericfunctions.genfunction();
                // The untransformed tcBillfilter is passed alongside the four per-table filters.
                // The SE filter is sent only for selections 2 and 22, and an empty string is sent
                // otherwise.
                dtReturn = ldvallan.VallanTally(tdTransactiondate, tcBillfilter, tcLedgerfilter, tcBranchfilter, ldcommon, tnAngleselection, tcCashfilter, tcFofilter, EquityFilter, SebiFilter, MFFilter, ((tnAngleselection == 2 || tnAngleselection == 22) ? SEFilter : ""), tnIncludecustodian);
                string gcerror = ldcommon.gcErrormessage;
                if (ErrorHelper.HasError(gcerror))
                    throw (new Exception(gcerror));

                return dtReturn;

            }
            finally
            {
                DBConnection.Kill(ldcommon);
            }

        }
        /// <summary>
        /// Builds one table per exchange entry. loSegmentPermitted and loExchangeOperation are
        /// indexed in step with loExchange, so each must have at least as many items. WapOperation
        /// may be null or shorter, and missing entries count as empty.
        /// </summary>
        public DataSet getExchObligationData(List<string> loExchange, List<string> loSegmentPermitted, List<string> loExchangeOperation, DateTime tdStartDate, DateTime tdEndDate,int tnIncludeCustodian,
            List<string> WapOperation = null)
        {
            DataSet dsObligation = new DataSet();
            DataTable dtObligation = new DataTable();
            string lcExchange = string.Empty;
            string lcOption = string.Empty;
            string lcSegment = string.Empty;
            string lcWapOption = string.Empty;

            try
            {
                Ldcommon.ldclasslibrary ldint = new Ldcommon.ldclasslibrary();
                Exchangeobligation ldexchg = new Exchangeobligation();

                new dalLDClassLibrary(_CurrentUser).OptionHistory("ZZ", "ObligationData All Exchanges: " + tdStartDate.ToString("dd/MMM/yyyy") + "-" + tdEndDate.ToString("dd/MMM/yyyy"), 2336, "0", "", "", 0, true);

                for (int Count = 0; Count <= loExchange.Count - 1; ++Count)
                {
                    // Re-opens the connection on ldcommon at the start of each pass.
                    DBConnection.Initconnection(_CurrentUser, ldcommon, "");
                    dtObligation = new DataTable();
                    lcSegment = loSegmentPermitted[Count].ToString().Trim();
                    lcExchange = loExchange[Count];
                    lcOption = loExchangeOperation[Count].ToString().Trim();
                    // A missing, null or out-of-range WapOperation entry yields an empty string,
                    // so that entry cannot match "C".
                    lcWapOption = (WapOperation != null && Count < WapOperation.Count && WapOperation[Count] != null) ? WapOperation[Count].ToString().Trim() : string.Empty;
                    // Segment "N" is checked first and wins over any operation code. An entry that
                    // matches no branch keeps the empty table created above and is not added.
                    if (lcSegment == "N")
                    {
                        //Only F & O Obligations
                        dtObligation = ldexchg.Futuresobligation(lcExchange, tdStartDate, tdEndDate, ldcommon, ldcommon, lcOption);
                        string error2 = ldcommon.gcErrormessage;
                        if (ErrorHelper.HasError(error2))
                            throw new Exception(error2);

                    }
                    else if ((lcOption == "01") && ( lcWapOption == "C"))
                    {
                        //BSE MF Obligations
                        dtObligation = ldexchg.bsemfobligation(lcExchange, tdStartDate, tdEndDate,ldcommon);
                        string error2 = ldcommon.gcErrormessage;
                        if (ErrorHelper.HasError(error2))
                            throw new Exception(error2);
                    }
                    else if (lcOption == "01")
                    {
                        //BSE Obligations
                        dtObligation = ldexchg.Bseobligation(lcExchange, tdStartDate, tdEndDate, ldcommon);
                        string error2 = ldcommon.gcErrormessage;
                        if (ErrorHelper.HasError(error2))
                            throw new Exception(error2);
                    }
                    else if (lcOption == "09")
                    {
                        //NSE Obligations
                        dtObligation = ldexchg.Nseobligation(lcExchange, tdStartDate, tdEndDate, ldcommon,tnIncludeCustodian);
                        string error2 = ldcommon.gcErrormessage;
                        if (ErrorHelper.HasError(error2))
                            throw new Exception(error2);
                    }
                    if (dtObligation != null)
                    {
                        if (dtObligation.Rows.Count > 0)
                        {
                            //Appending the exchange to the name of the billwise rbo data datatable, to identify exch which generates rbo files
                            dtObligation.TableName = "BILLWISE RBO_" + lcExchange.Trim().PadRight(4, '_') + lcOption.PadRight(2, '_') + lcSegment.PadRight(1, '_');
                            dsObligation.Tables.Add(dtObligation);
                        }
                    }

                }
                return dsObligation;
            }
            finally
            {
                // Kills the connection once after the loop, or when any pass throws.
                DBConnection.Kill(ldcommon);
            }

        }

    }

}
