/*
 * Turns single DataRow records into model objects for share breakups, a depository ledger view,
 * payout requests and pledge pickup, and adds two tests on a row's debit quantity. Each mapper
 * takes one row and fills a new object with an object initializer, reading every value by column
 * name through BLLConverter's typed getters. The mappers keep no state between calls. Since each
 * takes only a DataRow, they can serve as selectors or filters over a table's rows. The column
 * names written here must match the result set exactly, so a column renamed in a query has to be
 * renamed here too. CmsBankRowMapper only holds a DataTable reference in this file.
 */
#region Using Directives

using System.Data;
using DAL;
using Model;

#endregion

namespace BLL
{
    public partial class bllTransactionBook : BllDisposable
    {
        private sealed partial class DelegateCache
        {
            /// <summary>
            /// Builds a ModBreakupSC from one row: first the sale side (client, hierarchy and DP
            /// codes), then the purchase side under CPUR-prefixed columns, then the transfer and
            /// product fields. Most columns are read as strings. NVALLAN, NTRFVALLAN and both
            /// product codes are read as Int32, and every quantity column (NSALEQTY, NRUNSALE,
            /// NMISMATCHQTY, NRUNPUR, NFINALQTY) is read as double. Nothing is computed here, so
            /// NFINALQTY is taken as stored and is not worked out from the sale and mismatch
            /// quantities.
            /// </summary>
            internal ModBreakupSC ToBreakupModel(DataRow row)
            {
                // Each property is set only from the column of its own name. Any ModBreakupSC
                // property not listed here keeps its default.
                return new ModBreakupSC
                {
                    CSALECLIENTCODE = BLLConverter.GetString(row, "CSALECLIENTCODE"),
                    CCLIENTNAME = BLLConverter.GetString(row, "CCLIENTNAME"),
                    CTERMCODE = BLLConverter.GetString(row, "CTERMCODE"),
                    CFAMILY = BLLConverter.GetString(row, "CFAMILY"),
                    CBRANCHCODE = BLLConverter.GetString(row, "CBRANCHCODE"),
                    CSUBFAMILY = BLLConverter.GetString(row, "CSUBFAMILY"),
                    CDEALERCODE = BLLConverter.GetString(row, "CDEALERCODE"),
                    CTEAMLEADER = BLLConverter.GetString(row, "CTEAMLEADER"),
                    CINTRODUCERCODE = BLLConverter.GetString(row, "CINTRODUCERCODE"),
                    CRELATIONSHIPCODE = BLLConverter.GetString(row, "CRELATIONSHIPCODE"),
                    CSCRIPCODE = BLLConverter.GetString(row, "CSCRIPCODE"),
                    CEXCHCODE = BLLConverter.GetString(row, "CEXCHCODE"),
                    CBOOKTYPECODE = BLLConverter.GetString(row, "CBOOKTYPECODE"),
                    CBOOKTYPE = BLLConverter.GetString(row, "CBOOKTYPE"),
                    NVALLAN = BLLConverter.GetInt32(row, "NVALLAN"),
                    COPERATION = BLLConverter.GetString(row, "COPERATION"),
                    CDPCODE = BLLConverter.GetString(row, "CDPCODE"),
                    CDPID = BLLConverter.GetString(row, "CDPID"),
                    CRECDEPOSITORY = BLLConverter.GetString(row, "CRECDEPOSITORY"),
                    NSALEQTY = BLLConverter.GetDouble(row, "NSALEQTY"),
                    NRUNSALE = BLLConverter.GetDouble(row, "NRUNSALE"),
                    CPURCHCLIENTCODE = BLLConverter.GetString(row, "CPURCHCLIENTCODE"),
                    CPURCLIENTNAME = BLLConverter.GetString(row, "CPURCLIENTNAME"),
                    CPURTERMCODE = BLLConverter.GetString(row, "CPURTERMCODE"),
                    CPURFAMILY = BLLConverter.GetString(row, "CPURFAMILY"),
                    CPURBRANCHCODE = BLLConverter.GetString(row, "CPURBRANCHCODE"),
                    CPURSUBFAMILY = BLLConverter.GetString(row, "CPURSUBFAMILY"),
                    CPURDEALERCODE = BLLConverter.GetString(row, "CPURDEALERCODE"),
                    CPURTEAMLEADER = BLLConverter.GetString(row, "CPURTEAMLEADER"),
                    CPURINTRODUCERCODE = BLLConverter.GetString(row, "CPURINTRODUCERCODE"),
                    CPURRELATIONSHIPCODE =
                        BLLConverter.GetString(row, "CPURRELATIONSHIPCODE"),
                    NMISMATCHQTY = BLLConverter.GetDouble(row, "NMISMATCHQTY"),
                    NRUNPUR = BLLConverter.GetDouble(row, "NRUNPUR"),
                    NFINALQTY = BLLConverter.GetDouble(row, "NFINALQTY"),
                    CBENDPCODE = BLLConverter.GetString(row, "CBENDPCODE"),
                    CBENDPID = BLLConverter.GetString(row, "CBENDPID"),
                    CGIVDEPOSITORY = BLLConverter.GetString(row, "CGIVDEPOSITORY"),
                    CCLIENTDPCODE = BLLConverter.GetString(row, "CCLIENTDPCODE"),
                    CCLIENTDPID = BLLConverter.GetString(row, "CCLIENTDPID"),
                    CCLIENTGIVDEPOSITORY =
                        BLLConverter.GetString(row, "CCLIENTGIVDEPOSITORY"),
                    CTRFBOOKTYPECODE = BLLConverter.GetString(row, "CTRFBOOKTYPECODE"),
                    NTRFVALLAN = BLLConverter.GetInt32(row, "NTRFVALLAN"),
                    NPURPRODUCTCODE = BLLConverter.GetInt32(row, "NPURPRODUCTCODE"),
                    NSALEPRODUCTCODE = BLLConverter.GetInt32(row, "NSALEPRODUCTCODE"),
                    cPayoutstatusquo = BLLConverter.GetString(row, "cPayoutstatusquo")
                };
            }

