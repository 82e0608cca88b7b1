/*
 * Converts one DataRow from a cross-month result set into a Model.getFamilyCrossMonth object. It
 * copies the NJAN-, NFEB- and NMAR-prefixed figures plus a set of overall totals, and sets any
 * column missing from the result table to zero. The nested context class holds two pieces of
 * state: the result table and a running counter. MapRow uses the table to decide which columns
 * exist and the counter to number each item it builds. Callers must set ResultTable and the
 * starting Month before mapping, and each call advances the counter, so rows mapped in sequence
 * get consecutive RowId values.
 */
using System;
using System.Data;
using System.Linq;
using Model;
using DAL;

namespace BLL
{
    public partial class BLLCrossMonth:BllDisposable
    {
        private sealed partial class CrossMonthContext3
        {
            /// <summary>
            /// Used as a running sequence counter, not a calendar month. MapRow hands out its
            /// current value as RowId and then increments it, so its starting value is the RowId of
            /// the first row mapped.
            /// </summary>
            public int Month;
            /// <summary>
            /// Table whose column set decides which fields MapRow reads. It must be non-null before
            /// MapRow is called, because every assignment checks ResultTable.Columns first. It
            /// should be the table the mapped rows belong to, since the check is made here but the
            /// value is read from the row.
            /// </summary>
            public System.Data.DataTable ResultTable;
            /// <summary>
            /// Builds one item per call from a single row. Each call also mutates Month, so mapping
            /// the same row twice yields two items with different RowId values, and the order of
            /// calls decides the numbering.
            /// </summary>
            internal Model.getFamilyCrossMonth MapRow(DataRow row)
            {
                Model.getFamilyCrossMonth item = new Model.getFamilyCrossMonth();
                // Reads the counter before incrementing, so the item gets the pre-increment value.
                // Example: with Month = 1, the first call sets RowId 1 and leaves Month at 2, and
                // the next call sets RowId 2 and leaves Month at 3.
                int index = Month;
                Month = index + 1;
                item.RowId = index;
                // Every field follows the same pattern. If the column is absent from ResultTable,
                // the field becomes 0d and no lookup is attempted. If it is present, the row's
                // value is converted through bllBase.Double. A column that exists in ResultTable
                // but not in the row's own table would make the DataRow string indexer throw
                // ArgumentException.
                item.NJANNORMALBROK = ResultTable.Columns.Contains("NJANNORMALBROK") ? bllBase.Double(row["NJANNORMALBROK"]) : 0d;
                item.NJANNORMALTURNOVER = ResultTable.Columns.Contains("NJANNORMALTURNOVER") ? bllBase.Double(row["NJANNORMALTURNOVER"]) : 0d;
                item.NJANNORMALREFUND = ResultTable.Columns.Contains("NJANNORMALREFUND") ? bllBase.Double(row["NJANNORMALREFUND"]) : 0d;
                item.NJANCLIENTTRADES = ResultTable.Columns.Contains("NJANCLIENTTRADES") ? bllBase.Double(row["NJANCLIENTTRADES"]) : 0d;
                // Delivery figures follow the normal block. The refund column here is spelled
                // NJANDELREFUND, not NJANDELIVERYREFUND. Any rename must match the exact column
                // name returned by the query, or the field silently becomes zero.
                item.NJANDELIVERYBROK = ResultTable.Columns.Contains("NJANDELIVERYBROK") ? bllBase.Double(row["NJANDELIVERYBROK"]) : 0d;
                item.NJANDELIVERYTURNOVER = ResultTable.Columns.Contains("NJANDELIVERYTURNOVER") ? bllBase.Double(row["NJANDELIVERYTURNOVER"]) : 0d;
                item.NJANDELREFUND = ResultTable.Columns.Contains("NJANDELREFUND") ? bllBase.Double(row["NJANDELREFUND"]) : 0d;
                // Futures, options, currency futures and currency options each map a brokerage,
                // turnover and refund column in that order. A new segment added to the query needs
                // its own three lines here, or it will not reach the model.
                item.NJANFUTBROK = ResultTable.Columns.Contains("NJANFUTBROK") ? bllBase.Double(row["NJANFUTBROK"]) : 0d;
                item.NJANFUTTURNOVER = ResultTable.Columns.Contains("NJANFUTTURNOVER") ? bllBase.Double(row["NJANFUTTURNOVER"]) : 0d;
                item.NJANFUTREFUND = ResultTable.Columns.Contains("NJANFUTREFUND") ? bllBase.Double(row["NJANFUTREFUND"]) : 0d;
                item.NJANOPTBROK = ResultTable.Columns.Contains("NJANOPTBROK") ? bllBase.Double(row["NJANOPTBROK"]) : 0d;
                item.NJANOPTTURNOVER = ResultTable.Columns.Contains("NJANOPTTURNOVER") ? bllBase.Double(row["NJANOPTTURNOVER"]) : 0d;
                item.NJANOPTREFUND = ResultTable.Columns.Contains("NJANOPTREFUND") ? bllBase.Double(row["NJANOPTREFUND"]) : 0d;
                item.NJANCURRFUTBROK = ResultTable.Columns.Contains("NJANCURRFUTBROK") ? bllBase.Double(row["NJANCURRFUTBROK"]) : 0d;
                item.NJANCURRFUTTURNOVER = ResultTable.Columns.Contains("NJANCURRFUTTURNOVER") ? bllBase.Double(row["NJANCURRFUTTURNOVER"]) : 0d;
                item.NJANCURRFUTREFUND = ResultTable.Columns.Contains("NJANCURRFUTREFUND") ? bllBase.Double(row["NJANCURRFUTREFUND"]) : 0d;
                item.NJANCURROPTBROK = ResultTable.Columns.Contains("NJANCURROPTBROK") ? bllBase.Double(row["NJANCURROPTBROK"]) : 0d;
                item.NJANCURROPTTURNOVER = ResultTable.Columns.Contains("NJANCURROPTTURNOVER") ? bllBase.Double(row["NJANCURROPTTURNOVER"]) : 0d;
                item.NJANCURROPTREFUND = ResultTable.Columns.Contains("NJANCURROPTREFUND") ? bllBase.Double(row["NJANCURROPTREFUND"]) : 0d;
                // The gross, sub-brokerage, included-amount and net columns are read from the
                // result table rather than computed from the segment fields above. A missing gross
                // column therefore yields zero, even when the segment values are non-zero.
                item.NJANGROSSBROK = ResultTable.Columns.Contains("NJANGROSSBROK") ? bllBase.Double(row["NJANGROSSBROK"]) : 0d;
                item.NJANGROSSTURNOVER = ResultTable.Columns.Contains("NJANGROSSTURNOVER") ? bllBase.Double(row["NJANGROSSTURNOVER"]) : 0d;
                item.NJANSUBBROKERAGE = ResultTable.Columns.Contains("NJANSUBBROKERAGE") ? bllBase.Double(row["NJANSUBBROKERAGE"]) : 0d;
                item.NJANINCLAMOUNT = ResultTable.Columns.Contains("NJANINCLAMOUNT") ? bllBase.Double(row["NJANINCLAMOUNT"]) : 0d;
                item.NJANNETBROKERAGE = ResultTable.Columns.Contains("NJANNETBROKERAGE") ? bllBase.Double(row["NJANNETBROKERAGE"]) : 0d;
                // The percentage columns are converted like every other figure and get no scaling
                // here. Whatever unit the query returns is what the model receives.
                item.NJANPERCENTAGE = ResultTable.Columns.Contains("NJANPERCENTAGE") ? bllBase.Double(row["NJANPERCENTAGE"]) : 0d;
                item.NJANNETPERCENTAGE = ResultTable.Columns.Contains("NJANNETPERCENTAGE") ? bllBase.Double(row["NJANNETPERCENTAGE"]) : 0d;
                // The February block repeats the 26 January columns in the same order with the
                // NFEB prefix. Changes to one month's block normally need matching edits in the
                // other two.
                item.NFEBNORMALBROK = ResultTable.Columns.Contains("NFEBNORMALBROK") ? bllBase.Double(row["NFEBNORMALBROK"]) : 0d;
                item.NFEBNORMALTURNOVER = ResultTable.Columns.Contains("NFEBNORMALTURNOVER") ? bllBase.Double(row["NFEBNORMALTURNOVER"]) : 0d;
                item.NFEBNORMALREFUND = ResultTable.Columns.Contains("NFEBNORMALREFUND") ? bllBase.Double(row["NFEBNORMALREFUND"]) : 0d;
                item.NFEBCLIENTTRADES = ResultTable.Columns.Contains("NFEBCLIENTTRADES") ? bllBase.Double(row["NFEBCLIENTTRADES"]) : 0d;
                item.NFEBDELIVERYBROK = ResultTable.Columns.Contains("NFEBDELIVERYBROK") ? bllBase.Double(row["NFEBDELIVERYBROK"]) : 0d;
                item.NFEBDELIVERYTURNOVER = ResultTable.Columns.Contains("NFEBDELIVERYTURNOVER") ? bllBase.Double(row["NFEBDELIVERYTURNOVER"]) : 0d;
                item.NFEBDELREFUND = ResultTable.Columns.Contains("NFEBDELREFUND") ? bllBase.Double(row["NFEBDELREFUND"]) : 0d;
                item.NFEBFUTBROK = ResultTable.Columns.Contains("NFEBFUTBROK") ? bllBase.Double(row["NFEBFUTBROK"]) : 0d;
                item.NFEBFUTTURNOVER = ResultTable.Columns.Contains("NFEBFUTTURNOVER") ? bllBase.Double(row["NFEBFUTTURNOVER"]) : 0d;
                item.NFEBFUTREFUND = ResultTable.Columns.Contains("NFEBFUTREFUND") ? bllBase.Double(row["NFEBFUTREFUND"]) : 0d;
                item.NFEBOPTBROK = ResultTable.Columns.Contains("NFEBOPTBROK") ? bllBase.Double(row["NFEBOPTBROK"]) : 0d;
                item.NFEBOPTTURNOVER = ResultTable.Columns.Contains("NFEBOPTTURNOVER") ? bllBase.Double(row["NFEBOPTTURNOVER"]) : 0d;
                item.NFEBOPTREFUND = ResultTable.Columns.Contains("NFEBOPTREFUND") ? bllBase.Double(row["NFEBOPTREFUND"]) : 0d;
                item.NFEBCURRFUTBROK = ResultTable.Columns.Contains("NFEBCURRFUTBROK") ? bllBase.Double(row["NFEBCURRFUTBROK"]) : 0d;
                item.NFEBCURRFUTTURNOVER = ResultTable.Columns.Contains("NFEBCURRFUTTURNOVER") ? bllBase.Double(row["NFEBCURRFUTTURNOVER"]) : 0d;
                item.NFEBCURRFUTREFUND = ResultTable.Columns.Contains("NFEBCURRFUTREFUND") ? bllBase.Double(row["NFEBCURRFUTREFUND"]) : 0d;
                item.NFEBCURROPTBROK = ResultTable.Columns.Contains("NFEBCURROPTBROK") ? bllBase.Double(row["NFEBCURROPTBROK"]) : 0d;
                item.NFEBCURROPTTURNOVER = ResultTable.Columns.Contains("NFEBCURROPTTURNOVER") ? bllBase.Double(row["NFEBCURROPTTURNOVER"]) : 0d;
                item.NFEBCURROPTREFUND = ResultTable.Columns.Contains("NFEBCURROPTREFUND") ? bllBase.Double(row["NFEBCURROPTREFUND"]) : 0d;
                item.NFEBGROSSBROK = ResultTable.Columns.Contains("NFEBGROSSBROK") ? bllBase.Double(row["NFEBGROSSBROK"]) : 0d;
                item.NFEBGROSSTURNOVER = ResultTable.Columns.Contains("NFEBGROSSTURNOVER") ? bllBase.Double(row["NFEBGROSSTURNOVER"]) : 0d;
                item.NFEBSUBBROKERAGE = ResultTable.Columns.Contains("NFEBSUBBROKERAGE") ? bllBase.Double(row["NFEBSUBBROKERAGE"]) : 0d;
                item.NFEBINCLAMOUNT = ResultTable.Columns.Contains("NFEBINCLAMOUNT") ? bllBase.Double(row["NFEBINCLAMOUNT"]) : 0d;
                item.NFEBNETBROKERAGE = ResultTable.Columns.Contains("NFEBNETBROKERAGE") ? bllBase.Double(row["NFEBNETBROKERAGE"]) : 0d;
                item.NFEBPERCENTAGE = ResultTable.Columns.Contains("NFEBPERCENTAGE") ? bllBase.Double(row["NFEBPERCENTAGE"]) : 0d;
                item.NFEBNETPERCENTAGE = ResultTable.Columns.Contains("NFEBNETPERCENTAGE") ? bllBase.Double(row["NFEBNETPERCENTAGE"]) : 0d;
                // The March block likewise mirrors January with the NMAR prefix, for 26 columns.
                // All three month blocks are independent, so a column missing for one month zeroes
                // only that month's field.
                item.NMARNORMALBROK = ResultTable.Columns.Contains("NMARNORMALBROK") ? bllBase.Double(row["NMARNORMALBROK"]) : 0d;
                item.NMARNORMALTURNOVER = ResultTable.Columns.Contains("NMARNORMALTURNOVER") ? bllBase.Double(row["NMARNORMALTURNOVER"]) : 0d;
                item.NMARNORMALREFUND = ResultTable.Columns.Contains("NMARNORMALREFUND") ? bllBase.Double(row["NMARNORMALREFUND"]) : 0d;
                item.NMARCLIENTTRADES = ResultTable.Columns.Contains("NMARCLIENTTRADES") ? bllBase.Double(row["NMARCLIENTTRADES"]) : 0d;
                item.NMARDELIVERYBROK = ResultTable.Columns.Contains("NMARDELIVERYBROK") ? bllBase.Double(row["NMARDELIVERYBROK"]) : 0d;
                item.NMARDELIVERYTURNOVER = ResultTable.Columns.Contains("NMARDELIVERYTURNOVER") ? bllBase.Double(row["NMARDELIVERYTURNOVER"]) : 0d;
                item.NMARDELREFUND = ResultTable.Columns.Contains("NMARDELREFUND") ? bllBase.Double(row["NMARDELREFUND"]) : 0d;
                item.NMARFUTBROK = ResultTable.Columns.Contains("NMARFUTBROK") ? bllBase.Double(row["NMARFUTBROK"]) : 0d;
                item.NMARFUTTURNOVER = ResultTable.Columns.Contains("NMARFUTTURNOVER") ? bllBase.Double(row["NMARFUTTURNOVER"]) : 0d;
                item.NMARFUTREFUND = ResultTable.Columns.Contains("NMARFUTREFUND") ? bllBase.Double(row["NMARFUTREFUND"]) : 0d;
                item.NMAROPTBROK = ResultTable.Columns.Contains("NMAROPTBROK") ? bllBase.Double(row["NMAROPTBROK"]) : 0d;
                item.NMAROPTTURNOVER = ResultTable.Columns.Contains("NMAROPTTURNOVER") ? bllBase.Double(row["NMAROPTTURNOVER"]) : 0d;
                item.NMAROPTREFUND = ResultTable.Columns.Contains("NMAROPTREFUND") ? bllBase.Double(row["NMAROPTREFUND"]) : 0d;
                item.NMARCURRFUTBROK = ResultTable.Columns.Contains("NMARCURRFUTBROK") ? bllBase.Double(row["NMARCURRFUTBROK"]) : 0d;
                item.NMARCURRFUTTURNOVER = ResultTable.Columns.Contains("NMARCURRFUTTURNOVER") ? bllBase.Double(row["NMARCURRFUTTURNOVER"]) : 0d;
                item.NMARCURRFUTREFUND = ResultTable.Columns.Contains("NMARCURRFUTREFUND") ? bllBase.Double(row["NMARCURRFUTREFUND"]) : 0d;
                item.NMARCURROPTBROK = ResultTable.Columns.Contains("NMARCURROPTBROK") ? bllBase.Double(row["NMARCURROPTBROK"]) : 0d;
                item.NMARCURROPTTURNOVER = ResultTable.Columns.Contains("NMARCURROPTTURNOVER") ? bllBase.Double(row["NMARCURROPTTURNOVER"]) : 0d;
                item.NMARCURROPTREFUND = ResultTable.Columns.Contains("NMARCURROPTREFUND") ? bllBase.Double(row["NMARCURROPTREFUND"]) : 0d;
                item.NMARGROSSBROK = ResultTable.Columns.Contains("NMARGROSSBROK") ? bllBase.Double(row["NMARGROSSBROK"]) : 0d;
                item.NMARGROSSTURNOVER = ResultTable.Columns.Contains("NMARGROSSTURNOVER") ? bllBase.Double(row["NMARGROSSTURNOVER"]) : 0d;
                item.NMARSUBBROKERAGE = ResultTable.Columns.Contains("NMARSUBBROKERAGE") ? bllBase.Double(row["NMARSUBBROKERAGE"]) : 0d;
                item.NMARINCLAMOUNT = ResultTable.Columns.Contains("NMARINCLAMOUNT") ? bllBase.Double(row["NMARINCLAMOUNT"]) : 0d;
                item.NMARNETBROKERAGE = ResultTable.Columns.Contains("NMARNETBROKERAGE") ? bllBase.Double(row["NMARNETBROKERAGE"]) : 0d;
                item.NMARPERCENTAGE = ResultTable.Columns.Contains("NMARPERCENTAGE") ? bllBase.Double(row["NMARPERCENTAGE"]) : 0d;
                item.NMARNETPERCENTAGE = ResultTable.Columns.Contains("NMARNETPERCENTAGE") ? bllBase.Double(row["NMARNETPERCENTAGE"]) : 0d;
                // These unprefixed columns hold the overall figures for the row. They are read
                // directly from the table rather than summed from the three month blocks, so their
                // consistency with the monthly values depends on the query.
                item.NGROSSTURNOVER = ResultTable.Columns.Contains("NGROSSTURNOVER") ? bllBase.Double(row["NGROSSTURNOVER"]) : 0d;
                item.NGROSSBROK = ResultTable.Columns.Contains("NGROSSBROK") ? bllBase.Double(row["NGROSSBROK"]) : 0d;
                item.NSUBBROKERAGE = ResultTable.Columns.Contains("NSUBBROKERAGE") ? bllBase.Double(row["NSUBBROKERAGE"]) : 0d;
                item.NINCLAMOUNT = ResultTable.Columns.Contains("NINCLAMOUNT") ? bllBase.Double(row["NINCLAMOUNT"]) : 0d;
                item.NNETBROKERAGE = ResultTable.Columns.Contains("NNETBROKERAGE") ? bllBase.Double(row["NNETBROKERAGE"]) : 0d;
                item.NPERCENTAGE = ResultTable.Columns.Contains("NPERCENTAGE") ? bllBase.Double(row["NPERCENTAGE"]) : 0d;
                item.NNETPERCENTAGE = ResultTable.Columns.Contains("NNETPERCENTAGE") ? bllBase.Double(row["NNETPERCENTAGE"]) : 0d;
                // The returned item is a new object on every call. The only state left behind is
                // the advanced Month counter, which the next call will use as its RowId.
                return item;
            }
        }
    }
}
