/*
 * Turns one DataRow of a brokerage report table into a Model.LevelBrokSC. Each property is filled
 * from a column whose name comes from Reports.StringTable.Get with a numeric key. The caller sets
 * SourceTable first and then calls MapRow once per row. Every reader checks SourceTable's columns,
 * so the table may lack any column without failing. A missing column gives "" for text, 0 for
 * numbers, and the string for key 8730 for the fields read by ReadNamed.
 */
using System;
using System.Data;
using System.Linq;
using DAL;

namespace BLL
{
    public partial class BLLClientwiszalriFenage : BllDisposable
    {
        private sealed partial class BrokerageRowMapper
        {
            /// <summary>
            /// Its column set decides which fields are read, so it must be set before MapRow; every
            /// reader dereferences it, and a null value would throw. Only this table is checked,
            /// not row.Table, so a row lacking a column present here makes row[column] throw.
            /// </summary>
            public System.Data.DataTable SourceTable;
            /// <summary>
            /// Builds a fresh result on each call and assigns each property independently, so the
            /// order of assignments carries no meaning. Every column name is looked up again for
            /// each row.
            /// </summary>
            internal Model.LevelBrokSC MapRow(DataRow row)
            {
                Model.LevelBrokSC result = new Model.LevelBrokSC();
                result.Cclientcode = ReadUntrimmed(row, 1384311);
                result.Cclientname = ReadUntrimmed(row, 1384334);
                result.Cbranchcode = ReadText(row, 1384357);
                result.Ctermcode = ReadUntrimmed(row, 1171973);
                result.Cfamily = ReadText(row, 1384380);
                result.Cmainsubcode = ReadText(row, 1384395);
                result.Csubfamily = ReadText(row, 1384420);
                result.Cdealercode = ReadText(row, 1384441);
                result.Cteamleader = ReadText(row, 1384464);
                result.Cintroducercode = ReadText(row, 1384487);
                result.Crelationshipcode = ReadText(row, 1384518);
                result.Cbranchname = ReadText(row, 1384553);
                result.Crocode = ReadText(row, 1384576);
                result.Croname = ReadText(row, 1384591);
                result.Czocode = ReadText(row, 1384606);
                result.Czoname = ReadText(row, 1384621);
                // Numeric fields default to 0 when their column is absent. For example, a table
                // without the column for Nnetbrokerage still maps, with Nnetbrokerage equal to 0.
                result.Nnormalbrok = ReadNumber(row, 1384636);
                result.Nnormalrefund = ReadNumber(row, 1384659);
                result.Ndeliverybrok = ReadNumber(row, 1384686);
                result.Ndelrefund = ReadNumber(row, 1384713);
                result.Nfutbrok = ReadNumber(row, 1384734);
                result.Nfutrefund = ReadNumber(row, 1384751);
                result.Noptbrok = ReadNumber(row, 1384772);
                result.Noptrefund = ReadNumber(row, 1384789);
                result.Ncurrfutbrok = ReadNumber(row, 1384810);
                result.Ncurrfutrefund = ReadNumber(row, 1384835);
                result.Ncurroptbrok = ReadNumber(row, 1384864);
                result.Ncurroptrefund = ReadNumber(row, 1384889);
                result.Ngrossbrok = ReadNumber(row, 1384918);
                result.Nlevel1Subbrok = ReadNumber(row, 1384939);
                result.Nlevel2Subbrok = ReadNumber(row, 1384968);
                result.Nlevel3Subbrok = ReadNumber(row, 1384997);
                result.Nlevel4Subbrok = ReadNumber(row, 1385026);
                result.Ntotalsubbrokerage = ReadNumber(row, 1385055);
                result.Nnetbrokerage = ReadNumber(row, 1385092);
                result.CexchLevel = ReadText(row, 204031);
                // These six fields use ReadNamed, so an absent column or a null conversion yields
                // the key-8730 string instead of "".
                result.Cfamilyname = ReadNamed(row, 719050);
                result.Csubfamilyname = ReadNamed(row, 718982);
                result.Cteamleadername = ReadNamed(row, 716674);
                result.Cintroducername = ReadNamed(row, 716705);
                result.Crelationshipname = ReadNamed(row, 1034386);
                result.Cdealername = ReadNamed(row, 608399);
                result.Cnationalheadcode = ReadText(row, 1034421);
                result.Cnationalheadname = ReadText(row, 1034456);
                result.Cregionalheadcode = ReadText(row, 1034491);
                result.Cregionalheadname = ReadText(row, 1034526);
                result.Cregionalmanagercode = ReadText(row, 1034561);
                result.Cregionalmanagername = ReadText(row, 1034602);
                result.Careamanagercode = ReadText(row, 1034643);
                result.Careamanagername = ReadText(row, 1034676);
                result.Cbranchmanagercode = ReadText(row, 1034709);
                result.Cbranchmanagername = ReadText(row, 1034746);
                result.Cclusterheadcode = ReadText(row, 1034783);
                result.Cclusterheadname = ReadText(row, 1034816);
                result.Cteammanagercode = ReadText(row, 1034849);
                result.Cteammanagername = ReadText(row, 1034882);
                return result;
            }

            /// <summary>
            /// Same as ReadText except that the value passes through bllBase.StringWithoutTrim; it
            /// is used for client code, client name and term code.
            /// </summary>
            private string ReadUntrimmed(DataRow row, int key)
            {
                string column = Reports.StringTable.Get(key);
                return SourceTable.Columns.Contains(column) ? bllBase.StringWithoutTrim(row[column], true) : "";
            }

            /// <summary>
            /// Returns "" when the column is absent; otherwise it returns bllBase.String's result
            /// as is, with no fallback if that is null.
            /// </summary>
            private string ReadText(DataRow row, int key)
            {
                string column = Reports.StringTable.Get(key);
                return SourceTable.Columns.Contains(column) ? bllBase.String(row[column], true) : "";
            }

            /// <summary>
            /// bllBase.Double converts the cell. An absent column gives 0d, which cannot be told
            /// apart from a stored zero.
            /// </summary>
            private double ReadNumber(DataRow row, int key)
            {
                string column = Reports.StringTable.Get(key);
                return SourceTable.Columns.Contains(column) ? bllBase.Double(row[column]) : 0d;
            }

            private string ReadNamed(DataRow row, int key)
            {
                string column = Reports.StringTable.Get(key);
                // The fallback is looked up on every call, even when the column exists and the
                // fallback goes unused.
                string fallback = Reports.StringTable.Get(8730);
                if (!SourceTable.Columns.Contains(column))
                {
                    return fallback;
                }
                // The null coalescing covers the present-column case, and the absent-column case
                // returned above, so both paths end with the same fallback.
                return bllBase.String(row[column], true) ?? fallback;
            }
        }
    }
}