            /// <summary>
            /// Despite the name, this tests a quantity column, nDebitQty, and returns true only
            /// when it is below zero. For example -5m gives true while 0m and 3m give false. Any
            /// row for which this returns true also passes HasNonZeroAmount.
            /// </summary>
            internal bool IsNegativeAmount(DataRow row)
            {
                // Field<decimal> reads the raw value rather than going through BLLConverter. The
                // column must therefore exist and hold a decimal: a DBNull or a value of another
                // type throws InvalidCastException instead of falling back to a default. The
                // comparison is an exact decimal one.
                return row.Field<decimal>("nDebitQty") < 0m;
            }

            /// <summary>
            /// Returns true for both positive and negative quantities and false only at exactly
            /// zero. Because decimal equality ignores scale, 0.00m counts as zero and gives false,
            /// while -0.01m gives true.
            /// </summary>
            internal bool HasNonZeroAmount(DataRow row)
            {
                // Reads nDebitQty the same way as IsNegativeAmount and so has the same rule: the
                // column must hold a non-null decimal. ToLedgerZoom reads a column spelled
                // NDEBITQTY as a double through BLLConverter, so the two paths use different
                // numeric types.
                return row.Field<decimal>("nDebitQty") != 0m;
            }

            /// <summary>
            /// Maps one depository ledger row into MarPOAPLedZoom: the client BO id, the
            /// transaction date (read with GetDateTime) and the ISIN code. It also maps the
            /// transaction number, which is read as a double rather than an integer, and the
            /// description. The debit, credit and running balance columns are read as doubles.
            /// </summary>
            internal MarPOAPLedZoom ToLedgerZoom(DataRow row)
            {
                // The running balance is copied from the row and not rebuilt from the debit and
                // credit quantities. Any change to how it is worked out belongs in the query, not
                // here.
                return new MarPOAPLedZoom
                {
                    CCLIENTBOID = BLLConverter.GetString(row, "CCLIENTBOID"),
                    DTRANSACTIONDATE = BLLConverter.GetDateTime(row, "DTRANSACTIONDATE"),
                    CISINCODE = BLLConverter.GetString(row, "CISINCODE"),
                    NNSDLDPMTRANSACTIONNO =
                        BLLConverter.GetDouble(row, "NNSDLDPMTRANSACTIONNO"),
                    CNSDLDESCRIPTION = BLLConverter.GetString(row, "CNSDLDESCRIPTION"),
                    NDEBITQTY = BLLConverter.GetDouble(row, "NDEBITQTY"),
                    NRCREDITQTY = BLLConverter.GetDouble(row, "NRCREDITQTY"),
                    NRUNNINGBALANCE = BLLConverter.GetDouble(row, "NRUNNINGBALANCE")
                };
            }

