/*
 * Turns DataRows from report queries into model objects for dealer summaries, client balances and
 * trade details. Each mapper is a small class holding a DataTable field that the caller assigns
 * first. Its map method then checks that table's column set before reading each value from the
 * row. A missing column falls back to an empty string or zero, so one mapper accepts result sets
 * that carry only some of the columns. Values are converted through the bllBase helpers, apart
 * from three client balance fields that go through BLLConverter.
 */
using Model;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Windows;

namespace BLL
{
    public partial class bllmutualfundSM : BllDisposable
    {
        #region Conversion

        private sealed partial class DealerRowMapper
        {
            /// <summary>
            /// Must be assigned before MapDealerRow runs, because every field's Contains check
            /// dereferences it and a null table throws NullReferenceException on the first field.
            /// The checks look at this table rather than at dr.Table, so rows passed in should come
            /// from it.
            /// </summary>
            public DataTable DealerTable;
            /// <summary>
            /// Builds one physicalflag from a dealer report row. Each column is read only when
            /// DealerTable has it; an absent text column gives an empty string and an absent
            /// numeric column gives zero, so one mapper serves report shapes with differing
            /// columns.
            /// </summary>
            internal physicalflag MapDealerRow(DataRow dr)
            {
                // Two rank fields read differently named columns: NRANKBROK comes from NBROKRANK
                // and NRANKTURN from NTURNRANK. Renaming either the property or the column means
                // keeping the other side in step. NNATIONALTRANK is converted with Double while
                // the other rank fields use Int32.
                physicalflag eo = new physicalflag
                {
                    CDEALERCODE = DealerTable.Columns.Contains("CDEALERCODE") ? bllBase.String(dr["CDEALERCODE"], true) : "",
                    CDEALERNAME = DealerTable.Columns.Contains("CDEALERNAME") ? bllBase.String(dr["CDEALERNAME"], true) : "",
                    CBRANCHCODE = DealerTable.Columns.Contains("CBRANCHCODE") ? bllBase.String(dr["CBRANCHCODE"], true) : "",
                    CBRANCHNAME = DealerTable.Columns.Contains("CBRANCHNAME") ? bllBase.String(dr["CBRANCHNAME"], true) : "",
                    CREGIONCODE = DealerTable.Columns.Contains("CREGIONCODE") ? bllBase.String(dr["CREGIONCODE"], true) : "",
                    CREGIONNAME = DealerTable.Columns.Contains("CREGIONNAME") ? bllBase.String(dr["CREGIONNAME"], true) : "",
                    NTURNOVER = DealerTable.Columns.Contains("NTURNOVER") ? bllBase.Double(dr["NTURNOVER"]) : 0,
                    NBROKERAGE = DealerTable.Columns.Contains("NBROKERAGE") ? bllBase.Double(dr["NBROKERAGE"]) : 0,
                    NGROSSPURCH = DealerTable.Columns.Contains("NGROSSPURCH") ? bllBase.Double(dr["NGROSSPURCH"]) : 0,
                    NGROSSSALES = DealerTable.Columns.Contains("NGROSSSALES") ? bllBase.Double(dr["NGROSSSALES"]) : 0,
                    NRANKBROK = DealerTable.Columns.Contains("NBROKRANK") ? bllBase.Int32(dr["NBROKRANK"]) : 0,
                    NRANKTURN = DealerTable.Columns.Contains("NTURNRANK") ? bllBase.Int32(dr["NTURNRANK"]) : 0,
                    NTRADES = DealerTable.Columns.Contains("NTRADES") ? bllBase.Int32(dr["NTRADES"]) : 0,
                    NUCC = DealerTable.Columns.Contains("NUCC") ? bllBase.Int32(dr["NUCC"]) : 0,
                    NTOTALREGIBROK = DealerTable.Columns.Contains("NTOTALREGIBROK") ? bllBase.Double(dr["NTOTALREGIBROK"]) : 0,
                    NAVGBROK = DealerTable.Columns.Contains("NAVGBROK") ? bllBase.Double(dr["NAVGBROK"]) : 0,
                    NRANKREGIONKBROK = DealerTable.Columns.Contains("NRANKREGIONKBROK") ? bllBase.Int32(dr["NRANKREGIONKBROK"]) : 0,
                    NRANKREGIONTURN = DealerTable.Columns.Contains("NRANKREGIONTURN") ? bllBase.Int32(dr["NRANKREGIONTURN"]) : 0,
                    NAVGBROKNATIONAL = DealerTable.Columns.Contains("NAVGBROKNATIONAL") ? bllBase.Double(dr["NAVGBROKNATIONAL"]) : 0,
                    NNATIONALTRANK = DealerTable.Columns.Contains("NNATIONALTRANK") ? bllBase.Double(dr["NNATIONALTRANK"]) : 0,
                };
                return eo;
            }
        }

