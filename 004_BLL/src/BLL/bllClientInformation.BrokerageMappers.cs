/*
 * Turns rows of brokerage-related DataTables into model objects, with one small nested mapper
 * class per result type. Each mapper holds a Table field, and three of them also hold a
 * RowCounter. The caller sets these fields and then calls the map method once per row, typically
 * as a projection over the table's rows. Optional string columns are checked with
 * Table.Columns.Contains and fall back to "" when absent or null. ExtraChargesMapper sends its
 * flag columns to its Owner's HasAcceptableColumnValue instead.
 */
using Model;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace BLL
{
    public partial class bllClientInformation : BllDisposable
    {
        private sealed partial class BrokerRowState
        {
            /// <summary>
            /// Supplies the next Rowid. It is post-incremented, so a counter starting at 1 numbers
            /// three rows 1, 2, 3. Reusing the same instance for a second table continues the
            /// numbering rather than restarting it.
            /// </summary>
            public int RowCounter;
            /// <summary>
            /// Used only to test which optional columns exist. It must be set before mapping,
            /// because the Columns lookup on a null Table throws.
            /// </summary>
            public System.Data.DataTable Table;
            /// <summary>
            /// The columns dtturnvalidupto and nBrokTransNo are read without a Contains check, so
            /// the source table must have them; the DataRow indexer throws when a named column is
            /// missing. An absent nproductcode gives 0. An absent or null string column gives "".
            /// </summary>
            internal TurnoverBrokSC MapTurnoverBrok(DataRow x)
            {
                return new TurnoverBrokSC
                {
                    Rowid = RowCounter++,
                    Cexchange = (Table.Columns.Contains("cexchange") ? bllBase.String(x["cexchange"], true) : null) ?? "",
                    Cbooktypecode = (Table.Columns.Contains("cbooktypecode") ? bllBase.String(x["cbooktypecode"], true) : null) ?? "",
                    Cbooktype = (Table.Columns.Contains("cbooktype") ? bllBase.String(x["cbooktype"], true) : null) ?? "",
                    Cturnbrokcode = (Table.Columns.Contains("cturnbrokcode") ? bllBase.String(x["cturnbrokcode"], true) : null) ?? "",
                    Dtturnvalidupto = bllBase.DateTime(x["dtturnvalidupto"]),
                    NBroktransno = bllBase.Int32(x["nBrokTransNo"]),
                    Cproddesc = (Table.Columns.Contains("cProdDesc") ? bllBase.String(x["cProdDesc"], true) : null) ?? "",
                    NProductcode = Table.Columns.Contains("nproductcode") ? bllBase.Int32(x["nproductcode"]) : 0
                };
            }
        }

        /// <summary>
        /// Has the same shape as the turnover mapper, but reads the badla broker code and its
        /// validity date in place of the turnover ones.
        /// </summary>
        private sealed class CarryForwardBrokMapper
        {
            /// <summary>
            /// Post-incremented per mapped row to give sequential Rowid values, starting from
            /// whatever the caller assigns.
            /// </summary>
            public int RowCounter;
            public DataTable Table;

            /// <summary>
            /// dtbadlavalidupto and nBrokTransNo are mandatory columns here, because only the
            /// string and product-code columns are guarded by Contains.
            /// </summary>
            internal CarryForwardBrokSC MapCarryForwardBrok(DataRow x)
            {
                return new CarryForwardBrokSC
                {
                    Rowid = RowCounter++,
                    Cexchange = (Table.Columns.Contains("cexchange") ? bllBase.String(x["cexchange"], true) : null) ?? "",
                    Cbooktypecode = (Table.Columns.Contains("cbooktypecode") ? bllBase.String(x["cbooktypecode"], true) : null) ?? "",
                    Cbooktype = (Table.Columns.Contains("cbooktype") ? bllBase.String(x["cbooktype"], true) : null) ?? "",
                    Cbadlabrokcode = (Table.Columns.Contains("cbadlabrokcode") ? bllBase.String(x["cbadlabrokcode"], true) : null) ?? "",
                    Dtbadlavalidupto = bllBase.DateTime(x["dtbadlavalidupto"]),
                    NBroktransno = bllBase.Int32(x["nBrokTransNo"]),
                    Cproddesc = (Table.Columns.Contains("cProdDesc") ? bllBase.String(x["cProdDesc"], true) : null) ?? "",
                    NProductcode = Table.Columns.Contains("nproductcode") ? bllBase.Int32(x["nproductcode"]) : 0
                };
            }
        }

        /// <summary>
        /// Maps the client extra-charge brokerage rows, again numbering each result from
        /// RowCounter.
        /// </summary>
        private sealed class ExtraLeviesChargesMapper
        {
            public int RowCounter;
            public DataTable Table;

            /// <summary>
            /// The guarded column is cClientextrabrokcode, while the unguarded ones that the table
            /// must contain are dtClientextravalidupto and nBrokTransNo. The result's product code
            /// property is spelled Nproductcode here, unlike the NProductcode used by the other two
            /// mappers.
            /// </summary>
            internal ExtraLeviesChargesSC MapExtraLeviesCharges(DataRow x)
            {
                return new ExtraLeviesChargesSC
                {
                    Rowid = RowCounter++,
                    Cexchange = (Table.Columns.Contains("cexchange") ? bllBase.String(x["cexchange"], true) : null) ?? "",
                    Cbooktypecode = (Table.Columns.Contains("cbooktypecode") ? bllBase.String(x["cbooktypecode"], true) : null) ?? "",
                    Cbooktype = (Table.Columns.Contains("cbooktype") ? bllBase.String(x["cbooktype"], true) : null) ?? "",
                    Clientextrabrokcode = (Table.Columns.Contains("cClientextrabrokcode") ? bllBase.String(x["cClientextrabrokcode"], true) : null) ?? "",
                    Dtclientextravalidupto = bllBase.DateTime(x["dtClientextravalidupto"]),
                    NBroktransno = bllBase.Int32(x["nBrokTransNo"]),
                    Cproddesc = (Table.Columns.Contains("cProdDesc") ? bllBase.String(x["cProdDesc"], true) : null) ?? "",
                    Nproductcode = Table.Columns.Contains("nproductcode") ? bllBase.Int32(x["nproductcode"]) : 0
                };
            }
        }

        /// <summary>
        /// Keeps no RowCounter, so its results carry no Rowid. It needs an Owner so it can evaluate
        /// its many flag columns.
        /// </summary>
        private sealed class ExtraChargesMapper
        {
            /// <summary>
            /// The instance whose HasAcceptableColumnValue decides every boolean-style flag. It
            /// must be set before mapping.
            /// </summary>
            public bllClientInformation Owner;
            public DataTable Table;

            /// <summary>
            /// Each flag passes its column name, the table and the row to HasAcceptableColumnValue.
            /// The string columns coneside, cBUYTRADES and cSALETRADES fall back to "".
            /// cOrderpercentagehighlow differs: it has no ?? fallback, so "" comes only from an
            /// absent column, and a present column gets whatever bllBase.String returns. An absent
            /// roundpoffby column gives 0.
            /// </summary>
            internal ExtraChargesSC MapExtraCharges(DataRow x)
            {
                return new ExtraChargesSC
                {
                    Conesidebrok = Owner.HasAcceptableColumnValue("conesidebrok", Table, x),
                    Cdeliverybrok = Owner.HasAcceptableColumnValue("cdeliverybrok", Table, x),
                    Cashturnoverbrok = Owner.HasAcceptableColumnValue("cashturnoverbrok", Table, x),
                    Cfobrokerage = Owner.HasAcceptableColumnValue("cfobrokerage", Table, x),
                    Cenablewriterbrok = Owner.HasAcceptableColumnValue("cenablewriterbrok", Table, x),
                    Cfutcontractbrok = Owner.HasAcceptableColumnValue("cfutcontractbrok", Table, x),
                    Coptioncontractbrok = Owner.HasAcceptableColumnValue("coptioncontractbrok", Table, x),
                    Cexasapplydelbrok = Owner.HasAcceptableColumnValue("cexasapplydelbrok", Table, x),
                    Corderbrokerage = Owner.HasAcceptableColumnValue("corderbrokerage", Table, x),
                    Cpassonlotwisebrok = Owner.HasAcceptableColumnValue("cpassonlotwisebrok", Table, x),
                    Cchargebrokcess = Owner.HasAcceptableColumnValue("cchargebrokcess", Table, x),
                    Conlineorderbrok = Owner.HasAcceptableColumnValue("conlineorderbrok", Table, x),
                    Chargeservicetax = Owner.HasAcceptableColumnValue("chargeservicetax", Table, x),
                    Chargeturnovertax = Owner.HasAcceptableColumnValue("chargeturnovertax", Table, x),
                    Cstampcharges = Owner.HasAcceptableColumnValue("cstampcharges", Table, x),
                    Cothercharges = Owner.HasAcceptableColumnValue("cothercharges", Table, x),
                    Chargestttax = Owner.HasAcceptableColumnValue("chargestttax", Table, x),
                    OneSideOn = (Table.Columns.Contains("coneside") ? bllBase.String(x["coneside"], true) : null) ?? "",
                    Cbuytrades = (Table.Columns.Contains("cBUYTRADES") ? bllBase.String(x["cBUYTRADES"], true) : null) ?? "",
                    Csaletrades = (Table.Columns.Contains("cSALETRADES") ? bllBase.String(x["cSALETRADES"], true) : null) ?? "",
                    Parentbrok = Owner.HasAcceptableColumnValue("cparentbrok", Table, x),
                    Mailinglistincl = Owner.HasAcceptableColumnValue("cmailinglistincl", Table, x),
                    Brokerageroundoff = Owner.HasAcceptableColumnValue("brokerageroundoff", Table, x),
                    Roundpoffby = Table.Columns.Contains("roundpoffby") ? bllBase.Double(x["roundpoffby"]) : 0,
                    cOrderpercentagehighlow = Table.Columns.Contains("corderpercentagehighlow") ? bllBase.String(x["corderpercentagehighlow"], true) : "",
                    Cdeorderbrokerage = Owner.HasAcceptableColumnValue("cdeOrderBrokerage", Table, x),
                    cMinintradaybrok = Owner.HasAcceptableColumnValue("cMinIntradayBrok", Table, x)
                };
            }
        }

        private sealed partial class SmsDetailsRowContext
        {
            /// <summary>
            /// A public field assigned by whoever creates the context, in the same way as the
            /// mappers' Table fields.
            /// </summary>
            public DataTable Table;
        }
    }
}
