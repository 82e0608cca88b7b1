/*
 * Builds one RemissierDetailSC model from a DataRow and copes with result sets that leave out any
 * of the expected columns. Each property is read only when the row's table has the matching
 * column. When the column is missing, text falls back to an empty string, rates to 0 and the
 * validity date to the context's DefaultDate. Nearly every read first checks this.Table.Columns,
 * so the context needs a non-null Table before MapRow runs.
 */
using Model;
using System;
using System.Data;

namespace BLL
{
    public partial class bllClientInformation : BllDisposable
    {
        private sealed partial class RemissierDetailRowContext
        {
            /// <summary>
            /// Maps one row in a single object initializer. The row is expected to belong to
            /// this.Table, because column presence is tested on the context's table and not on
            /// row.Table. If a table has no NOPTIONRATE3 column, Optionrate3 becomes 0 and the
            /// other fields are still filled, so a partial result set still maps without error.
            /// </summary>
            internal RemissierDetailSC MapRow(DataRow row)
            {
                // The fields repeat in four numbered groups: sub-broker, jobbing rate and type,
                // delivery rate and type, futures rate and type, and option rate and type, with
                // CVOLBROK1 to CVOLBROK4 after them. The "?? """ after each bllBase.String call
                // turns a null result into an empty string, so the string properties are never
                // null after mapping. For DTVALIDUPTO, bllBase.DateTime is called twice: once to
                // compare with DateTime.MinValue and once for the value itself. A cell that
                // converts to DateTime.MinValue is replaced by DefaultDate, exactly as if the
                // column were absent. NFREEZEACCOUNT is read through BLLConverter.GetInt16 without
                // a Contains check, and only the value 1 gives true.
                return new RemissierDetailSC()
                {

                    Exchcode = this.Table.Columns.Contains("CEXID") ? bllBase.String(row["CEXID"], true) ?? "" : "",
                    Csubrok1 = this.Table.Columns.Contains("CSUBROK1") ? bllBase.String(row["CSUBROK1"], true) ?? "" : "",
                    Jobbingrate1 = this.Table.Columns.Contains("NJOBBINGRATE1") ? bllBase.Double2Dig(row["NJOBBINGRATE1"]) : 0,
                    Jobbingtype1 = this.Table.Columns.Contains("CJOBBINGTYPE1") ? bllBase.String(row["CJOBBINGTYPE1"], true) ?? "" : "",
                    Deliveryrate1 = this.Table.Columns.Contains("NDELIVERYRATE1") ? bllBase.Double2Dig(row["NDELIVERYRATE1"]) : 0,
                    Deltype1 = this.Table.Columns.Contains("CDELTYPE1") ? bllBase.String(row["CDELTYPE1"], true) ?? "" : "",
                    Futuresrate1 = this.Table.Columns.Contains("NFUTURESRATE1") ? bllBase.Double2Dig(row["NFUTURESRATE1"]) : 0,
                    Futtype1 = this.Table.Columns.Contains("CFUTTYPE1") ? bllBase.String(row["CFUTTYPE1"], true) ?? "" : "",
                    Optionrate1 = this.Table.Columns.Contains("NOPTIONRATE1") ? bllBase.Double2Dig(row["NOPTIONRATE1"]) : 0,
                    Opttype1 = this.Table.Columns.Contains("COPTTYPE1") ? bllBase.String(row["COPTTYPE1"], true) ?? "" : "",
                    Csubrok2 = this.Table.Columns.Contains("CSUBROK2") ? bllBase.String(row["CSUBROK2"], true) ?? "" : "",
                    Jobbingrate2 = this.Table.Columns.Contains("NJOBBINGRATE2") ? bllBase.Double2Dig(row["NJOBBINGRATE2"]) : 0,
                    Jobbingtype2 = this.Table.Columns.Contains("CJOBBINGTYPE2") ? bllBase.String(row["CJOBBINGTYPE2"], true) ?? "" : "",
                    Deliveryrate2 = this.Table.Columns.Contains("NDELIVERYRATE2") ? bllBase.Double2Dig(row["NDELIVERYRATE2"]) : 0,
                    Deltype2 = this.Table.Columns.Contains("CDELTYPE2") ? bllBase.String(row["CDELTYPE2"], true) ?? "" : "",
                    Futuresrate2 = this.Table.Columns.Contains("NFUTURESRATE2") ? bllBase.Double2Dig(row["NFUTURESRATE2"]) : 0,
                    Futtype2 = this.Table.Columns.Contains("CFUTTYPE2") ? bllBase.String(row["CFUTTYPE2"], true) ?? "" : "",
                    Optionrate2 = this.Table.Columns.Contains("NOPTIONRATE2") ? bllBase.Double2Dig(row["NOPTIONRATE2"]) : 0,
                    Opttype2 = this.Table.Columns.Contains("COPTTYPE2") ? bllBase.String(row["COPTTYPE2"], true) ?? "" : "",
                    Subrok3 = this.Table.Columns.Contains("CSUBROK3") ? bllBase.String(row["CSUBROK3"], true) ?? "" : "",
                    Jobbingrate3 = this.Table.Columns.Contains("NJOBBINGRATE3") ? bllBase.Double2Dig(row["NJOBBINGRATE3"]) : 0,
                    Jobbingtype3 = this.Table.Columns.Contains("CJOBBINGTYPE3") ? bllBase.String(row["CJOBBINGTYPE3"], true) ?? "" : "",
                    Deliveryrate3 = this.Table.Columns.Contains("NDELIVERYRATE3") ? bllBase.Double2Dig(row["NDELIVERYRATE3"]) : 0,
                    Deltype3 = this.Table.Columns.Contains("CDELTYPE3") ? bllBase.String(row["CDELTYPE3"], true) ?? "" : "",
                    Futuresrate3 = this.Table.Columns.Contains("NFUTURESRATE3") ? bllBase.Double2Dig(row["NFUTURESRATE3"]) : 0,
                    Futtype3 = this.Table.Columns.Contains("CFUTTYPE3") ? bllBase.String(row["CFUTTYPE3"], true) ?? "" : "",
                    Optionrate3 = this.Table.Columns.Contains("NOPTIONRATE3") ? bllBase.Double2Dig(row["NOPTIONRATE3"]) : 0,
                    Opttype3 = this.Table.Columns.Contains("COPTTYPE3") ? bllBase.String(row["COPTTYPE3"], true) ?? "" : "",
                    Subrok4 = this.Table.Columns.Contains("CSUBROK4") ? bllBase.String(row["CSUBROK4"], true) ?? "" : "",
                    Jobbingrate4 = this.Table.Columns.Contains("NJOBBINGRATE4") ? bllBase.Double2Dig(row["NJOBBINGRATE4"]) : 0,
                    Jobbingtype4 = this.Table.Columns.Contains("CJOBBINGTYPE4") ? bllBase.String(row["CJOBBINGTYPE4"], true) ?? "" : "",
                    Deliveryrate4 = this.Table.Columns.Contains("NDELIVERYRATE4") ? bllBase.Double2Dig(row["NDELIVERYRATE4"]) : 0,
                    Deltype4 = this.Table.Columns.Contains("CDELTYPE4") ? bllBase.String(row["CDELTYPE4"], true) ?? "" : "",
                    Futuresrate4 = this.Table.Columns.Contains("NFUTURESRATE4") ? bllBase.Double2Dig(row["NFUTURESRATE4"]) : 0,
                    Futtype4 = this.Table.Columns.Contains("CFUTTYPE4") ? bllBase.String(row["CFUTTYPE4"], true) ?? "" : "",
                    Optionrate4 = this.Table.Columns.Contains("NOPTIONRATE4") ? bllBase.Double2Dig(row["NOPTIONRATE4"]) : 0,
                    Opttype4 = this.Table.Columns.Contains("COPTTYPE4") ? bllBase.String(row["COPTTYPE4"], true) ?? "" : "",
                    Dtvalidupto = this.Table.Columns.Contains("DTVALIDUPTO") ? bllBase.DateTime(row["DTVALIDUPTO"]) != DateTime.MinValue ? bllBase.DateTime(row["DTVALIDUPTO"]) : this.DefaultDate : this.DefaultDate,
                    cvolbrok1 = this.Table.Columns.Contains("CVOLBROK1") ? bllBase.String(row["CVOLBROK1"], true) ?? "" : "",
                    cvolbrok2 = this.Table.Columns.Contains("CVOLBROK2") ? bllBase.String(row["CVOLBROK2"], true) ?? "" : "",
                    cvolbrok3 = this.Table.Columns.Contains("CVOLBROK3") ? bllBase.String(row["CVOLBROK3"], true) ?? "" : "",
                    cvolbrok4 = this.Table.Columns.Contains("CVOLBROK4") ? bllBase.String(row["CVOLBROK4"], true) ?? "" : "",
                    nFreezeaccount = BLLConverter.GetInt16(row, "NFREEZEACCOUNT") == 1 ? true : false,
                };
            }
        }

        private sealed partial class RemissierDetail1RowContext
        {
            /// <summary>
            /// Public field holding the source DataTable for this row context. Callers set it
            /// directly, since the class declares no constructor.
            /// </summary>
            public DataTable Table;
            /// <summary>
            /// Nullable, so a context can be left without a default date, in which case it stays
            /// null.
            /// </summary>
            public DateTime? DefaultDate;
        }
    }
}
