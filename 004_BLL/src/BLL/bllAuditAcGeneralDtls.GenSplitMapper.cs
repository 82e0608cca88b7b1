/*
 * Turns one audit DataRow that holds paired old and new values into a tblAuditgensplitSC. For each
 * pair the result gets the old value, the new value and an NVALCONVERTER flag that is 1 when they
 * differ and 0 when they match. Column names are never written as text here; each is looked up by
 * numeric id through Reports.StringTable. ReadString and ReadDouble check the Table field for the
 * column first, while the change flags and the date fields index the row directly. So Table must
 * be set, and must have the row's columns, before MapAuditGenSplit is called.
 */
using DAL;
using Model;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace BLL
{
    public partial class bllAuditAcGeneralDtls : BllDisposable
    {
        private sealed partial class AuditEmailTableScope
        {
            /// <summary>
            /// Used only to test whether a column exists; ReadString and ReadDouble check Table,
            /// not the row's own table, so Table is expected to be the table the mapped rows come
            /// from.
            /// </summary>
            public System.Data.DataTable Table;
            /// <summary>
            /// Every column name in this class comes from this lookup, so the same id always gives
            /// the same name for the old/new reads and for the change flags.
            /// </summary>
            private static string Column(int id)
            {
                return Reports.StringTable.Get(id);
            }

            /// <summary>
            /// Returns "" when Table has no such column, so a missing column reads as an empty
            /// value instead of throwing.
            /// </summary>
            private string ReadString(DataRow row, int id)
            {
                return Table.Columns.Contains(Column(id)) ? bllBase.String(row[Column(id)], true) : "";
            }

            /// <summary>
            /// A missing column reads as 0, so the mapped object can't tell an absent column from a
            /// stored zero.
            /// </summary>
            private double ReadDouble(DataRow row, int id)
            {
                return Table.Columns.Contains(Column(id)) ? bllBase.Double(row[Column(id)]) : 0d;
            }

            /// <summary>
            /// Compares the raw cells rather than the ReadString results. The row indexer is used
            /// directly, so both columns must exist or the lookup throws. The result is 1 for
            /// changed and 0 for unchanged: "A" against "A" gives 0, and "A" against "a" gives 1,
            /// because string == is ordinal and case-sensitive.
            /// </summary>
            private static int StringChanged(DataRow row, int oldId, int newId)
            {
                // If bllBase.String gives null, the same looked-up text is used on both sides, so
                // two nulls compare equal and give 0.
                string oldValue = bllBase.String(row[Column(oldId)], true) ?? Column(8730);
                string newValue = bllBase.String(row[Column(newId)], true) ?? Column(8730);
                return oldValue == newValue ? 0 : 1;
            }

            /// <summary>
            /// Uses exact double equality, so 10.5 against 10.5 gives 0, but 10.5 against 10.500001
            /// gives 1. Like StringChanged, it needs both columns to be present in the row.
            /// </summary>
            private static int DoubleChanged(DataRow row, int oldId, int newId)
            {
                return bllBase.Double(row[Column(oldId)]) == bllBase.Double(row[Column(newId)]) ? 0 : 1;
            }

            /// <summary>
            /// Fills fields in fixed groups of three: old value, new value, then the flag for that
            /// same pair of ids. When a pair is added or changed, all three lines must use matching
            /// ids, or the flag will describe different columns than the values beside it.
            /// </summary>
            internal tblAuditgensplitSC MapAuditGenSplit(DataRow row)
            {
                tblAuditgensplitSC a = new tblAuditgensplitSC();
                a.CCLIENTCODE = ReadString(row, 31232);
                a.CCLIENTNAME = ReadString(row, 31255);
                a.CINTERNALCODE = ReadString(row, 480437);

                a.NOLDDAILYEXPOSURELIMIT = ReadDouble(row, 1310478);
                a.NNEWDAILYEXPOSURELIMIT = ReadDouble(row, 1310523);
                // The flag reads the same two ids as the two lines above it. For example, an old
                // value of 500 and a new value of 750 give a flag of 1.
                a.NVALCONVERTER1 = DoubleChanged(row, 1310478, 1310523);
                a.NOLDVALLANEXPOSURELIMIT = ReadDouble(row, 1310568);
                a.NNEWVALLANEXPOSURELIMIT = ReadDouble(row, 1310615);
                a.NVALCONVERTER2 = DoubleChanged(row, 1310568, 1310615);
                a.NOLDMARKTOMARKET = ReadDouble(row, 1310662);
                a.NNEWMARKTOMARKET = ReadDouble(row, 1310695);
                a.NVALCONVERTER3 = DoubleChanged(row, 1310662, 1310695);
                a.NOLDDAILYMARGIN = ReadDouble(row, 1310728);
                a.NNEWDAILYMARGIN = ReadDouble(row, 1310759);
                a.NVALCONVERTER4 = DoubleChanged(row, 1310728, 1310759);
                a.NOLDVALLANMARGIN = ReadDouble(row, 1310790);
                a.NNEWVALLANMARGIN = ReadDouble(row, 1310823);
                a.NVALCONVERTER5 = DoubleChanged(row, 1310790, 1310823);
                a.NOLDNETWORTH = ReadDouble(row, 1307490);
                a.NNEWNETWORTH = ReadDouble(row, 1307515);
                a.NVALCONVERTER6 = DoubleChanged(row, 1307490, 1307515);
                a.NOLDTURNOVERTIMES = ReadDouble(row, 1310856);
                a.NNEWTURNOVERTIMES = ReadDouble(row, 1310891);
                a.NVALCONVERTER7 = DoubleChanged(row, 1310856, 1310891);
                a.NOLDVARPERCENT = ReadDouble(row, 1310926);
                a.NNEWVARPERCENT = ReadDouble(row, 1310955);
                a.NVALCONVERTER8 = DoubleChanged(row, 1310926, 1310955);

                // String pairs use StringChanged, so the flag follows the raw cell text, while the
                // stored values go through ReadString's missing-column default.
                a.COLDCLIENTDPCODE = ReadString(row, 1310984);
                a.CNEWCLIENTDPCODE = ReadString(row, 1311017);
                a.NVALCONVERTER9 = StringChanged(row, 1310984, 1311017);
                a.COLDCLIENTDPID = ReadString(row, 1311050);
                a.CNEWCLIENTDPID = ReadString(row, 1311079);
                a.NVALCONVERTER10 = StringChanged(row, 1311050, 1311079);
                a.COLDBSECASHPARTICIPANT = ReadString(row, 1311108);
                a.CNEWBSECASHPARTICIPANT = ReadString(row, 1311153);
                a.NVALCONVERTER11 = StringChanged(row, 1311108, 1311153);
                a.COLDBENIFICIARYACCTNAME = ReadString(row, 1311198);
                a.CNEWBENIFICIARYACCTNAME = ReadString(row, 1311245);
                a.NVALCONVERTER12 = StringChanged(row, 1311198, 1311245);
                a.COLDNSECASHPARTICIPANT = ReadString(row, 1311292);
                a.CNEWNSECASHPARTICIPANT = ReadString(row, 1311337);
                a.NVALCONVERTER13 = StringChanged(row, 1311292, 1311337);

                a.NOLDDEMATTRANSBUYMIN = ReadDouble(row, 1311382);
                a.NNEWDEMATTRANSBUYMIN = ReadDouble(row, 1311423);
                a.NVALCONVERTER14 = DoubleChanged(row, 1311382, 1311423);
                a.NOLDDEMATTRANSBUYPER = ReadDouble(row, 1311464);
                a.NNEWDEMATTRANSBUYPER = ReadDouble(row, 1311505);
                a.NVALCONVERTER15 = DoubleChanged(row, 1311464, 1311505);
                a.NOLDDEMATTRANSSELLMIN = ReadDouble(row, 1311546);
                a.NNEWDEMATTRANSSELLMIN = ReadDouble(row, 1311589);
                a.NVALCONVERTER16 = DoubleChanged(row, 1311546, 1311589);
                a.NOLDDEMATTRANSSELLPER = ReadDouble(row, 1311632);
                a.NNEWDEMATTRANSSELLPER = ReadDouble(row, 1311675);
                a.NVALCONVERTER17 = DoubleChanged(row, 1311632, 1311675);
                a.NOLDDEMATHOLDINGCOST = ReadDouble(row, 1311718);
                a.NNEWDEMATHOLDINGCOST = ReadDouble(row, 1311759);
                a.NVALCONVERTER18 = DoubleChanged(row, 1311718, 1311759);

                a.COLDCLIENTEXCHANGECODE = ReadString(row, 1311800);
                a.CNEWCLIENTEXCHANGECODE = ReadString(row, 1311845);
                a.NVALCONVERTER19 = StringChanged(row, 1311800, 1311845);
                a.COLDSTPPROVIDER = ReadString(row, 1311890);
                a.CNEWSTPPROVIDER = ReadString(row, 1311921);
                a.NVALCONVERTER20 = StringChanged(row, 1311890, 1311921);
                a.COLDSTPCUSTODIAN = ReadString(row, 1311952);
                a.CNEWSTPCUSTODIAN = ReadString(row, 1311985);
                a.NVALCONVERTER21 = StringChanged(row, 1311952, 1311985);

                a.NOLDBSEWEBXID = ReadDouble(row, 1312018);
                a.NNEWBSEWEBXID = ReadDouble(row, 1312045);
                a.NVALCONVERTER22 = DoubleChanged(row, 1312018, 1312045);

                // Dates skip the Contains check and are read straight from the row, so both date
                // columns must exist in it.
                a.DOLDOPENINGDATE = bllBase.DateTime(row[Column(1312072)]);
                a.DNEWOPENINGDATE = bllBase.DateTime(row[Column(1312103)]);
                // Each cell is converted a second time for the comparison instead of reusing the
                // two fields just set. Equal DateTime values, down to the tick, give 0.
                a.NVALCONVERTER23 = bllBase.DateTime(row[Column(1312072)]) == bllBase.DateTime(row[Column(1312103)]) ? 0 : 1;

                a.COLDCUSTODIANSEBIREGNO = ReadString(row, 1312134);
                a.CNEWCUSTODIANSEBIREGNO = ReadString(row, 1312179);
                a.NVALCONVERTER24 = StringChanged(row, 1312134, 1312179);
                a.COLDBSEFOPARTICIPANT = ReadString(row, 1312224);
                a.CNEWBSEFOPARTICIPANT = ReadString(row, 1312265);
                a.NVALCONVERTER25 = StringChanged(row, 1312224, 1312265);
                a.COLDNSEFOPARTICIPANT = ReadString(row, 1312306);
                a.CNEWNSEFOPARTICIPANT = ReadString(row, 1312347);
                a.NVALCONVERTER26 = StringChanged(row, 1312306, 1312347);

                a.NOLDOMGEOCLIENT = ReadDouble(row, 1312388);
                a.NNEWOMGEOCLIENT = ReadDouble(row, 1312419);
                a.NVALCONVERTER27 = DoubleChanged(row, 1312388, 1312419);

                a.COLDOMGEOACRONYM = ReadString(row, 1312450);
                a.CNEWOMGEOACRONYM = ReadString(row, 1312483);
                a.NVALCONVERTER28 = StringChanged(row, 1312450, 1312483);
                a.COLDINSTITUTIONBOCODE = ReadString(row, 1312516);
                a.CNEWINSTITUTIONBOCODE = ReadString(row, 1312559);
                a.NVALCONVERTER29 = StringChanged(row, 1312516, 1312559);
                a.COLDAUTHORIZATIONTYPE = ReadString(row, 1312602);
                a.CNEWAUTHORIZATIONTYPE = ReadString(row, 1312645);
                a.NVALCONVERTER30 = StringChanged(row, 1312602, 1312645);

                // Same pattern as the opening-date pair: a direct read with no column check, and
                // the flag is 1 only when the two converted DateTime values differ.
                a.DOLDAUTHORIZATIONDATE = bllBase.DateTime(row[Column(1312688)]);
                a.DNEWAUTHORIZATIONDATE = bllBase.DateTime(row[Column(1312731)]);
                a.NVALCONVERTER31 = bllBase.DateTime(row[Column(1312688)]) == bllBase.DateTime(row[Column(1312731)]) ? 0 : 1;

                // These ids lie outside the numeric range used by the neighbouring pairs, but they
                // follow the same old, new and flag pattern.
                a.COLDSTATUS = ReadString(row, 1028038);
                a.CNEWSTATUS = ReadString(row, 1028059);
                a.NVALCONVERTER32 = StringChanged(row, 1028038, 1028059);
                a.COLDMCXCASHPARTICIPANT = ReadString(row, 1312774);
                a.CNEWMCXCASHPARTICIPANT = ReadString(row, 1312819);
                a.NVALCONVERTER33 = StringChanged(row, 1312774, 1312819);
                a.COLDMCXFOPARTICIPANT = ReadString(row, 1312864);
                a.CNEWMCXFOPARTICIPANT = ReadString(row, 1312905);
                a.NVALCONVERTER34 = StringChanged(row, 1312864, 1312905);

                a.NOLDOMGEOAUTOALLOCATE = ReadDouble(row, 1312946);
                a.NNEWOMGEOAUTOALLOCATE = ReadDouble(row, 1312989);
                a.NVALCONVERTER35 = DoubleChanged(row, 1312946, 1312989);

                a.COLDNSDLPOADPID = ReadString(row, 1313032);
                a.CNEWNSDLPOADPID = ReadString(row, 1313063);
                a.NVALCONVERTER36 = StringChanged(row, 1313032, 1313063);
                a.COLDNSDLPOADPCODE = ReadString(row, 1313094);
                a.CNEWNSDLPOADPCODE = ReadString(row, 1313129);
                a.NVALCONVERTER37 = StringChanged(row, 1313094, 1313129);
                a.COLDCDSLPOADPID = ReadString(row, 1313164);
                a.CNEWCDSLPOADPID = ReadString(row, 1313195);
                a.NVALCONVERTER38 = StringChanged(row, 1313164, 1313195);
                a.COLDCDSLPOADPCODE = ReadString(row, 1313226);
                a.CNEWCDSLPOADPCODE = ReadString(row, 1313261);
                a.NVALCONVERTER39 = StringChanged(row, 1313226, 1313261);

                // The trailing audit fields have no old/new pairing and no flag; they record the
                // module, action, machine, date and user for the row as stored.
                a.CMODULE = ReadString(row, 1030572);
                a.CINTERNALACTION = ReadString(row, 1030587);
                a.CMACHINEIP = ReadString(row, 806934);
                // Unlike the other fields in this group, the modification date is read without a
                // Contains check, so this column must be present in every mapped row.
                a.DMODDATE = bllBase.DateTime(row[Column(1028597)]);
                a.CMODIFIEDBY = ReadString(row, 948891);
                return a;
            }
        }
    }
}