        /// <summary>
        /// Maps client balance rows; ClientTable must be assigned before MapClientBalance is
        /// called, because every checked field dereferences it.
        /// </summary>
        private sealed class ClientBalanceMapper
        {
            /// <summary>
            /// Set by the caller before mapping. It decides which columns are read, but it does not
            /// check which columns a given row actually carries.
            /// </summary>
            public DataTable ClientTable;

            /// <summary>
            /// The Contains checks look at ClientTable, not at dr.Table, so rows passed in should
            /// come from that same table or the checks can disagree with the row.
            /// </summary>
            internal nripinbalance MapClientBalance(DataRow dr)
            {
                // The last three fields skip the Contains check and are read by column name
                // through BLLConverter. An absent column or a DBNull there is handled by
                // BLLConverter's own rules, not by the empty-string and zero fallback used above.
                // NSAVINGSBALANCE and NPINSBALANCE go through Int64 while the other amounts use
                // Double, so any fractional part in those two columns is handled by the Int64
                // converter.
                nripinbalance eo = new nripinbalance
                {
                    CCLIENTCODE = ClientTable.Columns.Contains("CCLIENTCODE") ? bllBase.String(dr["CCLIENTCODE"], true) : "",
                    CCLIENTNAME = ClientTable.Columns.Contains("CCLIENTNAME") ? bllBase.String(dr["CCLIENTNAME"], true) : "",
                    NCURRBALANCE = ClientTable.Columns.Contains("NCURRBALANCE") ? bllBase.Double(dr["NCURRBALANCE"]) : 0,
                    CSAVINGSACCOUNTNO = ClientTable.Columns.Contains("CSAVINGSACCOUNTNO") ? bllBase.String(dr["CSAVINGSACCOUNTNO"], true) : "",
                    NSAVINGSBALANCE = ClientTable.Columns.Contains("NSAVINGSBALANCE") ? bllBase.Int64(dr["NSAVINGSBALANCE"]) : 0,
                    CPINSACCOUNTNO = ClientTable.Columns.Contains("CPINSACCOUNTNO") ? bllBase.String(dr["CPINSACCOUNTNO"], true) : "",
                    CBRCODE = ClientTable.Columns.Contains("CBRCODE") ? bllBase.String(dr["CBRCODE"], true) : "",
                    CTERMCODE = ClientTable.Columns.Contains("CTERMCODE") ? bllBase.String(dr["CTERMCODE"], true) : "",
                    CFAMILY = ClientTable.Columns.Contains("CFAMILY") ? bllBase.String(dr["CFAMILY"], true) : "",
                    CSUBCODE = ClientTable.Columns.Contains("CSUBCODE") ? bllBase.String(dr["CSUBCODE"], true) : "",
                    CSUBFAMILY = ClientTable.Columns.Contains("CSUBFAMILY") ? bllBase.String(dr["CSUBFAMILY"], true) : "",
                    CDEALERCODE = ClientTable.Columns.Contains("CDEALERCODE") ? bllBase.String(dr["CDEALERCODE"], true) : "",
                    CTEAMLEADER = ClientTable.Columns.Contains("CTEAMLEADER") ? bllBase.String(dr["CTEAMLEADER"], true) : "",
                    CINTRODUCERCODE = ClientTable.Columns.Contains("CINTRODUCERCODE") ? bllBase.String(dr["CINTRODUCERCODE"], true) : "",
                    CRELATIONSHIPCODE = ClientTable.Columns.Contains("CRELATIONSHIPCODE") ? bllBase.String(dr["CRELATIONSHIPCODE"], true) : "",
                    NPINSBALANCE = ClientTable.Columns.Contains("NPINSBALANCE") ? bllBase.Int64(dr["NPINSBALANCE"]) : 0,
                    NSAVINGSTOPINS = ClientTable.Columns.Contains("NSAVINGSTOPINS") ? bllBase.Double(dr["NSAVINGSTOPINS"]) : 0,
                    NPINSTOBANK = ClientTable.Columns.Contains("NPINSTOBANK") ? bllBase.Double(dr["NPINSTOBANK"]) : 0,
                    CINTERNETTRADINGCLIENT = BLLConverter.GetString(dr, "CINTERNETTRADINGCLIENT"),
                    NETFBALANCE = BLLConverter.GetDouble(dr, "NETFBALANCE"),
                    CBANKCODE = BLLConverter.GetString(dr, "CBANKCODE"),
                };
                return eo;
            }
        }

