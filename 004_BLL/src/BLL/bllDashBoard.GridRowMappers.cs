/*
 * Turns ADO.NET DataRow instances into the shared Model.modGridDataSource record used by the
 * dashboard grids, with one mapper per grid shape, all inside the nested DelegateCache class of
 * bllDashBoard. Each mapper reads columns by name through the BLLConverter helpers. Some names are
 * literals and others come from StringTable.Get. Each mapper fills a different set of numbered
 * slots on the same record type, so what a slot such as CSTRING_0 or NDOUBLE_0 holds depends on
 * which mapper built the record. The mappers keep no state and can be called in any order.
 * ExtractLabel reads a finished record afterwards.
 */
using System.Web.UI.WebControls;
using Microsoft.SqlServer.Server;
using System.Data.SqlTypes;

namespace BLL
{
    using Microsoft.SqlServer.Server;
    using System.Data;
    using System.Linq.Expressions;
    using System.Runtime.CompilerServices;
    using System.Web.UI;
    using Reports;

    public partial class bllDashBoard : BllDisposable
    {
        private sealed partial class DelegateCache
        {
            /// <summary>
            /// Builds a text-only record. Every field is a string, and the four date columns go
            /// through GetDateString, so they come out already formatted.
            /// </summary>
            internal Model.modGridDataSource MapTextRow(DataRow r)
            {
                // Several column names come from StringTable.Get, so renaming a query column means
                // matching whatever that lookup returns, not only the literal names. CSTRING_19 is
                // never assigned here and keeps the record's default. CSTRING_18 joins two column
                // values with a separator that also comes from StringTable.Get. For example, a
                // currency value "X" and a second column value "Y" give "X", then the separator,
                // then "Y".
                Model.modGridDataSource obj = new Model.modGridDataSource
                {
                    CSTRING_0 = BLLConverter.GetString(r, "cbranchcode"),
                    CSTRING_1 = BLLConverter.GetString(r, StringTable.Get(876722)),
                    CSTRING_2 = BLLConverter.GetString(r, StringTable.Get(876757)),
                    CSTRING_3 = BLLConverter.GetString(r, StringTable.Get(1447144)),
                    CSTRING_4 = BLLConverter.GetString(r, "cpolicyno"),
                    CSTRING_5 = BLLConverter.GetString(r, "ccustomerno"),
                    CSTRING_6 = BLLConverter.GetString(r, "csource"),
                    CSTRING_7 = BLLConverter.GetString(r, StringTable.Get(876518)),
                    CSTRING_8 = BLLConverter.GetString(r, StringTable.Get(876549)),
                    CSTRING_9 = BLLConverter.GetString(r, StringTable.Get(690215)),
                    CSTRING_10 = BLLConverter.GetString(r, StringTable.Get(303525)),
                    CSTRING_11 = BLLConverter.GetString(r, StringTable.Get(1447189)),
                    CSTRING_12 = BLLConverter.GetString(r, "cdescription"),
                    CSTRING_13 = BLLConverter.GetString(r, StringTable.Get(876578)),
                    CSTRING_14 = BLLConverter.GetString(r, "cbpmname"),
                    CSTRING_15 = BLLConverter.GetString(r, "cbranchname"),
                    CSTRING_16 = BLLConverter.GetString(r, "cbanknamepayment"),
                    CSTRING_17 = BLLConverter.GetString(r, StringTable.Get(1447200)),
                    CSTRING_18 = BLLConverter.GetString(r, "cpaymentcurrency") + StringTable.Get(932663) + BLLConverter.GetString(r, StringTable.Get(876646)),
                    CSTRING_20 = BLLConverter.GetString(r, "ccommesg"),
                    CSTRING_21 = BLLConverter.GetString(r, "cinsurancecode"),
                    CSTRING_22 = BLLConverter.GetString(r, "cclientname"),
                    CSTRING_23 = BLLConverter.GetString(r, "clifeinsno"),
                    CSTRING_24 = BLLConverter.GetString(r, "cpolicyholdername"),
                    CSTRING_25 = BLLConverter.GetDateString(r, StringTable.Get(1447217)),
                    CSTRING_26 = BLLConverter.GetDateString(r, StringTable.Get(1447256)),
                    CSTRING_27 = BLLConverter.GetDateString(r, StringTable.Get(1447295)),
                    CSTRING_28 = BLLConverter.GetDateString(r, StringTable.Get(1447314)),
                    CSTRING_29 = BLLConverter.GetString(r, StringTable.Get(193168)),
                    CSTRING_30 = BLLConverter.GetString(r, StringTable.Get(1165599)),
                    CSTRING_31 = BLLConverter.GetString(r, StringTable.Get(1447333)),
                    CSTRING_32 = BLLConverter.GetString(r, StringTable.Get(1447348)),
                    CSTRING_33 = BLLConverter.GetString(r, StringTable.Get(1447377)),
                    CSTRING_34 = BLLConverter.GetString(r, "cclientcode")
                };

                // A new record is built on every call, so a caller can change one row's record
                // without touching another's.
                return obj;
            }

