/*
 * Turns the DataTables returned by the DAL turnover report queries into lists of Model.getTurnOver
 * objects, one object per row and in row order. Each method builds a DAL.BLLGetTurnOver on the
 * context from GetBDbContext and passes the date range, terminal code and client through to it.
 * Text columns that may be absent are guarded with Columns.Contains and fall back to an empty
 * string. The numeric amount columns are read without a guard, so the query result must contain
 * them. GetReport_Trades maps more fields than GetReport: the branch and hierarchy codes and the
 * buy/sell brokerage split.
 */
using Model;
using System;
using System.Data;
using System.Linq.Expressions;

namespace BLL
{
    using System.Collections.Generic;

    public partial class BLLGetTurnOver : BLL.BllDisposable
    {
        /// <summary>
        /// Returns an empty list, not null, when the DAL table has no rows. DDATEOFTRAN is read
        /// here without a column check, so a result without it throws, unlike in GetReport_Trades.
        /// </summary>
        public List<Model.getTurnOver> GetReport(DateTime Date, DateTime ToDate, string TermCode, string Client)

        {
            // The DAL type shares this class's name but lives in namespace DAL, and a new instance
            // is created on every call.
            DAL.BLLGetTurnOver Bll = new DAL.BLLGetTurnOver(this.GetBDbContext());
            // The four arguments are forwarded unchanged and no validation or defaulting is done
            // at this level.
            var MarketTable = Bll.GetReport(Date, ToDate, TermCode, Client);
            List<getTurnOver> getTurnOver = new List<getTurnOver>();
            foreach (DataRow dr in MarketTable.Rows)
            {
                // Each guarded text column checks Columns.Contains first, because indexing a
                // DataRow by a missing column name throws. The ?? then turns a null from
                // bllBase.String into an empty string. Every unguarded Double column must exist in
                // the result.
                var resp = new Model.getTurnOver
                {
                    DDATEOFTRAN = bllBase.DateTime(dr["DDATEOFTRAN"]),
                    CUCCCLIENTCATEGORY = MarketTable.Columns.Contains("CUCCCLIENTCATEGORY") ? bllBase.String(dr["CUCCCLIENTCATEGORY"]) ?? string.Empty : string.Empty,
                    CCLIENTCATEGORY = MarketTable.Columns.Contains("CCLIENTCATEGORY") ? bllBase.String(dr["CCLIENTCATEGORY"]) ?? string.Empty : string.Empty,
                    CASHGROSSPURCH = bllBase.Double(dr["CASHGROSSPURCH"]),
                    DERGROSSPURCH = bllBase.Double(dr["DERGROSSPURCH"]),
                    CASHGROSSSALES = bllBase.Double(dr["CASHGROSSSALES"]),
                    DERGROSSSALES = bllBase.Double(dr["DERGROSSSALES"]),
                    CASHTOTALVOL = bllBase.Double(dr["CASHTOTALVOL"]),
                    DERTOTALVOL = bllBase.Double(dr["DERTOTALVOL"]),
                    TOTALVOL = bllBase.Double(dr["TOTALVOL"]),
                    CASHBROKERAGE = bllBase.Double(dr["CASHBROKERAGE"]),
                    DERBROKERAGE = bllBase.Double(dr["DERBROKERAGE"]),
                    BROKERAGE = bllBase.Double(dr["BROKERAGE"]),
                    CASHVOLPER = bllBase.Double(dr["CASHVOLPER"]),
                    DERVOLPER = bllBase.Double(dr["DERVOLPER"]),
                    VOLPER = bllBase.Double(dr["VOLPER"]),
                    CASHNETBROKERAGE = bllBase.Double(dr["CASHNETBROKERAGE"]),
                    CASHNETVOLPER = bllBase.Double(dr["CASHNETVOLPER"]),
                    DERNETBROKERAGE = bllBase.Double(dr["DERNETBROKERAGE"]),
                    DERNETVOLPER = bllBase.Double(dr["DERNETVOLPER"]),
                    NETBROKERAGE = bllBase.Double(dr["NETBROKERAGE"]),
                    NETVOLPER = bllBase.Double(dr["NETVOLPER"]),
                    NINCLBROK = bllBase.Double(dr["NINCLBROK"]),
                    NCASHINCLBROK = bllBase.Double(dr["NCASHINCLBROK"]),
                    NDERINCLBROK = bllBase.Double(dr["NDERINCLBROK"]),
                    NREFUND = bllBase.Double(dr["NREFUND"]),
                    NCASHREFUND = bllBase.Double(dr["NCASHREFUND"]),
                    NDERREFUND = bllBase.Double(dr["NDERREFUND"]),
                    CEXCHLEVEL = MarketTable.Columns.Contains("CEXCHLEVEL") ? bllBase.String(dr["CEXCHLEVEL"]) ?? string.Empty : ""
                };

                // Items are appended in DataTable row order, so any sorting done by the query
                // carries through to the caller.
                getTurnOver.Add(resp);
            }
            return getTurnOver;
        }

