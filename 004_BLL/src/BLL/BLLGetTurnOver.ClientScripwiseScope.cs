/*
 * Turns one DataRow of a client- and scrip-wise turnover result into a Model.getTurnOver, fetching
 * every column name from Reports.StringTable by numeric key. The caller first assigns Table, and
 * its column set decides which fields MapRow reads. Every text field and the three ratio fields
 * are optional and fall back to a default. The ten amount fields are read unconditionally.
 * RowMapper2 only holds a DataTable reference and is built through an empty constructor.
 */
using System;
using System.Data;
using System.Linq;

namespace BLL
{
    /// <summary>
    /// logic to manage all the data related to GetTurnOver
    /// </summary>
    public partial class BLLGetTurnOver : BllDisposable
    {
        private sealed partial class ClientScripwiseTurnOverScope
        {
            /// <summary>
            /// MapRow consults this table through Columns.Contains. It must be assigned before
            /// MapRow runs, because a null Table throws on the first lookup. It should also be the
            /// table the mapped rows belong to: a column's presence is checked here, but its value
            /// is read from the row, so a mismatch between the two breaks the mapping.
            /// </summary>
            public System.Data.DataTable Table;
            /// <summary>
            /// Builds a new getTurnOver on every call and shares no state between calls except
            /// Table. Example: if Table has no column for CSTATE, CSTATE gets the StringTable entry
            /// 8730 without the row being touched. If the column exists but bllBase.String yields
            /// null, the same entry 8730 is used through the ?? operator.
            /// </summary>
            internal Model.getTurnOver MapRow(DataRow row)
            {
                Model.getTurnOver turnOver = new Model.getTurnOver();

                // Each text field follows one pattern: if the column is present and the converted
                // value is non-null, the field takes that value, otherwise the entry 8730 string.
                // This owner code, CLIENTNAME and CSCRIPCODE go through StringWithoutTrim, while
                // every other text field uses bllBase.String.
                turnOver.OOWNCODE = Table.Columns.Contains(Reports.StringTable.Get(539552))
                    ? (bllBase.StringWithoutTrim(row[Reports.StringTable.Get(539552)], true) ?? Reports.StringTable.Get(8730))
                    : Reports.StringTable.Get(8730);
                turnOver.CLIENTNAME = Table.Columns.Contains(Reports.StringTable.Get(539577))
                    ? (bllBase.StringWithoutTrim(row[Reports.StringTable.Get(539577)], true) ?? Reports.StringTable.Get(8730))
                    : Reports.StringTable.Get(8730);
                // Every String and StringWithoutTrim call in this method passes true as its second
                // argument; how that flag is handled lies in bllBase.
                turnOver.CBRANCHCODE = Table.Columns.Contains(Reports.StringTable.Get(107871))
                    ? (bllBase.String(row[Reports.StringTable.Get(107871)], true) ?? Reports.StringTable.Get(8730))
                    : Reports.StringTable.Get(8730);
                turnOver.CEXCHLEVEL = Table.Columns.Contains(Reports.StringTable.Get(204031))
                    ? (bllBase.String(row[Reports.StringTable.Get(204031)], true) ?? Reports.StringTable.Get(8730))
                    : Reports.StringTable.Get(8730);
                turnOver.CFAMILYCODE = Table.Columns.Contains(Reports.StringTable.Get(193469))
                    ? (bllBase.String(row[Reports.StringTable.Get(193469)], true) ?? Reports.StringTable.Get(8730))
                    : Reports.StringTable.Get(8730);
                turnOver.CSUBGROUPCODE = Table.Columns.Contains(Reports.StringTable.Get(1164133))
                    ? (bllBase.String(row[Reports.StringTable.Get(1164133)], true) ?? Reports.StringTable.Get(8730))
                    : Reports.StringTable.Get(8730);
                turnOver.CTERMINALCODE = Table.Columns.Contains(Reports.StringTable.Get(205875))
                    ? (bllBase.String(row[Reports.StringTable.Get(205875)], true) ?? Reports.StringTable.Get(8730))
                    : Reports.StringTable.Get(8730);
                turnOver.CSUBFAMILY = Table.Columns.Contains(Reports.StringTable.Get(193492))
                    ? (bllBase.String(row[Reports.StringTable.Get(193492)], true) ?? Reports.StringTable.Get(8730))
                    : Reports.StringTable.Get(8730);
                turnOver.CDEALERCODE = Table.Columns.Contains(Reports.StringTable.Get(193145))
                    ? (bllBase.String(row[Reports.StringTable.Get(193145)], true) ?? Reports.StringTable.Get(8730))
                    : Reports.StringTable.Get(8730);
                turnOver.CTEAMLEADERCODE = Table.Columns.Contains(Reports.StringTable.Get(716643))
                    ? (bllBase.String(row[Reports.StringTable.Get(716643)], true) ?? Reports.StringTable.Get(8730))
                    : Reports.StringTable.Get(8730);
                turnOver.CINTRODUCERCODE = Table.Columns.Contains(Reports.StringTable.Get(193536))
                    ? (bllBase.String(row[Reports.StringTable.Get(193536)], true) ?? Reports.StringTable.Get(8730))
                    : Reports.StringTable.Get(8730);
                turnOver.CRELATIONSHIPCODE = Table.Columns.Contains(Reports.StringTable.Get(193567))
                    ? (bllBase.String(row[Reports.StringTable.Get(193567)], true) ?? Reports.StringTable.Get(8730))
                    : Reports.StringTable.Get(8730);
                // The scrip code uses StringWithoutTrim, like the owner code and client name,
                // whereas the scrip name below uses String.
                turnOver.CSCRIPCODE = Table.Columns.Contains(Reports.StringTable.Get(204161))
                    ? (bllBase.StringWithoutTrim(row[Reports.StringTable.Get(204161)], true) ?? Reports.StringTable.Get(8730))
                    : Reports.StringTable.Get(8730);
                turnOver.CSCRIPNAME = Table.Columns.Contains(Reports.StringTable.Get(204140))
                    ? (bllBase.String(row[Reports.StringTable.Get(204140)], true) ?? Reports.StringTable.Get(8730))
                    : Reports.StringTable.Get(8730);
                turnOver.CUCCCLIENTCATEGORY = Table.Columns.Contains(Reports.StringTable.Get(228206))
                    ? (bllBase.String(row[Reports.StringTable.Get(228206)], true) ?? Reports.StringTable.Get(8730))
                    : Reports.StringTable.Get(8730);
                turnOver.CCLIENTCATEGORY = Table.Columns.Contains(Reports.StringTable.Get(1147392))
                    ? (bllBase.String(row[Reports.StringTable.Get(1147392)], true) ?? Reports.StringTable.Get(8730))
                    : Reports.StringTable.Get(8730);

                // These eight amounts, together with NINCLBROK and NREFUND further down, are read
                // without a Contains check, so the table must carry all ten columns. If one is
                // missing, the DataRow indexer throws ArgumentException and no object is returned.
                turnOver.GROSSPURCH = bllBase.Double(row[Reports.StringTable.Get(716166)]);
                turnOver.GROSSSALES = bllBase.Double(row[Reports.StringTable.Get(716247)]);
                turnOver.TOTALVOL = bllBase.Double(row[Reports.StringTable.Get(716422)]);
                turnOver.NETPSVALUE = bllBase.Double(row[Reports.StringTable.Get(716345)]);
                turnOver.BROKERAGE = bllBase.Double(row[Reports.StringTable.Get(716491)]);
                turnOver.VOLPER = bllBase.Double(row[Reports.StringTable.Get(916011)]);
                turnOver.NETBROKERAGE = bllBase.Double(row[Reports.StringTable.Get(716510)]);
                turnOver.NETVOLPER = bllBase.Double(row[Reports.StringTable.Get(717363)]);
                // The three ratio fields are optional. When the column is present, its value is
                // converted with bllBase.Double and passed to Format4Number with 4. When it is
                // absent, the field defaults to 0d rather than to the text fallback used
                // elsewhere.
                turnOver.NTURNPIE = Table.Columns.Contains(Reports.StringTable.Get(1370369))
                    ? BLLGetTurnOver.Format4Number(bllBase.Double(row[Reports.StringTable.Get(1370369)]), 4)
                    : 0d;
                turnOver.NGROSSBRKPIE = Table.Columns.Contains(Reports.StringTable.Get(1370386))
                    ? BLLGetTurnOver.Format4Number(bllBase.Double(row[Reports.StringTable.Get(1370386)]), 4)
                    : 0d;
                turnOver.NNETBRKPIE = Table.Columns.Contains(Reports.StringTable.Get(1370411))
                    ? BLLGetTurnOver.Format4Number(bllBase.Double(row[Reports.StringTable.Get(1370411)]), 4)
                    : 0d;
                // These two sit after the optional ratios, but like the amounts above they are
                // required columns read straight from the row.
                turnOver.NINCLBROK = bllBase.Double(row[Reports.StringTable.Get(1153839)]);
                turnOver.NREFUND = bllBase.Double(row[Reports.StringTable.Get(291256)]);

                // The branch, RO and ZO code and name fields use the same optional-text pattern,
                // so a table without these columns still maps and simply gets the entry 8730
                // string.
                turnOver.CBRANCHNAME = Table.Columns.Contains(Reports.StringTable.Get(306172))
                    ? (bllBase.String(row[Reports.StringTable.Get(306172)], true) ?? Reports.StringTable.Get(8730))
                    : Reports.StringTable.Get(8730);
                turnOver.CROCODE = Table.Columns.Contains(Reports.StringTable.Get(333257))
                    ? (bllBase.String(row[Reports.StringTable.Get(333257)], true) ?? Reports.StringTable.Get(8730))
                    : Reports.StringTable.Get(8730);
                turnOver.CZOCODE = Table.Columns.Contains(Reports.StringTable.Get(683835))
                    ? (bllBase.String(row[Reports.StringTable.Get(683835)], true) ?? Reports.StringTable.Get(8730))
                    : Reports.StringTable.Get(8730);
                turnOver.CRONAME = Table.Columns.Contains(Reports.StringTable.Get(333225))
                    ? (bllBase.String(row[Reports.StringTable.Get(333225)], true) ?? Reports.StringTable.Get(8730))
                    : Reports.StringTable.Get(8730);
                turnOver.CZONAME = Table.Columns.Contains(Reports.StringTable.Get(683850))
                    ? (bllBase.String(row[Reports.StringTable.Get(683850)], true) ?? Reports.StringTable.Get(8730))
                    : Reports.StringTable.Get(8730);
                // Unlike the other text fields, the raw value is not copied. It is compared with
                // StringTable entry 14894: an equal value maps to entry 14870, and any other value
                // maps to entry 32440, including whatever String returns for an empty cell.
                // Because both branches come from StringTable.Get, the ?? fallback only applies if
                // one of those lookups yields null. A missing column still gives entry 8730.
                turnOver.NAGRICOMMODITY = Table.Columns.Contains(Reports.StringTable.Get(1249639))
                    ? ((bllBase.String(row[Reports.StringTable.Get(1249639)], true) == Reports.StringTable.Get(14894)
                        ? Reports.StringTable.Get(14870)
                        : Reports.StringTable.Get(32440)) ?? Reports.StringTable.Get(8730))
                    : Reports.StringTable.Get(8730);
                // Family, sub-family, dealer, team leader, introducer and relationship names use
                // the same presence check and fallback as their codes above, so a code can be
                // filled while its name falls back, or the other way round.
                turnOver.CFAMILYNAME = Table.Columns.Contains(Reports.StringTable.Get(719050))
                    ? (bllBase.String(row[Reports.StringTable.Get(719050)], true) ?? Reports.StringTable.Get(8730))
                    : Reports.StringTable.Get(8730);
                turnOver.CSUBFAMILYNAME = Table.Columns.Contains(Reports.StringTable.Get(718982))
                    ? (bllBase.String(row[Reports.StringTable.Get(718982)], true) ?? Reports.StringTable.Get(8730))
                    : Reports.StringTable.Get(8730);
                turnOver.CDEALERNAME = Table.Columns.Contains(Reports.StringTable.Get(608399))
                    ? (bllBase.String(row[Reports.StringTable.Get(608399)], true) ?? Reports.StringTable.Get(8730))
                    : Reports.StringTable.Get(8730);
                turnOver.CTEAMLEADERNAME = Table.Columns.Contains(Reports.StringTable.Get(716674))
                    ? (bllBase.String(row[Reports.StringTable.Get(716674)], true) ?? Reports.StringTable.Get(8730))
                    : Reports.StringTable.Get(8730);
                turnOver.CINTRODUCERNAME = Table.Columns.Contains(Reports.StringTable.Get(716705))
                    ? (bllBase.String(row[Reports.StringTable.Get(716705)], true) ?? Reports.StringTable.Get(8730))
                    : Reports.StringTable.Get(8730);
                turnOver.CRELATIONSHIPNAME = Table.Columns.Contains(Reports.StringTable.Get(1034386))
                    ? (bllBase.String(row[Reports.StringTable.Get(1034386)], true) ?? Reports.StringTable.Get(8730))
                    : Reports.StringTable.Get(8730);
                turnOver.CSTATE = Table.Columns.Contains(Reports.StringTable.Get(303512))
                    ? (bllBase.String(row[Reports.StringTable.Get(303512)], true) ?? Reports.StringTable.Get(8730))
                    : Reports.StringTable.Get(8730);

                // The caller receives a newly built object. Nothing is cached on Table or on the
                // scope between rows.
                return turnOver;
            }
        }

        private sealed partial class RowMapper2
        {
            /// <summary>
            /// RowMapper2 only holds this table reference. The constructor below assigns nothing,
            /// so Table stays null until a caller sets it.
            /// </summary>
            public DataTable Table;

            public RowMapper2()
            {
            }
        }
    }
}