            /// <summary>
            /// Builds the totals record: the client id, three payment parts, tax, client total, the
            /// payment amount, and the input and payment dates.
            /// </summary>
            internal Model.modGridDataSource MapMetricRow(DataRow r)
            {
                // Amounts are read with GetDouble and dates with GetDateTime, not as formatted
                // strings, so number and date formatting is left to whatever displays the record.
                // Any slot not listed keeps its default.
                Model.modGridDataSource obj = new Model.modGridDataSource
                {
                    NINT_0 = BLLConverter.GetInt32(r, "nechequeclientid"),
                    CSTRING_0 = BLLConverter.GetString(r, "ccommesg"),
                    NDOUBLE_0 = BLLConverter.GetDouble(r, "npayment1"),
                    NDOUBLE_1 = BLLConverter.GetDouble(r, "npayment2"),
                    NDOUBLE_2 = BLLConverter.GetDouble(r, "npayment3"),
                    NDOUBLE_3 = BLLConverter.GetDouble(r, "ntaxamount"),
                    NDOUBLE_4 = BLLConverter.GetDouble(r, "nclienttotalpayment"),
                    CSTRING_1 = BLLConverter.GetString(r, "cbanknametr"),
                    NDOUBLE_5 = BLLConverter.GetDouble(r, "npaymentamount"),
                    DDATE_0 = BLLConverter.GetDateTime(r, "dinputdate"),
                    DDATE_1 = BLLConverter.GetDateTime(r, "dpaymentdate")
                };

                // The record is returned as built, with no further checks on the values
                // BLLConverter produced.
                return obj;
            }

            /// <summary>
            /// Matches MapMetricRow except in two places. CSTRING_0 holds the branch name instead
            /// of the message, and NDOUBLE_5 (the payment amount) is not filled.
            /// </summary>
            internal Model.modGridDataSource MapDateMetricRow(DataRow r)
            {
                // Because NDOUBLE_5 is not set here, code that reads NDOUBLE_5 from records of
                // both metric mappers sees the record's default value for rows built by this one.
                Model.modGridDataSource obj = new Model.modGridDataSource
                {
                    NINT_0 = BLLConverter.GetInt32(r, "nechequeclientid"),
                    CSTRING_0 = BLLConverter.GetString(r, "cbranchname"),
                    NDOUBLE_0 = BLLConverter.GetDouble(r, "npayment1"),
                    NDOUBLE_1 = BLLConverter.GetDouble(r, "npayment2"),
                    NDOUBLE_2 = BLLConverter.GetDouble(r, "npayment3"),
                    NDOUBLE_3 = BLLConverter.GetDouble(r, "ntaxamount"),
                    NDOUBLE_4 = BLLConverter.GetDouble(r, "nclienttotalpayment"),
                    CSTRING_1 = BLLConverter.GetString(r, "cbanknametr"),
                    DDATE_0 = BLLConverter.GetDateTime(r, "dinputdate"),
                    DDATE_1 = BLLConverter.GetDateTime(r, "dpaymentdate")
                };

                // The shape matches MapMetricRow closely enough that both can feed the same grid
                // columns, apart from the two slots already noted.
                return obj;
            }

