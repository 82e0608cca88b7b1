/*
 * Turns each row of a DataTable of January, February and March figures into a
 * Model.getFamilyCrossMonth line, one MapRow call per row. The caller must set Table and Month
 * before the first call. MapRow uses Table only to check which columns exist and reads the values
 * from the row it is given. Any column that Table lacks leaves its property at zero, so a result
 * set with fewer columns still maps without failing. The three rank columns go through
 * bllBase.Int64 and every other value through bllBase.Double, first per month and then as totals.
 */
using Model;
using System;
using System.Data;
using System.Linq;

namespace BLL
{
    public partial class BLLCrossMonth:BllDisposable
    {
        private sealed partial class CrossMonthRowMapper5
        {
            /// <summary>
            /// Holds the next RowId to hand out and is not a calendar month, whatever the name
            /// suggests. MapRow reads it and then increments it, so the value it has when mapping
            /// starts becomes the first line's RowId. If it starts at 0, three rows are numbered 0,
            /// 1 and 2 and it ends at 3. Rows from two different tables mapped without resetting it
            /// in between continue one numbering sequence.
            /// </summary>
            public int Month;
            /// <summary>
            /// Must be set before MapRow is called, because every property assignment begins with
            /// Table.Columns.Contains, and a null Table throws a NullReferenceException on the
            /// first of them. It should be the table the mapped rows belong to, or one with the
            /// same columns. The row's own table is never checked, so a column that Table has and
            /// the row's table lacks makes the row indexer throw instead of giving zero. The checks
            /// run once for each property on every row, so each call repeats all of these lookups.
            /// </summary>
            public System.Data.DataTable Table;
            /// <summary>
            /// Maps one DataRow to a getFamilyCrossMonth line, and every call also advances the
            /// line counter. Rows must be passed one at a time, in the order they should be
            /// numbered. Calling this twice for the same row, or from two threads at once, shifts
            /// or repeats the RowId values of the lines after it.
            /// </summary>
            internal Model.getFamilyCrossMonth MapRow(DataRow a)
            {
                // RowId takes the current value of Month, and only then does Month go up by one.
                // If Month is 1 when the first row arrives, three rows are numbered 1, 2 and 3,
                // and Month is left at 4. Resetting Month between reports is the caller's job,
                // since nothing here does it.
                return new Model.getFamilyCrossMonth
                {
                    RowId = Month++,
                    NJANNORMALBROK = Table.Columns.Contains("NJANNORMALBROK") ? bllBase.Double(a["NJANNORMALBROK"]) : 0,

                    nGrossBrokrank = Table.Columns.Contains("nGrossBrokrank") ? bllBase.Int64(a["nGrossBrokrank"]) : 0,

                    nNetBrokrank = Table.Columns.Contains("nNetBrokrank") ? bllBase.Int64(a["nNetBrokrank"]) : 0,

                    nTurnrank = Table.Columns.Contains("nTurnrank") ? bllBase.Int64(a["nTurnrank"]) : 0,

                    NJANNORMALTURNOVER = Table.Columns.Contains("NJANNORMALTURNOVER") ? bllBase.Double(a["NJANNORMALTURNOVER"]) : 0,

                    NJANNORMALREFUND = Table.Columns.Contains("NJANNORMALREFUND") ? bllBase.Double(a["NJANNORMALREFUND"]) : 0,

                    NJANCLIENTTRADES = Table.Columns.Contains("NJANCLIENTTRADES") ? bllBase.Double(a["NJANCLIENTTRADES"]) : 0,

                    NJANDELIVERYBROK = Table.Columns.Contains("NJANDELIVERYBROK") ? bllBase.Double(a["NJANDELIVERYBROK"]) : 0,

                    NJANDELIVERYTURNOVER = Table.Columns.Contains("NJANDELIVERYTURNOVER") ? bllBase.Double(a["NJANDELIVERYTURNOVER"]) : 0,

                    NJANDELREFUND = Table.Columns.Contains("NJANDELREFUND") ? bllBase.Double(a["NJANDELREFUND"]) : 0,

                    NJANFUTBROK = Table.Columns.Contains("NJANFUTBROK") ? bllBase.Double(a["NJANFUTBROK"]) : 0,

                    NJANFUTTURNOVER = Table.Columns.Contains("NJANFUTTURNOVER") ? bllBase.Double(a["NJANFUTTURNOVER"]) : 0,

                    NJANFUTREFUND = Table.Columns.Contains("NJANFUTREFUND") ? bllBase.Double(a["NJANFUTREFUND"]) : 0,

                    NJANOPTBROK = Table.Columns.Contains("NJANOPTBROK") ? bllBase.Double(a["NJANOPTBROK"]) : 0,

                    NJANOPTTURNOVER = Table.Columns.Contains("NJANOPTTURNOVER") ? bllBase.Double(a["NJANOPTTURNOVER"]) : 0,

                    NJANOPTREFUND = Table.Columns.Contains("NJANOPTREFUND") ? bllBase.Double(a["NJANOPTREFUND"]) : 0,

                    NJANCURRFUTBROK = Table.Columns.Contains("NJANCURRFUTBROK") ? bllBase.Double(a["NJANCURRFUTBROK"]) : 0,

                    NJANCURRFUTTURNOVER = Table.Columns.Contains("NJANCURRFUTTURNOVER") ? bllBase.Double(a["NJANCURRFUTTURNOVER"]) : 0,

                    NJANCURRFUTREFUND = Table.Columns.Contains("NJANCURRFUTREFUND") ? bllBase.Double(a["NJANCURRFUTREFUND"]) : 0,

                    NJANCURROPTBROK = Table.Columns.Contains("NJANCURROPTBROK") ? bllBase.Double(a["NJANCURROPTBROK"]) : 0,

                    NJANCURROPTTURNOVER = Table.Columns.Contains("NJANCURROPTTURNOVER") ? bllBase.Double(a["NJANCURROPTTURNOVER"]) : 0,

                    NJANCURROPTREFUND = Table.Columns.Contains("NJANCURROPTREFUND") ? bllBase.Double(a["NJANCURROPTREFUND"]) : 0,

                    NJANGROSSBROK = Table.Columns.Contains("NJANGROSSBROK") ? bllBase.Double(a["NJANGROSSBROK"]) : 0,

                    NJANGROSSTURNOVER = Table.Columns.Contains("NJANGROSSTURNOVER") ? bllBase.Double(a["NJANGROSSTURNOVER"]) : 0,

                    NJANSUBBROKERAGE = Table.Columns.Contains("NJANSUBBROKERAGE") ? bllBase.Double(a["NJANSUBBROKERAGE"]) : 0,

                    NJANINCLAMOUNT = Table.Columns.Contains("NJANINCLAMOUNT") ? bllBase.Double(a["NJANINCLAMOUNT"]) : 0,

                    NJANNETBROKERAGE = Table.Columns.Contains("NJANNETBROKERAGE") ? bllBase.Double(a["NJANNETBROKERAGE"]) : 0,

                    NJANPERCENTAGE = Table.Columns.Contains("NJANPERCENTAGE") ? bllBase.Double(a["NJANPERCENTAGE"]) : 0,

                    NJANNETPERCENTAGE = Table.Columns.Contains("NJANNETPERCENTAGE") ? bllBase.Double(a["NJANNETPERCENTAGE"]) : 0,

                    NFEBNORMALBROK = Table.Columns.Contains("NFEBNORMALBROK") ? bllBase.Double(a["NFEBNORMALBROK"]) : 0,

                    NFEBNORMALTURNOVER = Table.Columns.Contains("NFEBNORMALTURNOVER") ? bllBase.Double(a["NFEBNORMALTURNOVER"]) : 0,

                    NFEBNORMALREFUND = Table.Columns.Contains("NFEBNORMALREFUND") ? bllBase.Double(a["NFEBNORMALREFUND"]) : 0,

                    NFEBCLIENTTRADES = Table.Columns.Contains("NFEBCLIENTTRADES") ? bllBase.Double(a["NFEBCLIENTTRADES"]) : 0,

                    NFEBDELIVERYBROK = Table.Columns.Contains("NFEBDELIVERYBROK") ? bllBase.Double(a["NFEBDELIVERYBROK"]) : 0,

                    NFEBDELIVERYTURNOVER = Table.Columns.Contains("NFEBDELIVERYTURNOVER") ? bllBase.Double(a["NFEBDELIVERYTURNOVER"]) : 0,

                    NFEBDELREFUND = Table.Columns.Contains("NFEBDELREFUND") ? bllBase.Double(a["NFEBDELREFUND"]) : 0,

                    NFEBFUTBROK = Table.Columns.Contains("NFEBFUTBROK") ? bllBase.Double(a["NFEBFUTBROK"]) : 0,

                    NFEBFUTTURNOVER = Table.Columns.Contains("NFEBFUTTURNOVER") ? bllBase.Double(a["NFEBFUTTURNOVER"]) : 0,

                    NFEBFUTREFUND = Table.Columns.Contains("NFEBFUTREFUND") ? bllBase.Double(a["NFEBFUTREFUND"]) : 0,

                    NFEBOPTBROK = Table.Columns.Contains("NFEBOPTBROK") ? bllBase.Double(a["NFEBOPTBROK"]) : 0,

                    NFEBOPTTURNOVER = Table.Columns.Contains("NFEBOPTTURNOVER") ? bllBase.Double(a["NFEBOPTTURNOVER"]) : 0,

                    NFEBOPTREFUND = Table.Columns.Contains("NFEBOPTREFUND") ? bllBase.Double(a["NFEBOPTREFUND"]) : 0,

                    NFEBCURRFUTBROK = Table.Columns.Contains("NFEBCURRFUTBROK") ? bllBase.Double(a["NFEBCURRFUTBROK"]) : 0,

                    NFEBCURRFUTTURNOVER = Table.Columns.Contains("NFEBCURRFUTTURNOVER") ? bllBase.Double(a["NFEBCURRFUTTURNOVER"]) : 0,

                    NFEBCURRFUTREFUND = Table.Columns.Contains("NFEBCURRFUTREFUND") ? bllBase.Double(a["NFEBCURRFUTREFUND"]) : 0,

                    NFEBCURROPTBROK = Table.Columns.Contains("NFEBCURROPTBROK") ? bllBase.Double(a["NFEBCURROPTBROK"]) : 0,

                    NFEBCURROPTTURNOVER = Table.Columns.Contains("NFEBCURROPTTURNOVER") ? bllBase.Double(a["NFEBCURROPTTURNOVER"]) : 0,

                    NFEBCURROPTREFUND = Table.Columns.Contains("NFEBCURROPTREFUND") ? bllBase.Double(a["NFEBCURROPTREFUND"]) : 0,

                    NFEBGROSSBROK = Table.Columns.Contains("NFEBGROSSBROK") ? bllBase.Double(a["NFEBGROSSBROK"]) : 0,

                    NFEBGROSSTURNOVER = Table.Columns.Contains("NFEBGROSSTURNOVER") ? bllBase.Double(a["NFEBGROSSTURNOVER"]) : 0,

                    NFEBSUBBROKERAGE = Table.Columns.Contains("NFEBSUBBROKERAGE") ? bllBase.Double(a["NFEBSUBBROKERAGE"]) : 0,

                    NFEBINCLAMOUNT = Table.Columns.Contains("NFEBINCLAMOUNT") ? bllBase.Double(a["NFEBINCLAMOUNT"]) : 0,

                    NFEBNETBROKERAGE = Table.Columns.Contains("NFEBNETBROKERAGE") ? bllBase.Double(a["NFEBNETBROKERAGE"]) : 0,

                    NFEBPERCENTAGE = Table.Columns.Contains("NFEBPERCENTAGE") ? bllBase.Double(a["NFEBPERCENTAGE"]) : 0,

                    NFEBNETPERCENTAGE = Table.Columns.Contains("NFEBNETPERCENTAGE") ? bllBase.Double(a["NFEBNETPERCENTAGE"]) : 0,

                    NMARNORMALBROK = Table.Columns.Contains("NMARNORMALBROK") ? bllBase.Double(a["NMARNORMALBROK"]) : 0,

                    NMARNORMALTURNOVER = Table.Columns.Contains("NMARNORMALTURNOVER") ? bllBase.Double(a["NMARNORMALTURNOVER"]) : 0,

                    NMARNORMALREFUND = Table.Columns.Contains("NMARNORMALREFUND") ? bllBase.Double(a["NMARNORMALREFUND"]) : 0,

                    NMARCLIENTTRADES = Table.Columns.Contains("NMARCLIENTTRADES") ? bllBase.Double(a["NMARCLIENTTRADES"]) : 0,

                    NMARDELIVERYBROK = Table.Columns.Contains("NMARDELIVERYBROK") ? bllBase.Double(a["NMARDELIVERYBROK"]) : 0,

                    NMARDELIVERYTURNOVER = Table.Columns.Contains("NMARDELIVERYTURNOVER") ? bllBase.Double(a["NMARDELIVERYTURNOVER"]) : 0,

                    NMARDELREFUND = Table.Columns.Contains("NMARDELREFUND") ? bllBase.Double(a["NMARDELREFUND"]) : 0,

                    NMARFUTBROK = Table.Columns.Contains("NMARFUTBROK") ? bllBase.Double(a["NMARFUTBROK"]) : 0,

                    NMARFUTTURNOVER = Table.Columns.Contains("NMARFUTTURNOVER") ? bllBase.Double(a["NMARFUTTURNOVER"]) : 0,

                    NMARFUTREFUND = Table.Columns.Contains("NMARFUTREFUND") ? bllBase.Double(a["NMARFUTREFUND"]) : 0,

                    NMAROPTBROK = Table.Columns.Contains("NMAROPTBROK") ? bllBase.Double(a["NMAROPTBROK"]) : 0,

                    NMAROPTTURNOVER = Table.Columns.Contains("NMAROPTTURNOVER") ? bllBase.Double(a["NMAROPTTURNOVER"]) : 0,

                    NMAROPTREFUND = Table.Columns.Contains("NMAROPTREFUND") ? bllBase.Double(a["NMAROPTREFUND"]) : 0,

                    NMARCURRFUTBROK = Table.Columns.Contains("NMARCURRFUTBROK") ? bllBase.Double(a["NMARCURRFUTBROK"]) : 0,

                    NMARCURRFUTTURNOVER = Table.Columns.Contains("NMARCURRFUTTURNOVER") ? bllBase.Double(a["NMARCURRFUTTURNOVER"]) : 0,

                    NMARCURRFUTREFUND = Table.Columns.Contains("NMARCURRFUTREFUND") ? bllBase.Double(a["NMARCURRFUTREFUND"]) : 0,

                    NMARCURROPTBROK = Table.Columns.Contains("NMARCURROPTBROK") ? bllBase.Double(a["NMARCURROPTBROK"]) : 0,

                    NMARCURROPTTURNOVER = Table.Columns.Contains("NMARCURROPTTURNOVER") ? bllBase.Double(a["NMARCURROPTTURNOVER"]) : 0,

                    NMARCURROPTREFUND = Table.Columns.Contains("NMARCURROPTREFUND") ? bllBase.Double(a["NMARCURROPTREFUND"]) : 0,

                    NMARGROSSBROK = Table.Columns.Contains("NMARGROSSBROK") ? bllBase.Double(a["NMARGROSSBROK"]) : 0,

                    NMARGROSSTURNOVER = Table.Columns.Contains("NMARGROSSTURNOVER") ? bllBase.Double(a["NMARGROSSTURNOVER"]) : 0,

                    NMARSUBBROKERAGE = Table.Columns.Contains("NMARSUBBROKERAGE") ? bllBase.Double(a["NMARSUBBROKERAGE"]) : 0,

                    NMARINCLAMOUNT = Table.Columns.Contains("NMARINCLAMOUNT") ? bllBase.Double(a["NMARINCLAMOUNT"]) : 0,

                    NMARNETBROKERAGE = Table.Columns.Contains("NMARNETBROKERAGE") ? bllBase.Double(a["NMARNETBROKERAGE"]) : 0,

                    NMARPERCENTAGE = Table.Columns.Contains("NMARPERCENTAGE") ? bllBase.Double(a["NMARPERCENTAGE"]) : 0,

                    NMARNETPERCENTAGE = Table.Columns.Contains("NMARNETPERCENTAGE") ? bllBase.Double(a["NMARNETPERCENTAGE"]) : 0,

                    NGROSSTURNOVER = Table.Columns.Contains("NGROSSTURNOVER") ? bllBase.Double(a["NGROSSTURNOVER"]) : 0,

                    NGROSSBROK = Table.Columns.Contains("NGROSSBROK") ? bllBase.Double(a["NGROSSBROK"]) : 0,

                    NSUBBROKERAGE = Table.Columns.Contains("NSUBBROKERAGE") ? bllBase.Double(a["NSUBBROKERAGE"]) : 0,

                    NINCLAMOUNT = Table.Columns.Contains("NINCLAMOUNT") ? bllBase.Double(a["NINCLAMOUNT"]) : 0,

                    NNETBROKERAGE = Table.Columns.Contains("NNETBROKERAGE") ? bllBase.Double(a["NNETBROKERAGE"]) : 0,

                    NPERCENTAGE = Table.Columns.Contains("NPERCENTAGE") ? bllBase.Double(a["NPERCENTAGE"]) : 0,

                    NNETPERCENTAGE = Table.Columns.Contains("NNETPERCENTAGE") ? bllBase.Double(a["NNETPERCENTAGE"]) : 0,
                };
            }
        }
    }
}
