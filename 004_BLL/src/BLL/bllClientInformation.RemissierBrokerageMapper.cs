/*
 * Maps one DataRow into a RemissierDetail1SC. The result holds four numbered groups, with suffixes
 * 11 to 14, each made of a sub-broker code, a name, and jobbing, delivery, futures and option
 * rate/type pairs. It also holds base-or-floor flags, a valid-up-to date, client notes and
 * cvolbrok fields. MapRow is an instance method of the nested RemissierDetail1RowContext, and most
 * fields first check the context's Table for their column. A query result that omits a column
 * still maps, and that field falls back to ModelBase.Null, 0 or DefaultDate. The method only reads
 * the row and the context.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using Model;

namespace BLL
{
    public partial class bllClientInformation : BllDisposable
    {
        private sealed partial class RemissierDetail1RowContext
        {
            /// <summary>
            /// The column checks use the context's Table, not dr.Table, so dr is expected to come
            /// from that table or from one with the same columns. If Table has a column that the
            /// row's own table lacks, the dr[...] lookup throws an ArgumentException. Each string
            /// field passes true to bllBase.String and stores ModelBase.Null when that call yields
            /// null. Each rate goes through bllBase.Double2Dig. Example: a Table with subrok_11 but
            /// no jobbing_rate11 gives Csubrok11 the cell's string and Jobbingrate11 the value 0.
            /// </summary>
            internal RemissierDetail1SC MapRow(DataRow dr)
            {
                // Column and property names are not uniform across the groups, so any rename has
                // to follow them exactly. Group 11 reads option_type11 into Optiontype11, while
                // groups 12 to 14 read opt_type12 to opt_type14 into Opttype12 to Opttype14.
                // Groups 13 and 14 set Subrok13 and Subrok14 rather than Csubrok-named properties.
                // The validupto cell is converted twice, and a DateTime.MinValue result is
                // replaced by DefaultDate, so a missing column and a MinValue result both end up
                // as DefaultDate. The three csdo fields skip the Table check and are read through
                // BLLConverter.GetString with the row and column name, so their fallback is
                // whatever that helper returns.
                var remClientCell1SC = new RemissierDetail1SC
                {
                    Csubrok11 = Table.Columns.Contains("subrok_11") ? bllBase.String(dr["subrok_11"], true) ?? ModelBase.Null : ModelBase.Null,
                    Csubrokname11 = Table.Columns.Contains("subrok_name11") ? bllBase.String(dr["subrok_name11"], true) ?? ModelBase.Null : ModelBase.Null,
                    Jobbingrate11 = Table.Columns.Contains("jobbing_rate11") ? bllBase.Double2Dig(dr["jobbing_rate11"]) : 0,
                    Jobbingtype11 = Table.Columns.Contains("jobbing_type11") ? bllBase.String(dr["jobbing_type11"], true) ?? ModelBase.Null : ModelBase.Null,
                    Deliveryrate11 = Table.Columns.Contains("delivery_rate11") ? bllBase.Double2Dig(dr["delivery_rate11"]) : 0,
                    Deltype11 = Table.Columns.Contains("del_type11") ? bllBase.String(dr["del_type11"], true) ?? ModelBase.Null : ModelBase.Null,
                    Futuresrate11 = Table.Columns.Contains("futures_rate11") ? bllBase.Double2Dig(dr["futures_rate11"]) : 0,
                    Futtype11 = Table.Columns.Contains("fut_type11") ? bllBase.String(dr["fut_type11"], true) ?? ModelBase.Null : ModelBase.Null,
                    Optionrate11 = Table.Columns.Contains("option_rate11") ? bllBase.Double2Dig(dr["option_rate11"]) : 0,
                    Optiontype11 = Table.Columns.Contains("option_type11") ? bllBase.String(dr["option_type11"], true) ?? ModelBase.Null : ModelBase.Null,
                    Csubrok12 = Table.Columns.Contains("subrok_12") ? bllBase.String(dr["subrok_12"], true) ?? ModelBase.Null : ModelBase.Null,
                    Csubrokname12 = Table.Columns.Contains("subrok_name12") ? bllBase.String(dr["subrok_name12"], true) ?? ModelBase.Null : ModelBase.Null,
                    Jobbingrate12 = Table.Columns.Contains("jobbing_rate12") ? bllBase.Double2Dig(dr["jobbing_rate12"]) : 0,
                    Jobbingtype12 = Table.Columns.Contains("jobbing_type12") ? bllBase.String(dr["jobbing_type12"], true) ?? ModelBase.Null : ModelBase.Null,
                    Deliveryrate12 = Table.Columns.Contains("delivery_rate12") ? bllBase.Double2Dig(dr["delivery_rate12"]) : 0,
                    Deltype12 = Table.Columns.Contains("del_type12") ? bllBase.String(dr["del_type12"], true) ?? ModelBase.Null : ModelBase.Null,
                    Futuresrate12 = Table.Columns.Contains("futures_rate12") ? bllBase.Double2Dig(dr["futures_rate12"]) : 0,
                    Futtype12 = Table.Columns.Contains("fut_type12") ? bllBase.String(dr["fut_type12"], true) ?? ModelBase.Null : ModelBase.Null,
                    Optionrate12 = Table.Columns.Contains("option_rate12") ? bllBase.Double2Dig(dr["option_rate12"]) : 0,
                    Opttype12 = Table.Columns.Contains("opt_type12") ? bllBase.String(dr["opt_type12"], true) ?? ModelBase.Null : ModelBase.Null,
                    Subrok13 = Table.Columns.Contains("subrok_13") ? bllBase.String(dr["subrok_13"], true) ?? ModelBase.Null : ModelBase.Null,
                    Csubrokname13 = Table.Columns.Contains("subrok_name13") ? bllBase.String(dr["subrok_name13"], true) ?? ModelBase.Null : ModelBase.Null,
                    Jobbingrate13 = Table.Columns.Contains("jobbing_rate13") ? bllBase.Double2Dig(dr["jobbing_rate13"]) : 0,
                    Jobbingtype13 = Table.Columns.Contains("jobbing_type13") ? bllBase.String(dr["jobbing_type13"], true) ?? ModelBase.Null : ModelBase.Null,
                    Deliveryrate13 = Table.Columns.Contains("delivery_rate13") ? bllBase.Double2Dig(dr["delivery_rate13"]) : 0,
                    Deltype13 = Table.Columns.Contains("del_type13") ? bllBase.String(dr["del_type13"], true) ?? ModelBase.Null : ModelBase.Null,
                    Futuresrate13 = Table.Columns.Contains("futures_rate13") ? bllBase.Double2Dig(dr["futures_rate13"]) : 0,
                    Futtype13 = Table.Columns.Contains("fut_type13") ? bllBase.String(dr["fut_type13"], true) ?? ModelBase.Null : ModelBase.Null,
                    Optionrate13 = Table.Columns.Contains("option_rate13") ? bllBase.Double2Dig(dr["option_rate13"]) : 0,
                    Opttype13 = Table.Columns.Contains("opt_type13") ? bllBase.String(dr["opt_type13"], true) ?? ModelBase.Null : ModelBase.Null,
                    Subrok14 = Table.Columns.Contains("subrok_14") ? bllBase.String(dr["subrok_14"], true) ?? ModelBase.Null : ModelBase.Null,
                    Csubrokname14 = Table.Columns.Contains("subrok_name14") ? bllBase.String(dr["subrok_name14"], true) ?? ModelBase.Null : ModelBase.Null,
                    Jobbingrate14 = Table.Columns.Contains("jobbing_rate14") ? bllBase.Double2Dig(dr["jobbing_rate14"]) : 0,
                    Jobbingtype14 = Table.Columns.Contains("jobbing_type14") ? bllBase.String(dr["jobbing_type14"], true) ?? ModelBase.Null : ModelBase.Null,
                    Deliveryrate14 = Table.Columns.Contains("delivery_rate14") ? bllBase.Double2Dig(dr["delivery_rate14"]) : 0,
                    Deltype14 = Table.Columns.Contains("del_type14") ? bllBase.String(dr["del_type14"], true) ?? ModelBase.Null : ModelBase.Null,
                    Futuresrate14 = Table.Columns.Contains("futures_rate14") ? bllBase.Double2Dig(dr["futures_rate14"]) : 0,
                    Futtype14 = Table.Columns.Contains("fut_type14") ? bllBase.String(dr["fut_type14"], true) ?? ModelBase.Null : ModelBase.Null,
                    Optionrate14 = Table.Columns.Contains("option_rate14") ? bllBase.Double2Dig(dr["option_rate14"]) : 0,
                    Opttype14 = Table.Columns.Contains("opt_type14") ? bllBase.String(dr["opt_type14"], true) ?? ModelBase.Null : ModelBase.Null,
                    Baseorfloor = Table.Columns.Contains("base_or_floor") ? bllBase.String(dr["base_or_floor"], true) ?? ModelBase.Null : ModelBase.Null,
                    Futbaseorfloor = Table.Columns.Contains("fut_base_or_floor") ? bllBase.String(dr["fut_base_or_floor"], true) ?? ModelBase.Null : ModelBase.Null,
                    Optbaseorfloor = Table.Columns.Contains("opt_base_or_floor") ? bllBase.String(dr["opt_base_or_floor"], true) ?? ModelBase.Null : ModelBase.Null,
                    dtvalidupto = Table.Columns.Contains("validupto") ? (bllBase.DateTime(dr["validupto"]) == DateTime.MinValue ? DefaultDate : bllBase.DateTime(dr["validupto"])) : DefaultDate,
                    cClientnotes = Table.Columns.Contains("clientnotes") ? bllBase.String(dr["clientnotes"], true) ?? ModelBase.Null : ModelBase.Null,

                    csdoNiftybaseorfloor = BLLConverter.GetString(dr, "csdo_niftybaseorfloor"),
                    csdoBankbaseorfloor = BLLConverter.GetString(dr, "csdo_bankbaseorfloor"),
                    csdoStockBaseorfloor = BLLConverter.GetString(dr, "csdo_stockbaseorfloor"),

                    cvolbrok11 = Table.Columns.Contains("cvolbrok11") ? bllBase.String(dr["cvolbrok11"], true) ?? ModelBase.Null : ModelBase.Null,
                    cvolbrok12 = Table.Columns.Contains("cvolbrok12") ? bllBase.String(dr["cvolbrok12"], true) ?? ModelBase.Null : ModelBase.Null,
                    cvolbrok13 = Table.Columns.Contains("cvolbrok13") ? bllBase.String(dr["cvolbrok13"], true) ?? ModelBase.Null : ModelBase.Null,
                    cvolbrok14 = Table.Columns.Contains("cvolbrok14") ? bllBase.String(dr["cvolbrok14"], true) ?? ModelBase.Null : ModelBase.Null
                };

                // Each call builds a new object and this method writes nothing back to the
                // context, so callers mapping many rows get independent instances and no values
                // carry over from one row to the next.
                return remClientCell1SC;
            }
        }
    }
}
