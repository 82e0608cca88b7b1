/*
 * Holds the inputs and results of one margin-money run so that background workers can carry out
 * its steps. CalculateMargin fills CalcResult and breakupTable from the data layer,
 * BuildPosBreakup fills posBreakupSet, and SaveMarginResults exports a result table and data sets
 * passed in its argument together with breakupTable. The completion handlers signal doneEvents
 * slot 0 for the margin calculation and slot 1 for the breakup, append any worker error message to
 * errorLog, and dispose the worker. SaveMarginResults depends on CalculateMargin having already
 * assigned breakupTable. ExchangeCodeFilter pairs a data row with a predicate that matches
 * exchange records on their trimmed code.
 */
using DAL;
using System.Data;
using System;
using System.ComponentModel;
using Model;
using System.Threading;
using System.Collections.Generic;

namespace BLL
{
    public partial class bllMarginMoney : BllDisposable
    {
        /// <summary>
        /// Keeps one data row so that MatchesCode can be handed out as a predicate that tests each
        /// exchange record against that row.
        /// </summary>
        private sealed class ExchangeCodeFilter
        {
            /// <summary>
            /// Must be assigned before MatchesCode is called, because a null row throws there.
            /// </summary>
            public DataRow row;

            public ExchangeCodeFilter()
            {
            }

            internal bool MatchesCode(getExchangemaster exchange)
            {
                // Both sides are trimmed, so padding does not break a match (for example "AB "
                // equals "AB"). The comparison stays ordinal and case-sensitive, and a null CODE
                // or a null column value throws.
                return exchange.CODE.Trim() == row.Field<string>(Reports.StringTable.GetString(204031)).Trim();
            }
        }

        /// <summary>
        /// One instance is shared by the workers of a run: the handlers read the input fields and
        /// write the result fields, so every input must be set before any worker starts.
        /// </summary>
        private sealed class MarginCalcState
        {
            /// <summary>
            /// Set by CalculateMargin. SaveMarginResults does not read it and takes its result
            /// table from its argument instead.
            /// </summary>
            public DataTable CalcResult;
            public bllMarginMoney owner;
            public DateTime fromDate;
            public int userId;
            public string clientCode;
            public string segmentCode;
            public string accountCode;
            public string productCode;
            public DateTime settlementFrom;
            public DateTime settlementTo;
            public DateTime valueDate;
            public int branchId;
            public string exchangeCode;
            public int yearId;
            public int monthId;
            public DateTime startDate;
            public DateTime endDate;
            public DateTime reportDate;
            public string currency;
            public int pageIndex;
            public string sortField;
            public int pageSize;
            public string filterText;
            public int rowLimit;
            public string remarks;
            public int statusCode;
            public int depth;
            public int levelCode;
            public DateTime asOfDate;
            public string groupCode;
            public string scripCode;
            public string instrumentType;
            public int marginType;
            public DateTime maturityDate;
            /// <summary>
            /// Written through the out parameter in CalculateMargin, replacing any earlier value,
            /// and later passed to the export in SaveMarginResults.
            /// </summary>
            public DataTable breakupTable;
            public int tier;
            public int cycle;
            public int pass;
            public int mode;
            public DateTime tradeDate;
            public int lotSize;
            public int page;
            public string memberCode;
            public DateTime dueDate;
            public int version;
            public string segmentName;
            public string clientName;
            public int count;
            public string location;
            public string commodity;
            public int strikeIndex;
            public int lotNo;
            public DateTime expiryDate;
            public int weight;
            public DateTime lastDate;
            public DateTime firstDate;
            public DateTime openDate;
            public int dayCount;
            public int hedgeFlag;
            public int spreadFlag;
            public int sessionNo;
            public int riskLevel;
            public int limitFlag;
            public string unitCode;
            public string holderName;
            public string cmCode;
            public string dealerCode;
            public string userName;
            public string tradingMode;
            public string tempText;
            public string note;
            public int workerCount;
            /// <summary>
            /// Needs at least two events: index 0 is signalled when the margin calculation
            /// completes and index 1 when the breakup completes.
            /// </summary>
            public AutoResetEvent[] doneEvents;
            /// <summary>
            /// Collects messages from failed workers by plain concatenation, with no separator
            /// between them. Starting from null still works because C# string concatenation treats
            /// null as empty.
            /// </summary>
            public string errorLog;
            public DataSet posBreakupSet;
            public string reportTag;
            public string tradeTag;
            /// <summary>
            /// Must be the same delegate that was attached to the saving worker's DoWork; otherwise
            /// the removal in SaveMarginResults has no effect.
            /// </summary>
            public DoWorkEventHandler doWorkHandler;

            public MarginCalcState()
            {
            }

