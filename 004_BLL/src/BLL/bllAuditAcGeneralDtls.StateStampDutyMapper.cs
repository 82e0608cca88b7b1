/*
 * Maps one audit DataRow into a new AuditStateStampDutySC. Each column name comes from a numeric
 * id looked up in Reports.StringTable, and the cell is read through a typed helper. Table must be
 * assigned before MapRow is called, because the helpers check whether a column exists against it.
 * A column missing from Table gives an empty string or 0 instead of an exception. Paired old and
 * new values are read first, followed by the audit fields for module, action, date, user and
 * machine.
 */
using System;
using System.Data;
using System.Linq;

namespace BLL
{
    public partial class bllAuditAcGeneralDtls : BllDisposable
    {
        private sealed partial class AuditStateStampDutyMapper
        {
            /// <summary>
            /// Only this table's Columns decide whether a cell is read, not row.Table's. Rows
            /// passed to MapRow should therefore come from a table with the same columns.
            /// </summary>
            public System.Data.DataTable Table;
            internal Model.AuditStateStampDutySC MapRow(DataRow row)
            {
                Model.AuditStateStampDutySC item = new Model.AuditStateStampDutySC();

                // CSTATE and CEXCHCODE are the only fields read through the untrimmed helper.
                // Every other text field goes through bllBase.String.
                item.CSTATE = ReadUntrimmed(row, 303512);
                item.CEXCHCODE = ReadUntrimmed(row, 204031);
                item.COLDSTAMPON = ReadText(row, 1340859);
                item.CNEWSTAMPON = ReadText(row, 1340882);

                item.NOLDJOBSTAMPCHARGES = ReadNumber(row, 1340905);
                item.NNEWJOBSTAMPCHARGES = ReadNumber(row, 1340944);
                item.NOLDDELIVERYSTAMPCHARGES = ReadNumber(row, 1340983);
                item.NNEWDELIVERYSTAMPCHARGES = ReadNumber(row, 1341032);
                item.NOLDJOBSTAMPOCHARGES = ReadNumber(row, 1341081);
                item.NNEWJOBSTAMPOCHARGES = ReadNumber(row, 1341122);
                item.NOLDDELIVERYSTAMPOCHARGES = ReadNumber(row, 1341163);
                item.NNEWDELIVERYSTAMPOCHARGES = ReadNumber(row, 1341214);

                item.NOLDMINIMUMAMOUNT = ReadNumber(row, 1341265);
                item.NNEWMINIMUMAMOUNT = ReadNumber(row, 1341300);
                item.NOLDMAXIMUMAMOUNT = ReadNumber(row, 1341335);
                item.NNEWMAXIMUMAMOUNT = ReadNumber(row, 1341370);

                item.NOLDAGRIJOBSTAMPCHARGES = ReadNumber(row, 1341405);
                item.NNEWAGRIJOBSTAMPCHARGES = ReadNumber(row, 1341452);

                item.NOLDBONDJOBSTAMPCHARGES = ReadNumber(row, 1341499);
                item.NNEWBONDJOBSTAMPCHARGES = ReadNumber(row, 1341546);
                item.NOLDBONDDELIVERYSTAMPCHARGES = ReadNumber(row, 1341593);
                item.NNEWBONDDELIVERYSTAMPCHARGES = ReadNumber(row, 1341650);
                item.NOLDBONDJOBSTAMPOCHARGES = ReadNumber(row, 1341707);
                item.NNEWBONDJOBSTAMPOCHARGES = ReadNumber(row, 1341756);
                item.NOLDBONDDELIVERYSTAMPOCHARGES = ReadNumber(row, 1341805);
                item.NNEWBONDDELIVERYSTAMPOCHARGES = ReadNumber(row, 1341864);

                item.NOLDDAYMINIMUMAMOUNT = ReadNumber(row, 1341923);
                item.NNEWDAYMINIMUMAMOUNT = ReadNumber(row, 1341964);
                item.NOLDDAYMAXIMUMAMOUNT = ReadNumber(row, 1342005);
                item.NNEWDAYMAXIMUMAMOUNT = ReadNumber(row, 1342046);

                item.NOLDJOBMINIMUMAMOUNT = ReadNumber(row, 1342087);
                item.NNEWJOBMINIMUMAMOUNT = ReadNumber(row, 1342128);
                item.NOLDJOBMAXIMUMAMOUNT = ReadNumber(row, 1342169);
                item.NNEWJOBMAXIMUMAMOUNT = ReadNumber(row, 1342210);

                item.NOLDDELMINIMUMAMOUNT = ReadNumber(row, 1342251);
                item.NNEWDELMINIMUMAMOUNT = ReadNumber(row, 1342292);
                item.NOLDDELMAXIMUMAMOUNT = ReadNumber(row, 1342333);
                item.NNEWDELMAXIMUMAMOUNT = ReadNumber(row, 1342374);

                item.NOLDFRANKINGCHARGES = ReadNumber(row, 1342415);
                item.NNEWFRANKINGCHARGES = ReadNumber(row, 1342454);
                item.NOLDOPTIONCHARGES = ReadNumber(row, 1342493);
                item.NNEWOPTIONCHARGES = ReadNumber(row, 1342528);
                item.NOLDEXASSCHARGES = ReadNumber(row, 1342563);
                item.NNEWEXASSCHARGES = ReadNumber(row, 1342596);

                item.CMODULE = ReadText(row, 1030572);
                item.CINTERNALACTION = ReadText(row, 1030587);
                // The modification date skips the Contains check, so the column must be present.
                // DataRow's string indexer throws ArgumentException for a column name it does not
                // have.
                item.DMODDATE = bllBase.DateTime(row[ColumnName(1028597)]);
                item.CUSERNAME = ReadText(row, 414720);
                item.CMACHINEIP = ReadText(row, 806934);

                return item;
            }

            /// <summary>
            /// Resolves an id to a column name through Reports.StringTable. The mapper contains no
            /// literal column names, so a rename is made in the string table entry, not here.
            /// </summary>
            private static string ColumnName(int id)
            {
                return Reports.StringTable.Get(id);
            }

            private string ReadUntrimmed(DataRow row, int id)
            {
                string column = ColumnName(id);
                // A missing column gives "" rather than null, so callers can use the result
                // without a null check.
                return Table.Columns.Contains(column) ? bllBase.StringWithoutTrim(row[column], true) : "";
            }

            private string ReadText(DataRow row, int id)
            {
                string column = ColumnName(id);
                return Table.Columns.Contains(column) ? bllBase.String(row[column], true) : "";
            }

            private double ReadNumber(DataRow row, int id)
            {
                string column = ColumnName(id);
                // A missing column gives 0d, which cannot be told apart from a stored zero. For
                // example, a table without the two franking columns maps both NOLDFRANKINGCHARGES
                // and NNEWFRANKINGCHARGES to 0.
                return Table.Columns.Contains(column) ? bllBase.Double(row[column]) : 0d;
            }
        }

        private sealed partial class BenMasterMapper
        {
            public DataTable SourceTable;
        }
    }
}