            /// <summary>
            /// Builds a getPayoutRequestdata from one row. It reads the client identity, the
            /// hierarchy and term codes, the provider as Int32, and the bank account details as
            /// strings. Then it reads the overall, margin, MTF, interest, bill and final balance
            /// figures as doubles, along with the pay category string.
            /// </summary>
            internal getPayoutRequestdata ToPayoutRequest(DataRow row)
            {
                // The totals, such as nTotalOverallbalance, nOverallInterest and nFinalbalance,
                // are copied as delivered and not summed from the component columns beside them.
                // If the parts and the totals disagree, the difference comes from the source data.
                return new getPayoutRequestdata
                {
                    cClientcode = BLLConverter.GetString(row, "cClientcode"),
                    cClientname = BLLConverter.GetString(row, "cClientname"),
                    cFamily = BLLConverter.GetString(row, "cFamily"),
                    cBranchcode = BLLConverter.GetString(row, "cBranchcode"),
                    cSubFamily = BLLConverter.GetString(row, "cSubFamily"),
                    cDealercode = BLLConverter.GetString(row, "cDealercode"),
                    cTeamleader = BLLConverter.GetString(row, "cTeamleader"),
                    cIntroducercode = BLLConverter.GetString(row, "cIntroducercode"),
                    cRelationshipcode = BLLConverter.GetString(row, "cRelationshipcode"),
                    cTermcode = BLLConverter.GetString(row, "cTermcode"),
                    nProvider = BLLConverter.GetInt32(row, "nProvider"),

                    cBankaccountnumber =
                        BLLConverter.GetString(row, "cBankaccountnumber"),
                    cBankname = BLLConverter.GetString(row, "cBankname"),
                    nClientOverall = BLLConverter.GetDouble(row, "nClientOverall"),
                    nCashMarginOverall = BLLConverter.GetDouble(row, "nCashMarginOverall"),
                    nFoMarginOverall = BLLConverter.GetDouble(row, "nFoMarginOverall"),
                    nTotalOverallbalance =
                        BLLConverter.GetDouble(row, "nTotalOverallbalance"),
                    nAdhocamount = BLLConverter.GetDouble(row, "nAdhocamount"),
                    nUnRecoamount = BLLConverter.GetDouble(row, "nUnRecoamount"),
                    nMTfbalance = BLLConverter.GetDouble(row, "nMTfbalance"),
                    nTilldatebalance = BLLConverter.GetDouble(row, "nTilldatebalance"),
                    nTdaybalance = BLLConverter.GetDouble(row, "nTdaybalance"),
                    nTodayreceipt = BLLConverter.GetDouble(row, "nTodayreceipt"),
                    nMarginamount = BLLConverter.GetDouble(row, "nMarginamount"),
                    nTotalsumInterest = BLLConverter.GetDouble(row, "nTotalsumInterest"),
                    nTotalMtfInterest = BLLConverter.GetDouble(row, "nTotalMtfInterest"),
                    nOverallInterest = BLLConverter.GetDouble(row, "nOverallInterest"),
                    cClientpaycategory = BLLConverter.GetString(row, "cClientpaycategory"),
                    nCashBillfigure = BLLConverter.GetDouble(row, "nCashBillfigure"),
                    nCashNonmtfBillfigure =
                        BLLConverter.GetDouble(row, "nCashNonmtfBillfigure"),
                    nFinalbalance = BLLConverter.GetDouble(row, "nFinalbalance")
                };
            }

