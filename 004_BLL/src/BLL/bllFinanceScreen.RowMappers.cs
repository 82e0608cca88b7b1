/*
 * Turns rows of a DataTable into model objects for the finance screen. One mapper copies each
 * column of a row into a regofsec record through BLLConverter's typed readers, and a companion
 * test checks whether such a record's expiry flag matches a looked-up string. Two other mappers
 * build getClientlisttable records. They check that each column exists before reading it, so a
 * missing column gives an empty string, 0 or false instead of a failure. Those mapper classes keep
 * their source table in a public field that must be set first: it drives the column checks and
 * gives each row's 1-based position.
 */
using Model;
using Reports;
using System.Data;

namespace BLL
{
    public partial class bllFinanceScreen : BllDisposable
    {
        private sealed partial class DelegateCache
        {
            /// <summary>
            /// Plain string equality, so it is case-sensitive and ordinal: a null flag, or text
            /// differing only in case or padding, counts as not expired.
            /// </summary>
            internal bool IsExpired(regofsec item) => item.NEXPIREDFLAG == StringTable.Get(14870);

            /// <summary>
            /// Each property is read from the column of the same literal name, with dates through
            /// GetDateTime, codes through GetString and amounts through GetDouble. Unlike the
            /// client list mappers, no Columns.Contains guard is made here.
            /// </summary>
            internal regofsec MapRegOfSec(DataRow row) => new regofsec
            {
                DTRADEDATE = BLLConverter.GetDateTime(row, "DTRADEDATE"),
                TRANSFERDATE = BLLConverter.GetDateTime(row, "TRANSFERDATE"),
                CTERMCODE = BLLConverter.GetString(row, "CTERMCODE"),
                CCLIENTCODE = BLLConverter.GetString(row, "CCLIENTCODE"),
                CCLIENTNAME = BLLConverter.GetString(row, "CCLIENTNAME"),
                DEXPDATE = BLLConverter.GetDateTime(row, "DEXPDATE"),
                CBRANCHCODE = BLLConverter.GetString(row, "CBRANCHCODE"),
                CINTERNALCODE = BLLConverter.GetString(row, "CINTERNALCODE"),
                CFAMILY = BLLConverter.GetString(row, "CFAMILY"),
                CSUBCODE = BLLConverter.GetString(row, "CSUBCODE"),
                CGROUPCODE = BLLConverter.GetString(row, "CGROUPCODE"),
                CSUBFAMILY = BLLConverter.GetString(row, "CSUBFAMILY"),
                NOPBROKERAGE = BLLConverter.GetDouble(row, "NOPBROKERAGE"),
                NCURBROKERAGE = BLLConverter.GetDouble(row, "NCURBROKERAGE"),
                NOPBRKGREFUNDB = BLLConverter.GetDouble(row, "NOPBRKGREFUNDB"),
                NOPGSTREFUND = BLLConverter.GetDouble(row, "NOPGSTREFUND"),
                NUPFRONTBROK = BLLConverter.GetDouble(row, "NUPFRONTBROK"),
                NREFUNDBRKG = BLLConverter.GetDouble(row, "NREFUNDBRKG"),
                NIGST = BLLConverter.GetDouble(row, "NIGST"),
                NCGST = BLLConverter.GetDouble(row, "NCGST"),
                NSGST = BLLConverter.GetDouble(row, "NSGST"),
                NUTILISEDPERCENT = BLLConverter.GetDouble(row, "NUTILISEDPERCENT"),
                NEXPIREDFLAG = BLLConverter.GetString(row, "NEXPIREDFLAG"),
                CCLIENTSTATE = BLLConverter.GetString(row, "CCLIENTSTATE"),
                CSERVICESTATE = BLLConverter.GetString(row, "CSERVICESTATE"),
                NUNUTILIZEDBROK = BLLConverter.GetDouble(row, "NUNUTILIZEDBROK"),
                NCURRENTTOTAL = BLLConverter.GetDouble(row, "NCURRENTTOTAL"),
                NUNUTILISEDBROKERAGE = BLLConverter.GetDouble(row, "NUNUTILISEDBROKERAGE"),
                NUTILISEDTOTAL = BLLConverter.GetDouble(row, "NUTILISEDTOTAL"),
                NUNUTILISEDGST = BLLConverter.GetDouble(row, "NUNUTILISEDGST"),
                NUNUTILISEDTOTAL = BLLConverter.GetDouble(row, "NUNUTILISEDTOTAL"),
                NUTILISEDBROKERAGE = BLLConverter.GetDouble(row, "NUTILISEDBROKERAGE"),
                NUTILISEDGST = BLLConverter.GetDouble(row, "NUTILISEDGST"),
                NUPFRONTGST = BLLConverter.GetDouble(row, "NUPFRONTGST"),
                NGROSSUPFRONT = BLLConverter.GetDouble(row, "NGROSSUPFRONT")
            };
        }

