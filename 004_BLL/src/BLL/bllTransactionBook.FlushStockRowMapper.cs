/*
 * Turns rows of a DataTable into ModSebiFlushClient objects. RowMapper.MapRow first reads a fixed
 * set of columns through BLLConverter, with each column name fetched from StringTable by a numeric
 * key. It then fills a longer list of hierarchy code and name fields, but only when the mapper's
 * Table has those columns, and leaves an empty string otherwise. The Table field is the shared
 * state and must be assigned before MapRow runs, because the column checks read it.
 * FlushStockRowMapper carries its own Table field of the same kind.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using Model;
using System.Data.SqlClient;
using Newtonsoft.Json;
using System.Net.Http;
using Reports;

namespace BLL
{
    public partial class bllTransactionBook : BllDisposable
    {
        /// <summary>
        /// Private and sealed, so only bllTransactionBook can create it; one instance can map any
        /// number of rows from the same Table.
        /// </summary>
        private sealed class RowMapper
        {
            /// <summary>
            /// Source table whose column set decides which optional fields are filled; if it is
            /// null, MapRow throws a NullReferenceException at the first Table.Columns check.
            /// </summary>
            public DataTable Table;

            /// <summary>
            /// Builds one client from a row: the initializer reads the columns every source is
            /// expected to carry, and the later statements add the optional ones. The row should
            /// belong to Table, since the presence checks look at Table's columns and not at
            /// row.Table.
            /// </summary>
            internal ModSebiFlushClient MapRow(DataRow row)
            {
                ModSebiFlushClient client = new ModSebiFlushClient
                {
                    dTransactiondate = BLLConverter.GetDateTime(row, StringTable.Get(1203236)),
                    nBatchNumber = BLLConverter.GetInt16(row, StringTable.Get(1103899)),
                    cClientcode = BLLConverter.GetString(row, StringTable.Get(31232)),
                    cClientname = BLLConverter.TryGetString(row, StringTable.Get(31255)),
                    cBranchcode = BLLConverter.TryGetString(row, StringTable.Get(107871)),
                    cFamilycode = BLLConverter.TryGetString(row, StringTable.Get(193469)),
                    cDealercode = BLLConverter.TryGetString(row, StringTable.Get(193145)),
                    cIntroducercode = BLLConverter.TryGetString(row, StringTable.Get(193536)),
                    cTermcode = BLLConverter.TryGetString(row, StringTable.Get(193189)),
                    cSubfamily = BLLConverter.TryGetString(row, StringTable.Get(193492)),
                    cRelationshipcode = BLLConverter.TryGetString(row, StringTable.Get(193567)),
                    nFinancialbalance = BLLConverter.GetDouble(row, StringTable.Get(688784)),
                    nCollateral = BLLConverter.GetDouble(row, StringTable.Get(228328)),
                    nSecuritybalance = BLLConverter.GetDouble(row, StringTable.Get(688819)),
                    nTotalbalance = BLLConverter.GetDouble(row, StringTable.Get(228440)),
                    nDematmargin = BLLConverter.GetDouble(row, StringTable.Get(688852)),
                    nOsbalance = BLLConverter.GetDouble(row, StringTable.Get(688877)),
                    nStockpayin = BLLConverter.GetDouble(row, StringTable.Get(228536)),
                    nTurnover = BLLConverter.GetDouble(row, StringTable.Get(228559)),
                    nFundretention = BLLConverter.GetDouble(row, StringTable.Get(1203269)),
                    nFundsettle = BLLConverter.GetDouble(row, StringTable.Get(228643)),
                    nSecuritiessettle = BLLConverter.GetDouble(row, StringTable.Get(688705)),
                    nInterestamount = BLLConverter.GetDouble(row, StringTable.Get(228409)),
                    nCurfinbalance = BLLConverter.GetDouble(row, StringTable.Get(1203298)),
                    cbouncestatus = BLLConverter.GetString(row, StringTable.Get(1203327)),
                    cremarks = BLLConverter.GetString(row, StringTable.Get(229340)),
                    cFileName = BLLConverter.GetString(row, StringTable.Get(65798))
                };

                // Same presence test as OptionalString, but the value is converted through
                // BLLConverter.GetString instead of bllBase.String; a missing column gives "".
                client.OwnerPassword = Table.Columns.Contains(StringTable.Get(467482)) ? BLLConverter.GetString(row, StringTable.Get(467482)) : "";
                // Each hierarchy field below is "" when its column is absent, so a table that
                // carries only some of these columns still maps.
                client.Crocode = OptionalString(row, 716597);
                client.Croname = OptionalString(row, 716620);
                client.Czocode = OptionalString(row, 717161);
                client.Czoname = OptionalString(row, 717213);
                client.Cbranchname = OptionalString(row, 306172);
                client.Cfamilyname = OptionalString(row, 719050);
                client.Csubfamilyname = OptionalString(row, 718982);
                client.Cdealername = OptionalString(row, 608399);
                client.Cteamleadername = OptionalString(row, 716674);
                client.Cintroducername = OptionalString(row, 716705);
                client.Crelationshipname = OptionalString(row, 1034386);
                client.Cnationalheadcode = OptionalString(row, 1034421);
                client.Cnationalheadname = OptionalString(row, 1034456);
                client.Cregionalheadcode = OptionalString(row, 1034491);
                client.Cregionalheadname = OptionalString(row, 1034526);
                client.Cregionalmanagercode = OptionalString(row, 1034561);
                client.Cregionalmanagername = OptionalString(row, 1034602);
                client.Careamanagercode = OptionalString(row, 1034643);
                client.Careamanagername = OptionalString(row, 1034676);
                client.Cbranchmanagercode = OptionalString(row, 1034709);
                client.Cbranchmanagername = OptionalString(row, 1034746);
                client.Cclusterheadcode = OptionalString(row, 1034783);
                client.Cclusterheadname = OptionalString(row, 1034816);
                client.Cteammanagercode = OptionalString(row, 1034849);
                client.Cteammanagername = OptionalString(row, 1034882);
                // Unlike the fields above, this column is read with no presence check.
                client.nPledgevalue = BLLConverter.GetDouble(row, StringTable.Get(1203354));
                return client;
            }

            /// <summary>
            /// Resolves the column name from StringTable by key, so key 716597 gives the name used
            /// for Crocode. Returns "" if Table lacks that column, otherwise the cell converted by
            /// bllBase.String with its second argument set to true.
            /// </summary>
            private string OptionalString(DataRow row, int columnKey)
            {
                string column = StringTable.Get(columnKey);
                return Table.Columns.Contains(column) ? bllBase.String(row[column], true) : "";
            }
        }

        private sealed partial class FlushStockRowMapper
        {
            /// <summary>
            /// Public and uninitialized, so it stays null until a caller assigns it.
            /// </summary>
            public DataTable Table;
        }
    }
}