            /// <summary>
            /// Maps a pledge pickup row into getpledgepickupvalue. It reads the client and term
            /// codes, then code and name pairs for each level of the organisation (region, zone,
            /// branch, family, dealer, team leader, introducer, relationship, and the national,
            /// regional, area, branch, cluster and team heads or managers). Last come six numeric
            /// totals read as doubles.
            /// </summary>
            internal getpledgepickupvalue ToPledgePickup(DataRow row)
            {
                // Codes and names are read from separate columns, so a row can carry a code whose
                // name column is empty. Nothing here looks up or checks one against the other.
                return new getpledgepickupvalue
                {
                    CCLIENTCODE = BLLConverter.GetString(row, "CCLIENTCODE"),
                    CCLIENTNAME = BLLConverter.GetString(row, "CCLIENTNAME"),
                    CTERMCODE = BLLConverter.GetString(row, "CTERMCODE"),
                    CBRCODE = BLLConverter.GetString(row, "CBRCODE"),
                    CFAMILY = BLLConverter.GetString(row, "CFAMILY"),
                    CSUBCODE = BLLConverter.GetString(row, "CSUBCODE"),
                    CSUBFAMILY = BLLConverter.GetString(row, "CSUBFAMILY"),
                    CDEALERCODE = BLLConverter.GetString(row, "CDEALERCODE"),
                    CTEAMLEADER = BLLConverter.GetString(row, "CTEAMLEADER"),
                    CINTRODUCERCODE = BLLConverter.GetString(row, "CINTRODUCERCODE"),
                    CRELATIONSHIPCODE = BLLConverter.GetString(row, "CRELATIONSHIPCODE"),
                    CREGIONCODE = BLLConverter.GetString(row, "CREGIONCODE"),
                    CREGIONNAME = BLLConverter.GetString(row, "CREGIONNAME"),
                    CZONALCODE = BLLConverter.GetString(row, "CZONALCODE"),
                    CZONALNAME = BLLConverter.GetString(row, "CZONALNAME"),
                    CBRANCHNAME = BLLConverter.GetString(row, "CBRANCHNAME"),
                    CFAMILYNAME = BLLConverter.GetString(row, "CFAMILYNAME"),
                    CSUBFAMILYNAME = BLLConverter.GetString(row, "CSUBFAMILYNAME"),
                    CDEALERNAME = BLLConverter.GetString(row, "CDEALERNAME"),
                    CTEAMLEADERNAME = BLLConverter.GetString(row, "CTEAMLEADERNAME"),
                    CINTRODUCERNAME = BLLConverter.GetString(row, "CINTRODUCERNAME"),
                    CRELATIONSHIPNAME = BLLConverter.GetString(row, "CRELATIONSHIPNAME"),
                    CNATIONALHEADCODE = BLLConverter.GetString(row, "CNATIONALHEADCODE"),
                    CNATIONALHEADNAME = BLLConverter.GetString(row, "CNATIONALHEADNAME"),
                    CREGIONALHEADCODE = BLLConverter.GetString(row, "CREGIONALHEADCODE"),
                    CREGIONALHEADNAME = BLLConverter.GetString(row, "CREGIONALHEADNAME"),
                    CREGIONALMANAGERCODE =
                        BLLConverter.GetString(row, "CREGIONALMANAGERCODE"),
                    CREGIONALMANAGERNAME =
                        BLLConverter.GetString(row, "CREGIONALMANAGERNAME"),
                    CAREAMANAGERCODE = BLLConverter.GetString(row, "CAREAMANAGERCODE"),
                    CAREAMANAGERNAME = BLLConverter.GetString(row, "CAREAMANAGERNAME"),
                    CBRANCHMANAGERCODE =
                        BLLConverter.GetString(row, "CBRANCHMANAGERCODE"),
                    CBRANCHMANAGERNAME =
                        BLLConverter.GetString(row, "CBRANCHMANAGERNAME"),
                    CCLUSTERHEADCODE = BLLConverter.GetString(row, "CCLUSTERHEADCODE"),
                    CCLUSTERHEADNAME = BLLConverter.GetString(row, "CCLUSTERHEADNAME"),
                    CTEAMMANAGERCODE = BLLConverter.GetString(row, "CTEAMMANAGERCODE"),
                    CTEAMMANAGERNAME = BLLConverter.GetString(row, "CTEAMMANAGERNAME"),
                    NLEDBALANCE = BLLConverter.GetDouble(row, "NLEDBALANCE"),
                    NTOTALMARGIN = BLLConverter.GetDouble(row, "NTOTALMARGIN"),
                    NPLEDGETOTAL = BLLConverter.GetDouble(row, "NPLEDGETOTAL"),
                    NEXPLEDGETOTAL = BLLConverter.GetDouble(row, "NEXPLEDGETOTAL"),
                    NWASTEPLEDGE = BLLConverter.GetDouble(row, "NWASTEPLEDGE"),
                    NBALANCEUSED = BLLConverter.GetDouble(row, "NBALANCEUSED")
                };
            }
        }

        private sealed partial class CmsBankRowMapper
        {
            /// <summary>
            /// Public, mutable field with no initializer, so it is null until a caller assigns a
            /// table.
            /// </summary>
            public DataTable Table;
        }
    }
}
