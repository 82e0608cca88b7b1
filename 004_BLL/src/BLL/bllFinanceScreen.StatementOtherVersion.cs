/*
 * Turns ledger data into client account statements, per-client fund summaries, weekly security
 * ledgers and bill payment lists for the finance screen. getStatement merges movements from five
 * zoomed-balance queries and hands them to CreateAccountStatement, which walks seed rows per
 * client and appends opening, movement and closing rows with a running balance. getFundsSummary
 * passes DAL rows through CreateFundsSummary, which reduces each client to opening, closing and
 * total figures. getWeeklyLedger merges two security ledger sources by date, and getBillPayment
 * copies bill rows and writes the per-type totals onto its first row.
 */
using DAL;
using Model;
using Reports;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace BLL
{
    public partial class bllFinanceScreen : BllDisposable
    {
        /// <summary>
        /// Builds one client's account statement for the date range by collecting every movement
        /// source into a single list and expanding it against the seed rows in
        /// CreateAccountStatement.
        /// </summary>
        public List<FinancialStatementEntity> getStatement(DateTime? FromDate, DateTime? toDate, string sql, string ClientCode, string Categoryclient, string EntryCode)
        {
            List<FinancialStatementEntity> value;
            using (bllAccountBalanceZoomed bllAccountBalanceZoomed = new bllAccountBalanceZoomed())
            {
                // ClientCode fills two consecutive parameters, and the trailing arguments are
                // fixed literals, so only dates, filter text, category and entry code vary between
                // calls.
                List<FinancialStatementEntityAcczoom> statementZoom = bllAccountBalanceZoomed.getStatementZoom(FromDate, toDate, sql, ClientCode, ClientCode, Categoryclient, EntryCode, -1, false, "", "", null, -1, -1);
                List<FinancialStatementEntity> transferBookJunk = bllAccountBalanceZoomed.getTransferBookJunk(FromDate, toDate, sql);
                List<FinancialStatementEntity> fundPayInPayOutJunk = bllAccountBalanceZoomed.getFundPayInPayOut(FromDate, toDate, sql, BLLFinanceCommon.TransactionType.Cash, "");
                List<FinancialStatementEntity> fundPayInPayOutSec = bllAccountBalanceZoomed.getFundPayInPayOut(FromDate, toDate, sql, BLLFinanceCommon.TransactionType.Sec, "");
                List<FinancialStatementEntity> fundPayInPaySECCLGROUPOut = bllAccountBalanceZoomed.getFundPayInPayOut(FromDate, toDate, sql, BLLFinanceCommon.TransactionType.SEC_CLGROUP, "");
                // Copies the zoomed rows into a new list typed as the base entity so the other
                // sources can be appended; the resulting order (zoom, transfer book, Cash, Sec,
                // SEC_CLGROUP) is the order CreateAccountStatement visits movements, which decides
                // where the O/B row lands.
                List<FinancialStatementEntity> fundListToShow = statementZoom.ToList<FinancialStatementEntity>();

                fundListToShow.AddRange(transferBookJunk);
                fundListToShow.AddRange(fundPayInPayOutJunk);
                fundListToShow.AddRange(fundPayInPayOutSec);
                fundListToShow.AddRange(fundPayInPaySECCLGROUPOut);
                value = this.CreateAccountStatement(fundListToShow);
            }
            return value;
        }

        /// <summary>
        /// Returns only the FINALTOTAL figure from the securities balance query; all other totals
        /// fields stay at their defaults.
        /// </summary>
        public FinancialStatementTotals getTotalFunds(DateTime? FromDate, string ClientCode, string sql, string EntryCode)
        {
            FinancialStatementTotals value;
            using (bllSecBalance bllSecBalance = new bllSecBalance())
            {
                DataTable totalFunds = bllSecBalance.getTotalFunds(FromDate, ClientCode, sql, EntryCode);
                FinancialStatementTotals financialStatementTotals = new FinancialStatementTotals();
                // A database null becomes 0.0. The query must return at least one row, because
                // Rows[0] on an empty table throws.
                financialStatementTotals.FinalTotal = ((totalFunds.Rows[0]["FINALTOTAL"] == DBNull.Value) ? 0.0 : bllBase.Double(totalFunds.Rows[0]["FINALTOTAL"]));
                value = financialStatementTotals;
            }
            return value;
        }

        /// <summary>
        /// Fetches raw summary rows from the zoomed-balance DAL and reduces them to one summary per
        /// client.
        /// </summary>
        public List<FinancialStatementSummary> getFundsSummary(string sql)
        {
            List<FinancialStatementEntity> fundListToShow = this.DalAccBalZoomed.getFundsSummary(sql);
            List<FinancialStatementSummary> value = this.CreateFundsSummary(fundListToShow);
            return value;
        }

        /// <summary>
        /// Expands seed rows (one or more per client) into a statement: for each new client it
        /// appends an optional O/B row, one row per matching movement with a running balance, and a
        /// closing C/B row.
        /// </summary>
        private List<FinancialStatementEntity> CreateAccountStatement(List<FinancialStatementEntity> fundListToShow)
        {
            // The seed table supplies client, date, voucher and previous balance; the null
            // argument is passed through unchanged.
            DataTable bankAccountandClientInfo = new bllCompany().GetBankAccountandClientInfo(null);
            // Field<decimal> throws on DBNull, so ndAmount, ncAmount and PrevBal must be non-null
            // in every seed row.
            List<FinancialStatementEntity> list = (from row in bankAccountandClientInfo.AsEnumerable()
                                                   select new FinancialStatementEntity
                                                   {
                                                       ClientCode = row.Field<string>("Client_Code"),
                                                       ClientName = row.Field<string>("Client_Name"),
                                                       EntryDate = row.Field<DateTime>("ddtoftran"),
                                                       Voucher = row.Field<string>("cVoucher"),
                                                       ChequeName = row.Field<string>("cCheque"),
                                                       Description = row.Field<string>("cDescript"),
                                                       DrAmt = bllBase.Double(row.Field<decimal>("ndAmount")),
                                                       CrAmt = bllBase.Double(row.Field<decimal>("ncAmount")),
                                                       DrRunning = bllBase.Double(!row.Field<decimal>("PrevBal").ToString().Contains("-") ? row.Field<decimal>("PrevBal") : 0m),
                                                       CrRunning = bllBase.Double(row.Field<decimal>("PrevBal").ToString().Contains("-") ? row.Field<decimal>("PrevBal") : 0m)
                                                   }).ToList();
            // Holds the last client processed; a seed row is skipped only when its client equals
            // the immediately preceding one, so non-adjacent duplicates are expanded again.
            string name = "";
            // Iterates a snapshot because rows are appended to list inside the loop, and changing
            // a List while enumerating it throws.
            foreach (FinancialStatementEntity entity in list.ToList())
            {
                if (entity.ClientCode != name)
                {
                    // Movements match on client code and an exact DateTime equality on either date
                    // field, so a time-of-day difference excludes a movement.
                    List<FinancialStatementEntity> list3 = (from x in fundListToShow
                                                            where x.ClientCode == entity.ClientCode && (x.DDTOFTRAN == entity.EntryDate || x.EntryDate == entity.EntryDate)
                                                            select x).ToList<FinancialStatementEntity>();

                    // Since one side is always zero, the sum is the signed previous balance:
                    // CrRunning -250 makes DrRunning -250.
                    entity.DrRunning = bllBase.Double(entity.DrRunning + entity.CrRunning);
                    foreach (FinancialStatementEntity current2 in list3)
                    {
                        // Inserts at most one O/B row, just before the first movement whose
                        // voucher is numerically greater than the seed voucher. Once O/B is added,
                        // the seed voucher is set to O/B, so no later movement adds another.
                        while (entity.Voucher != "O/B")
                        {
                            // Vouchers are compared as numbers through bllBase.Double, so "9"
                            // sorts below "10" here, unlike a string comparison.
                            if (bllBase.Double(entity.Voucher) < bllBase.Double(current2.CVOUCHER))
                            {
                                FinancialStatementEntity item = new FinancialStatementEntity();
                                item.ClientCode = entity.ClientCode;
                                item.ClientName = entity.ClientName;
                                item.EntryDate = entity.EntryDate.Date;
                                item.Voucher = "O/B";
                                item.ChequeName = "O/B";
                                item.Description = "O/B";
                                item.DrAmt = 0.0;
                                item.CrAmt = 0.0;
                                // The opening row carries the seed's net opening balance on the
                                // debit side only. CrRunning is always 0 here, even when the seed
                                // had a negative balance.
                                item.DrRunning = entity.DrRunning;
                                item.CrRunning = 0.0;
                                list.Add(item);
                                entity.Voucher = "O/B";
                                break;
                            }
                            // When the seed voucher is equal to or above the movement's, no O/B is
                            // added yet and the test repeats on the next movement.
                            if (bllBase.Double(entity.Voucher) == bllBase.Double(current2.CVOUCHER))
                            {
                                break;
                            }
                            break;
                        }
                        // Each matching movement becomes a statement row dated to the calendar
                        // day, with client details taken from the movement, not the seed.
                        FinancialStatementEntity item2 = new FinancialStatementEntity();
                        item2.ClientCode = current2.CCLIENTCODE;
                        item2.ClientName = current2.CCLIENTNAME;
                        item2.EntryDate = current2.DDTOFTRAN.Date;
                        item2.Voucher = current2.CVOUCHER;
                        // A non-blank special code is appended in brackets, e.g. remark "CHQ 12"
                        // and special "BNK" give "CHQ 12 (BNK)". CSPECIAL must not be null, or
                        // Trim throws.
                        item2.ChequeName = current2.CREMARK + ((current2.CSPECIAL.Trim() == "") ? "" : (" (" + current2.CSPECIAL + ")"));
                        item2.Description = current2.CDESCRIPT;
                        item2.DrAmt = current2.NDAMOUNT;
                        item2.CrAmt = current2.NCAMOUNT;
                        // Both debit and credit amounts are added to the running balance: opening
                        // -250 with NDAMOUNT 100 and NCAMOUNT 0 gives -150. The movement row's
                        // CrRunning is left at its default.
                        entity.DrRunning = bllBase.Double(entity.DrRunning + current2.NDAMOUNT + current2.NCAMOUNT);
                        item2.DrRunning = bllBase.Double(entity.DrRunning);
                        list.Add(item2);
                    }
                    // The closing row is always written, even with no movements; then no O/B row
                    // exists and C/B carries the opening balance unchanged. Its EntryDate keeps
                    // the seed's time component.
                    FinancialStatementEntity item3 = new FinancialStatementEntity();
                    item3.ClientCode = entity.ClientCode;
                    item3.ClientName = entity.ClientName;
                    item3.EntryDate = entity.EntryDate;
                    item3.Voucher = "C/B";
                    item3.ChequeName = "C/B";
                    item3.Description = "C/B";
                    item3.DrAmt = 0.0;
                    item3.CrAmt = 0.0;
                    item3.DrRunning = 0.0;
                    // The closing balance sits in CrRunning with DrRunning 0, the reverse of the
                    // O/B and movement rows.
                    item3.CrRunning = entity.DrRunning;
                    list.Add(item3);
                    name = entity.ClientCode;
                }
            }

            // Seed rows come first in table order, followed by each client's appended rows. The
            // seed objects themselves were changed: their DrRunning now holds the closing balance
            // and their Voucher may read "O/B".
            return list;
        }

        /// <summary>
        /// Produces one summary per client from flat ledger rows; a null input yields an empty
        /// list.
        /// </summary>
        private List<FinancialStatementSummary> CreateFundsSummary(List<FinancialStatementEntity> fundListToShow)
        {
            List<FinancialStatementSummary> list = new List<FinancialStatementSummary>();
            if (fundListToShow != null)
            {
                // Rows dated after the current time are dropped before grouping, so future-dated
                // entries affect no total.
                fundListToShow = (from fi in fundListToShow
                                  where fi.EntryDate <= bllBase.GetDateTimeNow()
                                  orderby fi.ClientCode, fi.EntryDate
                                  select fi).ToList<FinancialStatementEntity>();
                // Groups rows under a ClientCodeRecord key built from each row's client code.
                List<IGrouping<ClientCodeRecord<string>, FinancialStatementEntity>> list2 = (from x in fundListToShow
                                                                                             group x by new ClientCodeRecord<string>(x.ClientCode)).ToList();
                foreach (IGrouping<ClientCodeRecord<string>, FinancialStatementEntity> current in list2)
                {
                    string key = current.Key.ClientCode;
                    // Sorting by length and then text puts digit-only vouchers in numeric order:
                    // "9", "10", "100" instead of "10", "100", "9". Voucher must be non-null for
                    // Length.
                    List<FinancialStatementEntity> list3 = (from x in current
                                                            orderby x.Voucher.Length, x.Voucher
                                                            select x).ToList<FinancialStatementEntity>();
                    if (list3.Count != 0)
                    {
                        FinancialStatementSummary financialStatementSummary = new FinancialStatementSummary();
                        financialStatementSummary.ClientCode = key;
                        // Opening and closing come from the DrRunning of the first and last
                        // voucher in that order, not from the earliest or latest date.
                        financialStatementSummary.OpenBalLedger = list3[0].DrRunning;

                        financialStatementSummary.ClosingBalLedger = list3[list3.Count - 1].DrRunning;
                        // Totals sum every row in the group, including rows whose DrAmt or CrAmt
                        // is zero.
                        financialStatementSummary.TotalDrLedger = bllBase.Double(list3.Select(x => x.DrAmt).Sum());
                        financialStatementSummary.TotalCrLedger = bllBase.Double(list3.Select(x => x.CrAmt).Sum());
                        list.Add(financialStatementSummary);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Builds the weekly security ledger from the instrument query and, when the
        /// Incl_Future_Pay setting is on, the un-instrumented query too, ordered by trade date.
        /// </summary>
        public List<WeeklyLedger> getWeeklyLedger(DateTime? FromDate, DateTime? toDate, string sql, string ClientCode, string Categoryclient, string EntryCode)
        {
            List<WeeklyLedger> list = new List<WeeklyLedger>();
            using (bllFinanceCommon bllFinanceCommon = new bllFinanceCommon())
            {
                // Both tables are fetched regardless of the setting; the second is only read when
                // the setting is true.
                DataTable weeklyLedgerInstrument = this.DalAccBalZoomed.getWeeklyLedgerInstrument(FromDate, toDate, sql, ClientCode, Categoryclient, EntryCode);
                DataTable weeklyLedgerUNInstrument = this.DalAccBalZoomed.getWeeklyLedgerUNInstrument(FromDate, toDate, sql, ClientCode, Categoryclient, EntryCode);
                // Maps each instrument row onto a WeeklyLedger, with member codes read from
                // CFROMMEMBERCODE and CTOMEMBERCODE.
                List<WeeklyLedger> list2 = (from row in weeklyLedgerInstrument.AsEnumerable()
                                            select new WeeklyLedger
                                            {
                                                DTRADEDATE = BLLConverter.GetDateTime(row, "DTRADEDATE"),
                                                TRANSFERDATE = BLLConverter.GetDateTime(row, "TRANSFERDATE"),
                                                EXCHCODE = BLLConverter.GetString(row, "cExchCode"),
                                                CSEGMENT = BLLConverter.GetString(row, "cSegment"),
                                                EGROUP = BLLConverter.GetString(row, "EGROUP"),
                                                CTERMCODE = BLLConverter.GetString(row, "CTERMCODE"),
                                                CCLIENTCODE = BLLConverter.GetString(row, "CCLIENTCODE"),
                                                CCLIENTNAME = BLLConverter.GetString(row, "CCLIENTNAME"),
                                                PANGIR = BLLConverter.GetString(row, "PANGIR"),
                                                CFROMMEMDPIDCODE = BLLConverter.GetString(row, "CFROMMEMBERCODE"),
                                                CTOMEMDPIDCODE = BLLConverter.GetString(row, "CTOMEMBERCODE"),
                                                CFROMCTRDPIDCODE = BLLConverter.GetString(row, "CFROMCTRDPIDCODE"),
                                                CTOCTRDPIDCODE = BLLConverter.GetString(row, "CTOCTRDPIDCODE"),
                                                VALLAN = BLLConverter.GetDouble(row, "VALLAN"),
                                                ISINCODE = BLLConverter.GetString(row, "CISINCODE"),
                                                COMPCODE = BLLConverter.GetString(row, "CSCRIPCODE"),
                                                CSCRIPNAME = BLLConverter.GetString(row, "CSCRIPNAME"),
                                                NDELQTY = BLLConverter.GetDouble(row, "NDELQTY"),
                                                NRECQTY = BLLConverter.GetDouble(row, "NRECQTY"),
                                                NBALQTY = BLLConverter.GetDouble(row, "NBALQTY"),
                                                NPLEDGEQTY = BLLConverter.GetDouble(row, "NPLEDGEQTY"),
                                                CREMARK = BLLConverter.GetString(row, "CREMARK"),
                                                NSORTORD = BLLConverter.GetDouble(row, "nsortord"),
                                                NORIGINATEDFROM = BLLConverter.GetDouble(row, "norigfrom"),
                                                TRANSACTION = BLLConverter.GetDouble(row, "ntransaction"),
                                                CPOAFLAG = BLLConverter.GetString(row, "cpoaflag"),
                                                CTRANTYPE = BLLConverter.GetString(row, "ctrantype"),
                                                CPURPOSE = BLLConverter.GetString(row, "cpurpose")
                                            }).ToList<WeeklyLedger>();
                // Reads the Incl_Future_Pay flag through the finance common helper, which is
                // disposed at the end of the using block.
                bool inclFuturePay = bllFinanceCommon.GetinclFuturePay("Incl_Future_Pay");
                if (inclFuturePay)
                {
                    List<WeeklyLedger> list3 = (from row in weeklyLedgerUNInstrument.AsEnumerable()
                                                select new WeeklyLedger
                                                {
                                                    // The second source uses different column names for
                                                    // the same fields: transaction and pay-in dates fill
                                                    // the trade and transfer dates, nSettlement fills
                                                    // VALLAN and nGivQty fills NDELQTY.
                                                    DTRADEDATE = BLLConverter.GetDateTime(row, "dTransactionDate"),
                                                    TRANSFERDATE = BLLConverter.GetDateTime(row, "dPayInDateSec"),
                                                    EXCHCODE = BLLConverter.GetString(row, "cExchCode"),
                                                    CSEGMENT = BLLConverter.GetString(row, "cSegment"),
                                                    EGROUP = BLLConverter.GetString(row, "EGROUP"),
                                                    CTERMCODE = BLLConverter.GetString(row, "CTERMCODE"),
                                                    CCLIENTCODE = BLLConverter.GetString(row, "CCLIENTCODE"),
                                                    CCLIENTNAME = BLLConverter.GetString(row, "CCLIENTNAME"),
                                                    PANGIR = BLLConverter.GetString(row, "CPANGIR"),
                                                    CFROMMEMDPIDCODE = BLLConverter.GetString(row, "CFROMMEMBERCODE"),
                                                    CTOMEMDPIDCODE = BLLConverter.GetString(row, "CTOMEMBERCODE"),
                                                    CFROMCTRDPIDCODE = BLLConverter.GetString(row, "CFROMCLTDPID"),
                                                    CTOCTRDPIDCODE = BLLConverter.GetString(row, "CTOCLTDPID"),
                                                    VALLAN = BLLConverter.GetDouble(row, "nSettlement"),
                                                    ISINCODE = BLLConverter.GetString(row, "cISINCode"),
                                                    COMPCODE = BLLConverter.GetString(row, "CSCRIPCODE"),
                                                    CSCRIPNAME = BLLConverter.GetString(row, "CSCRIPNAME"),
                                                    NDELQTY = BLLConverter.GetDouble(row, "nGivQty"),
                                                    NRECQTY = BLLConverter.GetDouble(row, "NRECQTY"),
                                                    NBALQTY = BLLConverter.GetDouble(row, "NBALQTY"),
                                                    NPLEDGEQTY = BLLConverter.GetDouble(row, "NPLEDGEQTY"),
                                                    CREMARK = BLLConverter.GetString(row, "CREMARK"),
                                                    NSORTORD = BLLConverter.GetDouble(row, "nsortord"),
                                                    NORIGINATEDFROM = BLLConverter.GetDouble(row, "norigfrom"),
                                                    TRANSACTION = BLLConverter.GetDouble(row, "ntransaction"),
                                                    CPOAFLAG = BLLConverter.GetString(row, "cpoaflag"),
                                                    CTRANTYPE = BLLConverter.GetString(row, "ctrantype"),
                                                    CPURPOSE = BLLConverter.GetString(row, "cpurpose")
                                                }).ToList<WeeklyLedger>();
                    list2.AddRange(list3);
                }
                // Final order is ascending trade date and, within one date, latest transfer date
                // first, mixing rows from both sources.
                list = (from x in list2
                        orderby x.DTRADEDATE, x.TRANSFERDATE descending
                        select x).ToList<WeeklyLedger>();
            }
            return list;
        }

        /// <summary>
        /// Returns the client's bill collections and payments for the range, with the grand totals
        /// per type written onto the first row.
        /// </summary>
        public List<BillStatementCollectionInfo> getBillPayment(string clientCode, DateTime? fromDate, DateTime? toDate)
        {
            List<BillStatementCollectionInfo> collectinfo = new List<BillStatementCollectionInfo>();
            collectinfo = this.LocalDAL.getBillPayment(clientCode, fromDate, toDate);

            // Each row is rebuilt with ten copied fields, so any other field of the DAL object
            // starts at its default in the returned list.
            var finalbilist = (from row in collectinfo
                               select new BillStatementCollectionInfo
                               {
                                   Dtrandt = row.Dtrandt,
                                   CEntryCode = row.CEntryCode,
                                   CClientCode = row.CClientCode,
                                   CClientname = row.CClientname,
                                   Cbillnumbe = row.Cbillnumbe,
                                   Dbilldate = row.Dbilldate,
                                   cType = row.cType,
                                   Cnarrat = row.Cnarrat,
                                   Ntransamo = row.Ntransamo,
                                   Chequenumb = row.Chequenumb
                               }).ToList<BillStatementCollectionInfo>();

            // Groups by client code, name and type and sums Ntransamo; the query is deferred and
            // runs when the loop below enumerates it.
            var finaltotal = from row in finalbilist
                             group row by new
                             {
                                 row.CClientCode,
                                 row.CClientname,
                                 row.cType
                             } into g
                             select new
                             {
                                 ckey = g.Key,
                                 Amont = g.Sum(row => row.Ntransamo)
                             };
            // Only the first row carries the requested client code in S_Client_Code; the other
            // rows leave it unset.
            if (!Equals(finalbilist, null) && finalbilist.Count > 0)
            {
                finalbilist[0].S_Client_Code = clientCode;
            }

            // An empty list produces no groups, so finalbilist[0] is never read when there are no
            // rows. Each group overwrites the total of its type, so with several clients the last
            // group's sum is kept.
            foreach (var Detail in finaltotal)
            {
                // Type "R" fills R_Total; any other value, null included, fills P_Total. Rows R
                // 100, R 50 and P 30 for one client give R_Total 150 and P_Total 30.
                if (Detail.ckey.cType == "R")
                {
                    finalbilist[0].R_Total = Detail.Amont;
                }
                else
                {
                    finalbilist[0].P_Total = Detail.Amont;
                }
            }
            return finalbilist;
        }
    }
}
