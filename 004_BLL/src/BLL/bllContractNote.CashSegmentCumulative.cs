/*
 * Nested helpers for bllCashSegmentCumulative that turn DataRows into model objects, filter and
 * match rows, and fetch cost-basis tables. DelegateCache maps single rows onto Model types. The
 * two *SummaryState classes hold expected key values and test rows against them, with a decimal
 * flag column equal to zero or one. CostBasisRequest carries one shared set of query arguments.
 * Each call of ComputeCostBasis fills the ResultTables slot picked by its boxed integer index, so
 * the list must already hold that many slots.
 */
using BLL;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;

namespace BLL
{
    public partial class bllCashSegmentCumulative : DummyBllDisposable
    {
        private sealed partial class DelegateCache
        {
            /// <summary>
            /// Copies one cash-segment row into the model column by column; the row must contain
            /// every named column or the indexer throws.
            /// </summary>
            internal Model.CashTransactionSegSC MapCashSegment(DataRow dr) => new Model.CashTransactionSegSC
            {
                CCLIENTCODE = bllBase.String(dr["cClientCode"], true),
                CCLIENAME = bllBase.String(dr["cBillClientName"], true),
                CBRCODE = bllBase.String(dr["BrCode"], true),
                CTERMCODE = bllBase.String(dr["cTermCode"], true),
                CDEALERCODE = bllBase.String(dr["cMaintainDealerCode"], true),
                CFAMILY = bllBase.String(dr["cmaintainFamilyCode"], true),
                CTEAMLEADER = bllBase.String(dr["cMaintainTeamCode"], true),
                CINTRODUCERCODE = bllBase.String(dr["cMaintainIntroCode"], true),
                CRELATIONSHIPCODE = bllBase.String(dr["cMaintainAssTermCode"], true),
                CEXCHCODE = bllBase.String(dr["cChainCode"], true),
                CBOOKTYPE = bllBase.String(dr["cBookType"], true),
                CBOOKTYPECODE = bllBase.String(dr["cChainLookupCode"], true),
                NVALLAN = bllBase.Int32(dr["nValidationLan"]),
                CBILLNUMBER = bllBase.String(dr["cBillNumber"], true),
                DBILLDATE = bllBase.DateTime(dr["dBillDate"]),
                DOPENINGDATE = bllBase.DateTime(dr["dOpeningDate"]),
                NBILLDAMOUNT = bllBase.Double(dr["nBillDAmount"]),
                NBILLCAMOUNT = bllBase.Double(dr["nBillCAmount"]),
                NDRMARGIN = bllBase.Double(dr["nDRMargin"]),
                NCRMARGIN = bllBase.Double(dr["nCRMargin"]),
                NPRODUCTCODE = bllBase.Int32(dr["nProductCode"]),
                CPRODUCTDESCRIPTION = bllBase.String(dr["cProductDescription"], true),
            };

            /// <summary>
            /// Returns the column named by the string table entry as a string; the direct cast
            /// throws on DBNull, unlike the bllBase converters used by the mappers.
            /// </summary>
            internal string GetCodeValue(DataRow dr) => (string)dr[Reports.StringTable.Get(65798)];

            /// <summary>
            /// Maps one portfolio-detail row; nDtoftran goes through Int64 while the quantity, rate
            /// and charge columns go through Double.
            /// </summary>
            internal Model.SYDALIAPortfoliodet MapPortfolioDetail(DataRow dr) => new Model.SYDALIAPortfoliodet
            {
                cRemarks = bllBase.String(dr["cRemarks"], true),
                cClientcode = bllBase.String(dr["cClientcode"], true),
                cStkcode = bllBase.String(dr["cStkCode"], true),
                cSymbol = bllBase.String(dr["cSymbol"], true),
                cSeries = bllBase.String(dr["cSeries"], true),
                cSettlement = bllBase.String(dr["cSettlement"], true),
                nDtoftran = bllBase.Int64(dr["nDtoftran"]),
                nBuyqty = bllBase.Double(dr["nBuyqty"]),
                nSellqty = bllBase.Double(dr["nSellqty"]),
                nBuynetrate = bllBase.Double(dr["nBuynetrate"]),
                nSellnetrate = bllBase.Double(dr["nSellnetrate"]),
                nBuymktrate = bllBase.Double(dr["nBuymktrate"]),
                nSellmktrate = bllBase.Double(dr["nSellmktrate"]),
                nServicetax = bllBase.Double(dr["nServicetax"]),
                nRegulatorychg = bllBase.Double(dr["nRegulatorychg"]),
                nStampduty = bllBase.Double(dr["nStampduty"]),
                nDeliverystt = bllBase.Double(dr["nDeliverystt"]),
                nJobbingstt = bllBase.Double(dr["nJobbingstt"]),
                cBuysell = bllBase.String(dr["cBuysell"], true),
                cPortfoliotype = bllBase.String(dr["cPortfoliotype"], true),
                cExchange = bllBase.String(dr["cExchange"], true),
                cIsincode = bllBase.String(dr["cIsincode"], true),
                cTermcode = bllBase.String(dr["cTermcode"], true),
                cBooktype = bllBase.String(dr["cBooktype"], true),
                cTxnmodel = bllBase.String(dr["cTxnModel"], true),
            };

