/*
 * Turns one DataRow of a cross-month report table into a getFamilyCrossMonth record holding
 * December through March figures plus overall totals. Every numeric field goes through the same
 * lookup: a numeric id is resolved by StringTable into a column name, and that column is read from
 * the row only if Holder's table has it, otherwise zero is used. The nested class keeps a running
 * counter in Month that is stamped on each mapped row as RowId and then advanced. Holder must be
 * assigned before MapRow is called, and calling MapRow for rows in sequence gives them consecutive
 * ids.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using Model;
using Reports;

namespace BLL
{
    public partial class BLLCrossMonth : BllDisposable
    {
        private sealed partial class ClientCrossMonthAltInner
        {
            /// <summary>
            /// Running counter for the next RowId. MapRow reads it and then increments it, so
            /// starting at 0 and mapping three rows gives RowIds 0, 1 and 2 and leaves the counter
            /// at 3. Nothing here resets it, so reusing the same instance continues the sequence.
            /// </summary>
            public int Month;
            /// <summary>
            /// Supplies the table whose column set decides which fields can be read. It is
            /// dereferenced on the first line of MapRow, so it must be set before any mapping.
            /// </summary>
            public CrossMonthContext Holder;
            /// <summary>
            /// The row is expected to come from Holder.Table, because column presence is checked
            /// against that table while the value itself is read from the row.
            /// </summary>
            internal getFamilyCrossMonth MapRow(DataRow row)
            {
                // Captured once so that every field lookup in the lambda checks columns against
                // the same table.
                DataTable table = Holder.Table;
                // A single lookup shared by every property in the initializer below, so a change
                // to how missing or present columns are treated applies to all fields at once.
                Func<int, double> value = id =>
                {
                    // The id is resolved to a column name through StringTable, not used as a
                    // column index, so a row is read by name.
                    string column = StringTable.GetString(id);
                    // A missing column yields 0 instead of the exception the row indexer would
                    // throw. Tables that lack some months or totals still map, with those fields
                    // left at zero. Columns that do exist are converted through bllBase.Double.
                    return (table.Columns.Contains(column) == false ? 0d : bllBase.Double(row[column]));
                };

                // Initializer assignments run in the listed order, and RowId comes first. Month is
                // therefore already advanced if a later lookup throws, and that id is skipped on
                // the next call.
                return new getFamilyCrossMonth()
                {
                    RowId = Month++,
                    NDECNORMALBROK = value(1356941),
                    NDECNORMALTURNOVER = value(1356970),
                    NDECNORMALREFUND = value(1357007),
                    NDECCLIENTTRADES = value(1357040),
                    NDECDELIVERYBROK = value(1357073),
                    NDECDELIVERYTURNOVER = value(1357106),
                    NDECDELREFUND = value(1357147),
                    NDECFUTBROK = value(1357174),
                    NDECFUTTURNOVER = value(1357197),
                    NDECFUTREFUND = value(1357228),
                    NDECOPTBROK = value(1357255),
                    NDECOPTTURNOVER = value(1357278),
                    NDECOPTREFUND = value(1357309),
                    NDECCURRFUTBROK = value(1357336),
                    NDECCURRFUTTURNOVER = value(1357367),
                    NDECCURRFUTREFUND = value(1357406),
                    NDECCURROPTBROK = value(1357441),
                    NDECCURROPTTURNOVER = value(1357472),
                    NDECCURROPTREFUND = value(1357511),
                    NDECGROSSBROK = value(936013),
                    NDECGROSSTURNOVER = value(935924),
                    NDECSUBBROKERAGE = value(1357546),
                    NDECINCLAMOUNT = value(1359857),
                    NDECNETBROKERAGE = value(1357579),
                    NDECPERCENTAGE = value(1366326),
                    NDECNETPERCENTAGE = value(936173),
                    NJANNORMALBROK = value(1357612),
                    NJANNORMALTURNOVER = value(1357641),
                    NJANNORMALREFUND = value(1357678),
                    NJANCLIENTTRADES = value(1357711),
                    NJANDELIVERYBROK = value(1357744),
                    NJANDELIVERYTURNOVER = value(1357777),
                    NJANDELREFUND = value(1357818),
                    NJANFUTBROK = value(1357845),
                    NJANFUTTURNOVER = value(1357868),
                    NJANFUTREFUND = value(1357899),
                    NJANOPTBROK = value(1357926),
                    NJANOPTTURNOVER = value(1357949),
                    NJANOPTREFUND = value(1357980),
                    NJANCURRFUTBROK = value(1358007),
                    NJANCURRFUTTURNOVER = value(1358038),
                    NJANCURRFUTREFUND = value(1358077),
                    NJANCURROPTBROK = value(1358112),
                    NJANCURROPTTURNOVER = value(1358143),
                    NJANCURROPTREFUND = value(1358182),
                    NJANGROSSBROK = value(936324),
                    NJANGROSSTURNOVER = value(936219),
                    NJANSUBBROKERAGE = value(1358217),
                    NJANINCLAMOUNT = value(1359886),
                    NJANNETBROKERAGE = value(1358250),
                    NJANPERCENTAGE = value(1365849),
                    NJANNETPERCENTAGE = value(936450),
                    NFEBNORMALBROK = value(1358283),
                    NFEBNORMALTURNOVER = value(1358312),
                    NFEBNORMALREFUND = value(1358349),
                    NFEBCLIENTTRADES = value(1358382),
                    NFEBDELIVERYBROK = value(1358415),
                    NFEBDELIVERYTURNOVER = value(1358448),
                    NFEBDELREFUND = value(1358489),
                    NFEBFUTBROK = value(1358516),
                    NFEBFUTTURNOVER = value(1358539),
                    NFEBFUTREFUND = value(1358570),
                    NFEBOPTBROK = value(1358597),
                    NFEBOPTTURNOVER = value(1358620),
                    NFEBOPTREFUND = value(1358651),
                    NFEBCURRFUTBROK = value(1358678),
                    NFEBCURRFUTTURNOVER = value(1358709),
                    NFEBCURRFUTREFUND = value(1358748),
                    NFEBCURROPTBROK = value(1358783),
                    NFEBCURROPTTURNOVER = value(1358814),
                    NFEBCURROPTREFUND = value(1358853),
                    NFEBGROSSBROK = value(936351),
                    NFEBGROSSTURNOVER = value(936254),
                    NFEBSUBBROKERAGE = value(1358888),
                    NFEBINCLAMOUNT = value(1359915),
                    NFEBNETBROKERAGE = value(1358921),
                    NFEBPERCENTAGE = value(1365878),
                    NFEBNETPERCENTAGE = value(936494),
                    NMARNORMALBROK = value(1358954),
                    NMARNORMALTURNOVER = value(1358983),
                    NMARNORMALREFUND = value(1359020),
                    NMARCLIENTTRADES = value(1359053),
                    NMARDELIVERYBROK = value(1359086),
                    NMARDELIVERYTURNOVER = value(1359119),
                    NMARDELREFUND = value(1359160),
                    NMARFUTBROK = value(1359187),
                    NMARFUTTURNOVER = value(1359210),
                    NMARFUTREFUND = value(1359241),
                    NMAROPTBROK = value(1359268),
                    NMAROPTTURNOVER = value(1359291),
                    NMAROPTREFUND = value(1359322),
                    NMARCURRFUTBROK = value(1359349),
                    NMARCURRFUTTURNOVER = value(1359380),
                    NMARCURRFUTREFUND = value(1359419),
                    NMARCURROPTBROK = value(1359454),
                    NMARCURROPTTURNOVER = value(1359485),
                    NMARCURROPTREFUND = value(1359524),
                    NMARGROSSBROK = value(936378),
                    NMARGROSSTURNOVER = value(936289),
                    NMARSUBBROKERAGE = value(1359559),
                    NMARINCLAMOUNT = value(1359944),
                    NMARNETBROKERAGE = value(1359592),
                    NMARPERCENTAGE = value(1365907),
                    NMARNETPERCENTAGE = value(936538),
                    NGROSSTURNOVER = value(1350565),
                    NGROSSBROK = value(1012305),
                    NSUBBROKERAGE = value(1024485),
                    NINCLAMOUNT = value(1035686),
                    NNETBROKERAGE = value(291271),
                    NPERCENTAGE = value(1270451),
                    NNETPERCENTAGE = value(1365936)
                };
            }
        }
    }
}