        /// <summary>
        /// Maps rows of a client account table whose column set can vary, filling the wider set of
        /// getClientlisttable fields.
        /// </summary>
        private sealed class AccountsSource
        {
            /// <summary>
            /// Must be assigned before MapClientListRow runs, and must be the table that owns the
            /// rows passed in. Its schema decides which fields get filled, and its Rows.IndexOf
            /// returns -1 for a foreign row, which makes RECORDNUMBER 0.
            /// </summary>
            public DataTable Table;

            /// <summary>
            /// Each field reads its column only if the table has it, otherwise it gets "" for text,
            /// 0L for TOTALRECORDS or false for StockExchange, so one method serves tables with
            /// different column sets.
            /// </summary>
            internal getClientlisttable MapClientListRow(DataRow row)
            {
                // OOWNCODE and FIBSACCT use StringWithoutTrim to keep their spacing, while the
                // rest use String. TOMailAddress tries a second column when the first is absent
                // and is "" only if both are missing. StockExchange is true only when its column
                // exists and matches the looked-up value. RECORDNUMBER is the row's index plus
                // one, e.g. the third row, at index 2, gets 3.
                return new getClientlisttable
                {
                    OOWNCODE = Table.Columns.Contains(StringTable.Get(132611)) ? bllBase.StringWithoutTrim(row[StringTable.Get(132611)], true) : "",
                    FIBSACCT = Table.Columns.Contains(StringTable.Get(107743)) ? bllBase.StringWithoutTrim(row[StringTable.Get(107743)], true) : "",
                    BRCODE = Table.Columns.Contains(StringTable.Get(198031)) ? bllBase.String(row[StringTable.Get(198031)], true) : "",
                    CTERMCODE = Table.Columns.Contains(StringTable.Get(193189)) ? bllBase.String(row[StringTable.Get(193189)], true) : "",
                    FIBSTYPE = Table.Columns.Contains(StringTable.Get(1025034)) ? bllBase.String(row[StringTable.Get(1025034)], true) : "",
                    CODE = Table.Columns.Contains(StringTable.Get(480437)) ? bllBase.String(row[StringTable.Get(480437)], true) : "",
                    FAMILY = Table.Columns.Contains(StringTable.Get(203447)) ? bllBase.String(row[StringTable.Get(203447)], true) : "",
                    SUBCODE = Table.Columns.Contains(StringTable.Get(996285)) ? bllBase.String(row[StringTable.Get(996285)], true) : "",
                    GROUPCODE = Table.Columns.Contains(StringTable.Get(477273)) ? bllBase.String(row[StringTable.Get(477273)], true) : "",
                    SUBFAMILY = Table.Columns.Contains(StringTable.Get(1071636)) ? bllBase.String(row[StringTable.Get(1071636)], true) : "",
                    CINTRODUCERCODE = Table.Columns.Contains(StringTable.Get(193536)) ? bllBase.String(row[StringTable.Get(193536)], true) : "",
                    CRELATIONSHIPCODE = Table.Columns.Contains(StringTable.Get(193567)) ? bllBase.String(row[StringTable.Get(193567)], true) : "",
                    DEALERCODE = Table.Columns.Contains(StringTable.Get(1071655)) ? bllBase.String(row[StringTable.Get(1071655)], true) : "",
                    TOTALRECORDS = Table.Columns.Contains(StringTable.Get(286250)) ? bllBase.Int64(row[StringTable.Get(286250)]) : 0L,
                    TOMailAddress = Table.Columns.Contains(StringTable.Get(31309))
                        ? bllBase.String(row[StringTable.Get(31309)], true)
                        : Table.Columns.Contains(StringTable.Get(366169)) ? bllBase.String(row[StringTable.Get(366169)], true) : "",
                    CCMailAddress = Table.Columns.Contains(StringTable.Get(31338)) ? bllBase.String(row[StringTable.Get(31338)], true) : "",
                    BCCMailAddress = Table.Columns.Contains(StringTable.Get(31355)) ? bllBase.String(row[StringTable.Get(31355)], true) : "",
                    StockExchange = Table.Columns.Contains(StringTable.Get(477002)) && bllBase.String(row[StringTable.Get(477002)], true) == StringTable.Get(14894),
                    RECORDNUMBER = Table.Rows.IndexOf(row) + 1
                };
            }
        }