        /// <summary>
        /// Maps the trade-level result. It differs from GetReport in guarding the date column and
        /// in mapping branch, region, dealer and brokerage-split fields.
        /// </summary>
        public List<getTurnOver> GetReport_Trades(DateTime Date, DateTime ToDate, string TermCode, string Client)

        {
            DAL.BLLGetTurnOver Bll = new DAL.BLLGetTurnOver(this.GetBDbContext());
            var MarketTable = Bll.GetReport_Trades(Date, ToDate, TermCode, Client);
            List<getTurnOver> getTurnOver = new List<getTurnOver>();

            // When the table has no rows, the loop is skipped and an empty list is returned.
            foreach (DataRow dr in MarketTable.Rows)
            {
                var resp = new getTurnOver();

                // A missing date column yields DateTime.MinValue instead of an exception, so
                // callers may see MinValue as a placeholder date.
                resp.DDATEOFTRAN = MarketTable.Columns.Contains("DDATEOFTRAN") ? bllBase.DateTime(dr["DDATEOFTRAN"]) : DateTime.MinValue;
                resp.CEXCHLEVEL = MarketTable.Columns.Contains("CEXCHLEVEL") ? bllBase.String(dr["CEXCHLEVEL"]) ?? string.Empty : "";
                resp.CBRANCHCODE= MarketTable.Columns.Contains("CBRANCHCODE") ? bllBase.String(dr["CBRANCHCODE"]) ?? string.Empty : "";
                // Unlike the lines around it, this field is read through BLLConverter.GetString
                // with the row and column name. Its handling of a missing or null column is
                // therefore whatever that helper does, not the Contains-and-empty-string pattern.
                resp.cBranchstate = BLLConverter.GetString(dr, "CBRANCHSTATE");
                resp.CFAMILYCODE = MarketTable.Columns.Contains("CFAMILYCODE") ? bllBase.String(dr["CFAMILYCODE"]) ?? string.Empty : "";
                resp.CROCODE = MarketTable.Columns.Contains("CROCODE") ? bllBase.String(dr["CROCODE"]) ?? string.Empty : "";
                resp.CZOCODE = MarketTable.Columns.Contains("CZOCODE") ? bllBase.String(dr["CZOCODE"]) ?? string.Empty : "";
                resp.CRONAME = MarketTable.Columns.Contains("CRONAME") ? bllBase.String(dr["CRONAME"]) ?? string.Empty : "";
                resp.CZONAME = MarketTable.Columns.Contains("CZONAME") ? bllBase.String(dr["CZONAME"]) ?? string.Empty : "";
                resp.CBRANCHNAME = MarketTable.Columns.Contains("CBRANCHNAME") ? bllBase.String(dr["CBRANCHNAME"]) ?? string.Empty : "";
                // Every hierarchy and code field in this block follows the same rule: absent
                // column or null value both become an empty string, so the two cases cannot be
                // told apart afterwards.
                resp.CSUBGROUPCODE = MarketTable.Columns.Contains("CSUBGROUPCODE") ? bllBase.String(dr["CSUBGROUPCODE"]) ?? string.Empty : "";
                resp.CTERMINALCODE = MarketTable.Columns.Contains("CTERMINALCODE") ? bllBase.String(dr["CTERMINALCODE"]) ?? string.Empty : "";
                resp.CSUBFAMILY = MarketTable.Columns.Contains("CSUBFAMILY") ? bllBase.String(dr["CSUBFAMILY"]) ?? string.Empty : "";
                resp.CDEALERCODE = MarketTable.Columns.Contains("CDEALERCODE") ? bllBase.String(dr["CDEALERCODE"]) ?? string.Empty : "";
                resp.CTEAMLEADERCODE = MarketTable.Columns.Contains("CTEAMLEADERCODE") ? bllBase.String(dr["CTEAMLEADERCODE"]) ?? string.Empty : "";
                resp.CINTRODUCERCODE = MarketTable.Columns.Contains("CINTRODUCERCODE") ? bllBase.String(dr["CINTRODUCERCODE"]) ?? string.Empty : "";
                resp.CRELATIONSHIPCODE = MarketTable.Columns.Contains("CRELATIONSHIPCODE") ? bllBase.String(dr["CRELATIONSHIPCODE"]) ?? string.Empty : "";
                resp.CUCCCLIENTCATEGORY = MarketTable.Columns.Contains("CUCCCLIENTCATEGORY") ? bllBase.String(dr["CUCCCLIENTCATEGORY"]) ?? string.Empty : "";
                resp.CCLIENTCATEGORY = MarketTable.Columns.Contains("CCLIENTCATEGORY") ? bllBase.String(dr["CCLIENTCATEGORY"]) ?? string.Empty : "";

                // The amounts from here through NDERREFUND have no column guard, so the trades
                // query must return all of them or the row indexer throws.
                resp.CASHGROSSPURCH = bllBase.Double(dr["CASHGROSSPURCH"]);
                resp.DERGROSSPURCH = bllBase.Double(dr["DERGROSSPURCH"]);
                resp.CASHGROSSSALES = bllBase.Double(dr["CASHGROSSSALES"]);
                resp.DERGROSSSALES = bllBase.Double(dr["DERGROSSSALES"]);
                resp.CASHTOTALVOL = bllBase.Double(dr["CASHTOTALVOL"]);
                resp.DERTOTALVOL = bllBase.Double(dr["DERTOTALVOL"]);
                resp.TOTALVOL = bllBase.Double(dr["TOTALVOL"]);
                resp.CASHBROKERAGE = bllBase.Double(dr["CASHBROKERAGE"]);
                resp.DERBROKERAGE = bllBase.Double(dr["DERBROKERAGE"]);
                resp.BROKERAGE = bllBase.Double(dr["BROKERAGE"]);
                resp.CASHVOLPER = bllBase.Double(dr["CASHVOLPER"]);
                resp.DERVOLPER = bllBase.Double(dr["DERVOLPER"]);
                resp.VOLPER = bllBase.Double(dr["VOLPER"]);
                resp.CASHNETBROKERAGE = bllBase.Double(dr["CASHNETBROKERAGE"]);
                resp.CASHNETVOLPER = bllBase.Double(dr["CASHNETVOLPER"]);
                resp.DERNETBROKERAGE = bllBase.Double(dr["DERNETBROKERAGE"]);
                resp.DERNETVOLPER = bllBase.Double(dr["DERNETVOLPER"]);
                resp.NETBROKERAGE = bllBase.Double(dr["NETBROKERAGE"]);
                resp.NETVOLPER = bllBase.Double(dr["NETVOLPER"]);
                resp.NINCLBROK = bllBase.Double(dr["NINCLBROK"]);
                resp.NCASHINCLBROK = bllBase.Double(dr["NCASHINCLBROK"]);
                resp.NDERINCLBROK = bllBase.Double(dr["NDERINCLBROK"]);
                resp.NREFUND = bllBase.Double(dr["NREFUND"]);
                resp.NCASHREFUND = bllBase.Double(dr["NCASHREFUND"]);
                resp.NDERREFUND = bllBase.Double(dr["NDERREFUND"]);
                // The six brokerage-split columns are optional and default to 0 when absent. They
                // are read through bllBase.Int64 rather than Double, so they are stored as
                // whole-number values, unlike the other amounts.
                resp.nCashbuybrokerage = MarketTable.Columns.Contains("nCashbuybrokerage") ? bllBase.Int64(dr["nCashbuybrokerage"]) : 0;
                resp.nCashSellbrokerage = MarketTable.Columns.Contains("nCashSellbrokerage") ? bllBase.Int64(dr["nCashSellbrokerage"]) : 0;
                resp.nFobuybrokerage = MarketTable.Columns.Contains("nFobuybrokerage") ? bllBase.Int64(dr["nFobuybrokerage"]) : 0;
                resp.nFoSellbrokerage = MarketTable.Columns.Contains("nFoSellbrokerage") ? bllBase.Int64(dr["nFoSellbrokerage"]) : 0;
                resp.nTotalbuybrokerage = MarketTable. Columns.Contains("nTotalbuybrokerage") ? bllBase.Int64(dr["nTotalbuybrokerage"]) : 0;
                resp.nTotalsellbrokerage = MarketTable. Columns.Contains("nTotalsellbrokerage") ? bllBase.Int64(dr["nTotalsellbrokerage"]) : 0;
                // Each row produces exactly one entry, so duplicate rows in the DAL result stay
                // duplicated here.
                getTurnOver.Add(resp);
            }
            // The list holds every mapped row and is returned as is, with no totals or grouping
            // applied at this level.
            return getTurnOver;
        }


    }
}