            /// <summary>
            /// Runs on a worker thread with its own data-layer instance, and leaves the result in
            /// CalcResult for whoever waits on doneEvents[0].
            /// </summary>
            internal void CalculateMargin(object sender, DoWorkEventArgs e)
            {
                // breakupTable is passed as out, so whatever the data layer assigns to it replaces
                // the field and is the table later handed to the export in SaveMarginResults.
                CalcResult = new DAL.dalMarginMoney(owner.CurrUserObj).globalposmargincalc(fromDate, userId, clientCode, segmentCode, accountCode, productCode,
                                                 settlementFrom, settlementTo, valueDate, branchId, exchangeCode, yearId, monthId,
                                                 startDate, endDate, reportDate, currency, pageIndex, sortField, pageSize, filterText,
                                                 rowLimit, remarks, statusCode, depth, levelCode, asOfDate, groupCode, scripCode,
                                                 instrumentType, marginType, maturityDate, out breakupTable, tier, cycle, pass, mode,
                                                 tradeDate, lotSize, page, memberCode, dueDate, version, segmentName, clientName, count,
                                                 location, commodity, strikeIndex, lotNo, expiryDate, weight, lastDate, firstDate, openDate,
                                                 dayCount, hedgeFlag, spreadFlag, sessionNo, riskLevel, limitFlag, unitCode, holderName,
                                                 cmCode, dealerCode, userName, tradingMode, tempText, note, workerCount);
            }

            internal void OnMarginCalcCompleted(object sender, RunWorkerCompletedEventArgs e)
            {
                // The event is signalled before the error check, so the waiter is released even
                // when the calculation threw. errorLog is appended only afterwards.
                doneEvents[0].Set();
                if (e.Error != null)
                {
                    errorLog += e.Error.Message;
                }
                (sender as BackgroundWorker).Dispose();
                sender = null;
            }

            internal void BuildPosBreakup(object sender, DoWorkEventArgs e)
            {
                // Runs on a worker thread with its own data-layer instance. Unlike the margin
                // calculation, it also receives reportTag.
                posBreakupSet = new DAL.dalMarginMoney(owner.CurrUserObj).globalposbreakup(fromDate, userId, clientCode, segmentCode, accountCode, productCode,
                                                 settlementFrom, settlementTo, valueDate, branchId, exchangeCode, reportTag, yearId, monthId,
                                                 startDate, endDate, reportDate, pageIndex, filterText, rowLimit, remarks, statusCode,
                                                 depth, levelCode, groupCode, scripCode, instrumentType, marginType, asOfDate, tier, pass,
                                                 mode, page, memberCode, version, segmentName, clientName, count, location, commodity,
                                                 strikeIndex, lotNo, expiryDate, lotSize, weight, firstDate, lastDate, openDate, hedgeFlag,
                                                 spreadFlag, sessionNo, riskLevel, limitFlag);
                // Signals only on success. OnBreakupCompleted sets the same event again, which is
                // what releases the waiter when this call throws. A second Set on an already
                // signalled AutoResetEvent adds no extra release.
                doneEvents[1].Set();
            }

            internal void OnBreakupCompleted(object sender, RunWorkerCompletedEventArgs e)
            {
                // As in OnMarginCalcCompleted, the signal comes before the error text is recorded.
                doneEvents[1].Set();
                if (e.Error != null)
                {
                    errorLog += e.Error.Message;
                }
                (sender as BackgroundWorker).Dispose();
                sender = null;
            }

            internal void SaveMarginResults(object sender, DoWorkEventArgs e)
            {
                // e.Argument must be a List<object> holding, in order, the result DataTable, the
                // breakup DataSet and the detail DataSet. Anything else fails here with a null
                // reference or an invalid cast.
                DataTable resultTable = (DataTable)(e.Argument as List<object>)[0];
                DataSet breakupSet = (DataSet)(e.Argument as List<object>)[1];
                DataSet detailSet = (DataSet)(e.Argument as List<object>)[2];
                // The nine detail tables are looked up by name, and a name missing from detailSet
                // yields null for that argument rather than an exception. sender must be a
                // BackgroundWorker for the later unsubscribe and dispose to work.
                owner.ExportMarginMoneyCsv(resultTable, breakupTable, breakupSet,
                                                 detailSet.Tables[Reports.StringTable.GetString(1439087)],
                                                 detailSet.Tables[Reports.StringTable.GetString(1439114)],
                                                 detailSet.Tables[Reports.StringTable.GetString(1439141)],
                                                 detailSet.Tables[Reports.StringTable.GetString(1439166)],
                                                 detailSet.Tables[Reports.StringTable.GetString(1439191)],
                                                 detailSet.Tables[Reports.StringTable.GetString(1439216)],
                                                 detailSet.Tables[Reports.StringTable.GetString(1439237)],
                                                 detailSet.Tables[Reports.StringTable.GetString(1439262)],
                                                 detailSet.Tables[Reports.StringTable.GetString(1439287)],
                                                 tradeTag, groupCode, accountCode, commodity, location, remarks, scripCode, memberCode, segmentName, clientName);
                // The three argument objects are handed to the owner's disposal helpers only after
                // the export, because the export reads them.
                owner.DisposeDataTable(ref resultTable);
                owner.DisposeDataSet(ref breakupSet);
                owner.DisposeDataSet(ref detailSet);
                (sender as BackgroundWorker).DoWork -= doWorkHandler;
                (sender as BackgroundWorker).Dispose();
                sender = null;
            }
        }
    }
}