        /// <summary>
        /// A lighter row mapper that fills only the basic code and grouping fields. Every other
        /// getClientlisttable property keeps its default.
        /// </summary>
        private sealed class ClientListBasicMapper
        {
            /// <summary>
            /// Same precondition as in AccountsSource: set it to the rows' owning table before
            /// mapping, or the column checks and RECORDNUMBER go by another table.
            /// </summary>
            public DataTable Table;

            /// <summary>
            /// CTERMCODE and SUBCODE are looked up with the same keys as in MapClientListRow, but
            /// the other fields use different keys, so the two mappers expect differently named
            /// columns for the same properties.
            /// </summary>
            internal getClientlisttable MapBasicClientRow(DataRow row)
            {
                // An absent column leaves its field as "". RECORDNUMBER counts from 1 in the
                // table's row order.
                return new getClientlisttable
                {
                    OOWNCODE = Table.Columns.Contains(StringTable.Get(31232)) ? bllBase.StringWithoutTrim(row[StringTable.Get(31232)], true) : "",
                    FIBSACCT = Table.Columns.Contains(StringTable.Get(31255)) ? bllBase.StringWithoutTrim(row[StringTable.Get(31255)], true) : "",
                    BRCODE = Table.Columns.Contains(StringTable.Get(107871)) ? bllBase.String(row[StringTable.Get(107871)], true) : "",
                    CTERMCODE = Table.Columns.Contains(StringTable.Get(193189)) ? bllBase.String(row[StringTable.Get(193189)], true) : "",
                    FAMILY = Table.Columns.Contains(StringTable.Get(193469)) ? bllBase.String(row[StringTable.Get(193469)], true) : "",
                    SUBCODE = Table.Columns.Contains(StringTable.Get(996285)) ? bllBase.String(row[StringTable.Get(996285)], true) : "",
                    GROUPCODE = Table.Columns.Contains(StringTable.Get(689742)) ? bllBase.String(row[StringTable.Get(689742)], true) : "",
                    SUBFAMILY = Table.Columns.Contains(StringTable.Get(193492)) ? bllBase.String(row[StringTable.Get(193492)], true) : "",
                    RECORDNUMBER = Table.Rows.IndexOf(row) + 1
                };
            }
        }

        private sealed partial class ClientListContext
        {
            /// <summary>
            /// Public field with no initializer, so it stays null until a caller assigns a table.
            /// </summary>
            public DataTable Table;
        }
    }
}