        /// <summary>
        /// Maps trade detail rows into the same physicalflag type the dealer mapper fills, so each
        /// object carries only the fields set by whichever mapper built it, with the others left at
        /// their defaults.
        /// </summary>
        private sealed class TradeRowMapper
        {
            /// <summary>
            /// Must be assigned before MapTradeRow is called. It is consulted only by the Contains
            /// checks, never read for values.
            /// </summary>
            public DataTable TradeTable;

            /// <summary>
            /// Several properties take columns with other names: OOWNCODE reads CPAN, FIBSACCT
            /// reads CBACCT, COPT reads CLOTSIZE, OP_TYPE reads CSERIES, CSCRIPNAME reads CSLIPNO,
            /// MKTRATE reads NMKTRATE and NCGSTTAX reads NCGST_TAX. NSTRIKEPRICE is kept as text
            /// rather than converted to a number, so its formatting is whatever the String helper
            /// produces.
            /// </summary>
            internal physicalflag MapTradeRow(DataRow dr)
            {
                // DTOFTRAN is read without a column check, unlike every other field, so a trade
                // table lacking that column makes the indexer throw instead of yielding a default.
                physicalflag eo = new physicalflag
                {
                    DTOFTRAN = bllBase.DateTime(dr["DTOFTRAN"]),
                    OOWNCODE = TradeTable.Columns.Contains("CPAN") ? bllBase.String(dr["CPAN"], true) : "",
                    FIBSACCT = TradeTable.Columns.Contains("CBACCT") ? bllBase.String(dr["CBACCT"], true) : "",
                    SYMBOL = TradeTable.Columns.Contains("CSYMBOL") ? bllBase.String(dr["CSYMBOL"], true) : "",
                    STRIKEPRICE = TradeTable.Columns.Contains("NSTRIKEPRICE") ? bllBase.String(dr["NSTRIKEPRICE"], true) : "",
                    CEXPDATE = TradeTable.Columns.Contains("CEXPDATE") ? bllBase.String(dr["CEXPDATE"], true) : "",
                    COPT = TradeTable.Columns.Contains("CLOTSIZE") ? bllBase.String(dr["CLOTSIZE"], true) : "",
                    OP_TYPE = TradeTable.Columns.Contains("CSERIES") ? bllBase.String(dr["CSERIES"], true) : "",
                    CSCRIPNAME = TradeTable.Columns.Contains("CSLIPNO") ? bllBase.String(dr["CSLIPNO"], true) : "",
                    CORDERNUMBER = TradeTable.Columns.Contains("CORDERNUMBER") ? bllBase.String(dr["CORDERNUMBER"], true) : "",
                    CORDERTIME = TradeTable.Columns.Contains("CORDERTIME") ? bllBase.String(dr["CORDERTIME"], true) : "",
                    CTRADENUMBER = TradeTable.Columns.Contains("CTRADENUMBER") ? bllBase.String(dr["CTRADENUMBER"], true) : "",
                    CTRADETIME = TradeTable.Columns.Contains("CTRADETIME") ? bllBase.String(dr["CTRADETIME"], true) : "",
                    NQTY = TradeTable.Columns.Contains("NQTY") ? bllBase.Double(dr["NQTY"]) : 0,
                    NQTY1 = TradeTable.Columns.Contains("NQTY1") ? bllBase.Double(dr["NQTY1"]) : 0,
                    MKTRATE = TradeTable.Columns.Contains("NMKTRATE") ? bllBase.Double(dr["NMKTRATE"]) : 0,
                    MTKRATE1 = TradeTable.Columns.Contains("NMTKRATE1") ? bllBase.Double(dr["NMTKRATE1"]) : 0,
                    NETRATE = TradeTable.Columns.Contains("NNETRATE") ? bllBase.Double(dr["NNETRATE"]) : 0,
                    NETVAL = TradeTable.Columns.Contains("NNETVAL") ? bllBase.Double(dr["NNETVAL"]) : 0,
                    MTKVALUE = TradeTable.Columns.Contains("MTKVALUE") ? bllBase.Double(dr["MTKVALUE"]) : 0,
                    BROKERAGE = TradeTable.Columns.Contains("BROKERAGE") ? bllBase.Double(dr["BROKERAGE"]) : 0,
                    NCGSTTAX = TradeTable.Columns.Contains("NCGST_TAX") ? bllBase.Double(dr["NCGST_TAX"]) : 0,
                    STT = TradeTable.Columns.Contains("STT") ? bllBase.Double(dr["STT"]) : 0,
                };
                return eo;
            }
        }

        #endregion
    }
}