            /// <summary>
            /// Uses BLLConverter lookups by column name instead of bllBase and the row indexer, so
            /// null handling follows BLLConverter.
            /// </summary>
            internal Model.EPIlstSC1 MapEpiList(DataRow dr) => new Model.EPIlstSC1
            {
                CCLIENTCODE = BLLConverter.GetString(dr, "cClientCode"),
                CCLIENTNAME = BLLConverter.GetString(dr, "cClientName"),
                CTERMCODE = BLLConverter.GetString(dr, "cTermCode"),
                CBRANCHCODE = BLLConverter.GetString(dr, "cBranchCode"),
                CSCRIPCODE = BLLConverter.GetString(dr, "cScripCode"),
                CSCRIPNAME = BLLConverter.GetString(dr, "cScripName"),
                CMEMBERCODE = BLLConverter.GetString(dr, "cMemberCode"),
                CSTKCODE = BLLConverter.GetString(dr, "cStkCode"),
                NFINALBILLAMOUNT = BLLConverter.GetDouble(dr, "nFinalBillAmount"),
                NEDITABLEAMOUNT = BLLConverter.GetDouble(dr, "nEditableAmount"),
            };
        }

        /// <summary>
        /// Holds the client, branch and scrip values a row must carry, and splits matches on the
        /// decimal flag column being exactly 0 or 1.
        /// </summary>
        private sealed class CashSummaryState
        {
            public string ExpectedClientCode;
            public string ExpectedBranchCode;
            public string ExpectedScriptCode;
            /// <summary>
            /// Has the same signature as the match methods below, so one of them can be kept as a
            /// reusable Where predicate.
            /// </summary>
            public Func<DataRow, bool> ZeroMatchPredicate;
            public Func<DataRow, bool> OneMatchPredicate;

            internal bool IsZeroAmountMatch(DataRow dr)
            {
                // String == compares ordinally and case-sensitively, with no trimming, so "C1 "
                // does not match "C1". A null expected value matches only rows where the column is
                // DBNull.
                return dr.Field<string>("cClientCode") == ExpectedClientCode
                    && dr.Field<string>("cBranchCode") == ExpectedBranchCode
                    && dr.Field<string>("cScripCode") == ExpectedScriptCode
                    && dr.Field<decimal>(Reports.StringTable.Get(1401940)) == decimal.Zero;
            }

            /// <summary>
            /// Same test as IsZeroAmountMatch, except the flag must equal decimal.One; a row with
            /// flag 2 matches neither method.
            /// </summary>
            internal bool IsOneAmountMatch(DataRow dr)
            {
                return dr.Field<string>("cClientCode") == ExpectedClientCode
                    && dr.Field<string>("cBranchCode") == ExpectedBranchCode
                    && dr.Field<string>("cScripCode") == ExpectedScriptCode
                    && dr.Field<decimal>(Reports.StringTable.Get(1401940)) == decimal.One;
            }
        }

        /// <summary>
        /// Extends the cash key with a series column and a quantity column compared as text, again
        /// split on the 0 or 1 flag.
        /// </summary>
        private sealed class DervSummaryState
        {
            public string ExpectedClientCode;
            public string ExpectedBranchCode;
            public string ExpectedScriptCode;
            public string ExpectedSeries;
            /// <summary>
            /// Must be written exactly as Convert.ToString renders the decimal under the current
            /// culture, including its scale.
            /// </summary>
            public string ExpectedQuantityText;
            public Func<DataRow, bool> ZeroMatchPredicate;
            public Func<DataRow, bool> OneMatchPredicate;

            internal bool IsZeroExtendedMatch(DataRow dr)
            {
                return dr.Field<string>("cClientCode") == ExpectedClientCode
                    && dr.Field<string>("cBranchCode") == ExpectedBranchCode
                    && dr.Field<string>("cScripCode") == ExpectedScriptCode
                    && dr.Field<string>(Reports.StringTable.Get(207420)) == ExpectedSeries
                    && Convert.ToString(dr.Field<decimal>(Reports.StringTable.Get(207370))) == ExpectedQuantityText
                    && dr.Field<decimal>(Reports.StringTable.Get(1401940)) == decimal.Zero;
            }