            /// <summary>
            /// Builds the detailed listing record. Here NDOUBLE_0 is the payment amount, while
            /// NDOUBLE_1 to NDOUBLE_4 keep the same columns as in the metric mappers. The client
            /// code goes into CCLIENTBOID, not into a CSTRING slot.
            /// </summary>
            internal Model.modGridDataSource MapDetailRow(DataRow r)
            {
                // The slot layout differs from MapTextRow: only CSTRING_0 (branch code) holds the
                // same column in both. The "dpaymentdate" column is read twice, into DDATE_0 and
                // DDATE_2, and DDATE_1 is left at its default. Slots that only exist in this
                // mapper, such as CSTRING_26 and CCLIENTBOID, are what ExtractLabel and other
                // readers of detail records depend on.
                Model.modGridDataSource obj = new Model.modGridDataSource
                {
                    CSTRING_0 = BLLConverter.GetString(r, "cbranchcode"),
                    CSTRING_1 = BLLConverter.GetString(r, "cclientname"),
                    CSTRING_2 = BLLConverter.GetString(r, "clifeinsno"),
                    CSTRING_3 = BLLConverter.GetString(r, "cpolicyholdername"),
                    CSTRING_4 = BLLConverter.GetString(r, "cinsurancecode"),
                    CSTRING_5 = BLLConverter.GetString(r, "cdescription"),
                    CSTRING_6 = BLLConverter.GetString(r, "cpolicyno"),
                    CSTRING_7 = BLLConverter.GetString(r, "ccustomerno"),
                    CSTRING_8 = BLLConverter.GetString(r, "csource"),
                    CSTRING_9 = BLLConverter.GetString(r, "carimlistno"),
                    CSTRING_10 = BLLConverter.GetString(r, "cnewchequeno"),
                    CSTRING_11 = BLLConverter.GetString(r, "cuserbranch"),
                    CSTRING_12 = BLLConverter.GetString(r, "cproductname"),
                    CSTRING_13 = BLLConverter.GetString(r, "cbpmname"),
                    CSTRING_14 = BLLConverter.GetString(r, "ccitem"),
                    CSTRING_15 = BLLConverter.GetString(r, "cuserno"),
                    CSTRING_16 = BLLConverter.GetString(r, "cpaymentcurrency"),
                    CSTRING_17 = BLLConverter.GetString(r, "clinenoitemname"),
                    CSTRING_18 = BLLConverter.GetString(r, "cbanknamepayment"),
                    NDOUBLE_0 = BLLConverter.GetDouble(r, "npaymentamount"),
                    CSTRING_19 = BLLConverter.GetString(r, "cbtype"),
                    CSTRING_20 = BLLConverter.GetString(r, "cctype"),
                    CSTRING_21 = BLLConverter.GetString(r, "ccommesg"),
                    CSTRING_22 = BLLConverter.GetString(r, "cbranchname"),
                    CSTRING_23 = BLLConverter.GetString(r, "cendoresementno"),
                    CSTRING_24 = BLLConverter.GetString(r, "cbankemployeename"),
                    CSTRING_25 = BLLConverter.GetString(r, "cproductgroup"),
                    CSTRING_26 = BLLConverter.GetString(r, "cstatus"),
                    CSTRING_27 = BLLConverter.GetString(r, "cclientnote"),
                    CSTRING_28 = BLLConverter.GetString(r, "cvehicleification"),
                    NDOUBLE_4 = BLLConverter.GetDouble(r, "nclienttotalpayment"),
                    NDOUBLE_1 = BLLConverter.GetDouble(r, "npayment2"),
                    NDOUBLE_2 = BLLConverter.GetDouble(r, "npayment3"),
                    DDATE_0 = BLLConverter.GetDateTime(r, "dpaymentdate"),
                    NDOUBLE_3 = BLLConverter.GetDouble(r, "ntaxamount"),
                    DDATE_2 = BLLConverter.GetDateTime(r, "dpaymentdate"),
                    CCLIENTBOID = BLLConverter.GetString(r, "cclientcode")
                };

                // As with the other mappers, a fresh record is returned for each row.
                return obj;
            }

            /// <summary>
            /// Reads only the status slot, which only MapDetailRow fills (from "cstatus"). A record
            /// built by the text, metric or date-metric mapper leaves CSTRING_26 unset, so the
            /// label depends on which mapper made the record.
            /// </summary>
            internal string ExtractLabel(Model.modGridDataSource r)
            {
                // There is no null check, so passing a null record throws NullReferenceException.
                return r.CSTRING_26;
            }
        }
    }
}