            /// <summary>
            /// Same test as IsZeroExtendedMatch but requires the flag to be 1.
            /// </summary>
            internal bool IsOneExtendedMatch(DataRow dr)
            {
                return dr.Field<string>("cClientCode") == ExpectedClientCode
                    && dr.Field<string>("cBranchCode") == ExpectedBranchCode
                    && dr.Field<string>("cScripCode") == ExpectedScriptCode
                    && dr.Field<string>(Reports.StringTable.Get(207420)) == ExpectedSeries
                    && Convert.ToString(dr.Field<decimal>(Reports.StringTable.Get(207370))) == ExpectedQuantityText
                    && dr.Field<decimal>(Reports.StringTable.Get(1401940)) == decimal.One;
            }
        }

        /// <summary>
        /// Holds one set of filter arguments shared by every indexed call of ComputeCostBasis. Only
        /// the slot index changes between calls.
        /// </summary>
        private sealed class CostBasisRequest
        {
            /// <summary>
            /// Must already hold at least i+1 entries before ComputeCostBasis(i) runs, because the
            /// call assigns by index and does not add.
            /// </summary>
            public List<DataTable> ResultTables;
            public bllCashSegmentCumulative Owner;
            public int CompanyId;
            public string ClientCode;
            public int SegmentId;
            public string TermCode;
            public int BookTypeId;
            public int ExchangeId;
            public DateTime FromDate;
            public DateTime ToDate;
            public int PeriodStart;
            public int PeriodEnd;
            public int ProductId;
            public string DealerCode;
            public string FamilyCode;
            public string SettlementCode;
            public string PortfolioType;
            public int LedgerId;
            public DateTime OpeningDate;
            public string RemarksText;
            public int ExtraFlag;
            /// <summary>
            /// Has the same object-taking signature as ComputeCostBasis, so that method can be
            /// stored here as the per-index action.
            /// </summary>
            public Action<object> LoopAction;

            internal void ComputeCostBasis(object state)
            {
                // The state object must be a boxed int; anything else makes the cast throw before
                // the try block is reached.
                int i = (int)state;
                try
                {
                    string PrTostring = "";
                    // Builds three consecutive capital letters from the index. For i=0 this gives
                    // "pA.B.C,", and for i=1 it gives "pD.E.F,". Above i=8 the codes run past 'Z'
                    // into punctuation.
                    PrTostring = "p" + ((char)((i * 3) + 65)).ToString() + "." + ((char)((i * 3) + 66)).ToString() + "." + ((char)((i * 3) + 67)).ToString() + "," ;

                    // Each index gets its own DAL instance built from the owner's current user.
                    // The result replaces whatever was in slot i.
                    ResultTables[i] = new DAL.dalCashSegmentCumulative(Owner.CurrUserObj).getCashSegmentCostBasis(CompanyId, ClientCode, SegmentId, TermCode, BookTypeId, ExchangeId, FromDate, ToDate, PeriodStart, PeriodEnd, ProductId, DealerCode, FamilyCode, PrTostring, SettlementCode, PortfolioType, LedgerId, OpeningDate, RemarksText, ExtraFlag, 1);
                }
                catch (Exception x)
                {
                    // Writes the index and the exception message to a file in the download folder
                    // before rethrowing, so a failed slot leaves a trace on disk.
                    File.WriteAllText(string.Format(bllBase.getDownloadPath("")+"fileDataError_{0}_{1}.txt", i, bllBase.getFileName()), string.Format("Cost Basis File Process : {0} In Error - {1}",i,x.Message));
                    throw x;
                }
            }
        }

        /// <summary>
        /// Compares rows against the client code of a grouping's first row.
        /// </summary>
        private sealed class GroupClosure
        {
            public IGrouping<string, DataRow> Group;

            /// <summary>
            /// Compares the trimmed string-table column of dr with the trimmed cClientCode of the
            /// group's first row, not with Group.Key. A null in either value throws on Trim.
            /// </summary>
            internal bool MatchesGroupKey(DataRow dr) => dr.Field<string>(Reports.StringTable.Get(132611)).Trim() == Group.FirstOrDefault().Field<string>("cClientCode").Trim();
        }

        /// <summary>
        /// Mirror of GroupClosure. The candidate row supplies cClientCode, and the fixed reference
        /// row supplies the string-table column.
        /// </summary>
        private sealed class RowKeyMatcher
        {
            public DataRow ReferenceRow;
            /// <summary>
            /// Same shape as MatchesReferenceKey, so that method can be held here as a predicate.
            /// </summary>
            public Func<DataRow, bool> KeyPredicate;

            /// <summary>
            /// Both sides are trimmed, so trailing or leading spaces do not block a match; case
            /// still must agree.
            /// </summary>
            internal bool MatchesReferenceKey(DataRow dr) => dr.Field<string>("cClientCode").Trim() == ReferenceRow.Field<string>(Reports.StringTable.Get(132611)).Trim();
        }

        private sealed partial class CashSegmentRowLoader
        {
            /// <summary>
            /// Table shared with the loader's other members.
            /// </summary>
            public DataTable ResultTable;
            public bllCashSegmentCumulative Owner;
            /// <summary>
            /// Branch value the loader works with.
            /// </summary>
            public string BranchKey;
        }
    }
}
