/*
 * Turns DataRow objects from a DataTable into model objects, with one nested mapper class per
 * model shape. Each mapper holds the table its rows come from in a public Table field, which the
 * caller must set before mapping, because every property read first checks Table.Columns for its
 * column. An absent column yields an empty string (or 0 for the numeric pin code) instead of an
 * error. A present column whose converted value is null falls back to a fixed string-table entry.
 * Column names and that fallback are fetched by number from Reports.StringTable.Get at each use.
 */
using System;
using System.Data;

namespace BLL
{
    public partial class bllCommon : BllDisposable
    {
        private sealed partial class DpMasterRowMapper
        {
            /// <summary>
            /// Source table of the rows passed to MapToDpMaster; a null Table makes every mapping
            /// call throw NullReferenceException, and a row from another table gets a wrong row
            /// number.
            /// </summary>
            public System.Data.DataTable Table;
            /// <summary>
            /// Builds one DpMasterSC per row; because every column is optional, the same mapper
            /// serves result sets that carry only some of the columns.
            /// </summary>
            internal Model.DpMasterSC MapToDpMaster(DataRow row)
            {
                // Every string property follows one pattern: a missing column gives "", while a
                // present column is read through bllBase.String with its true flag and uses the
                // fallback entry when that returns null. NROWNUMBER is the row's 1-based position
                // in Table, so the third row (index 2) gets 3, and a row not found in Table gets
                // -1 + 1 = 0.
                return new Model.DpMasterSC
                {
                    FirmNumber = Table.Columns.Contains(Reports.StringTable.Get(414841)) ? (bllBase.String(row[Reports.StringTable.Get(414841)], true) ?? Reports.StringTable.Get(8730)) : "",
                    InternalCode = Table.Columns.Contains(Reports.StringTable.Get(480437)) ? (bllBase.String(row[Reports.StringTable.Get(480437)], true) ?? Reports.StringTable.Get(8730)) : "",
                    DepositoryName = Table.Columns.Contains(Reports.StringTable.Get(908493)) ? (bllBase.String(row[Reports.StringTable.Get(908493)], true) ?? Reports.StringTable.Get(8730)) : "",
                    DpCode = Table.Columns.Contains(Reports.StringTable.Get(256925)) ? (bllBase.String(row[Reports.StringTable.Get(256925)], true) ?? Reports.StringTable.Get(8730)) : "",
                    ContactPerson1 = Table.Columns.Contains(Reports.StringTable.Get(908547)) ? (bllBase.String(row[Reports.StringTable.Get(908547)], true) ?? Reports.StringTable.Get(8730)) : "",
                    ContactPerson2 = Table.Columns.Contains(Reports.StringTable.Get(908626)) ? (bllBase.String(row[Reports.StringTable.Get(908626)], true) ?? Reports.StringTable.Get(8730)) : "",
                    Address1 = Table.Columns.Contains(Reports.StringTable.Get(480589)) ? (bllBase.String(row[Reports.StringTable.Get(480589)], true) ?? Reports.StringTable.Get(8730)) : "",
                    Address2 = Table.Columns.Contains(Reports.StringTable.Get(480608)) ? (bllBase.String(row[Reports.StringTable.Get(480608)], true) ?? Reports.StringTable.Get(8730)) : "",
                    Address3 = Table.Columns.Contains(Reports.StringTable.Get(480627)) ? (bllBase.String(row[Reports.StringTable.Get(480627)], true) ?? Reports.StringTable.Get(8730)) : "",
                    City = Table.Columns.Contains(Reports.StringTable.Get(278138)) ? (bllBase.String(row[Reports.StringTable.Get(278138)], true) ?? Reports.StringTable.Get(8730)) : "",
                    State = Table.Columns.Contains(Reports.StringTable.Get(303512)) ? (bllBase.String(row[Reports.StringTable.Get(303512)], true) ?? Reports.StringTable.Get(8730)) : "",
                    PinCode = Table.Columns.Contains(Reports.StringTable.Get(278149)) ? bllBase.Int32(row[Reports.StringTable.Get(278149)]) : 0,
                    OfficeTelephone1 = Table.Columns.Contains(Reports.StringTable.Get(908578)) ? (bllBase.String(row[Reports.StringTable.Get(908578)], true) ?? Reports.StringTable.Get(8730)) : "",
                    OfficeTelephone2 = Table.Columns.Contains(Reports.StringTable.Get(908657)) ? (bllBase.String(row[Reports.StringTable.Get(908657)], true) ?? Reports.StringTable.Get(8730)) : "",
                    OfficeTelephone3 = Table.Columns.Contains(Reports.StringTable.Get(1073373)) ? (bllBase.String(row[Reports.StringTable.Get(1073373)], true) ?? Reports.StringTable.Get(8730)) : "",
                    Fax = Table.Columns.Contains(Reports.StringTable.Get(480679)) ? (bllBase.String(row[Reports.StringTable.Get(480679)], true) ?? Reports.StringTable.Get(8730)) : "",
                    Mobile = Table.Columns.Contains(Reports.StringTable.Get(291608)) ? (bllBase.String(row[Reports.StringTable.Get(291608)], true) ?? Reports.StringTable.Get(8730)) : "",
                    Pager = Table.Columns.Contains(Reports.StringTable.Get(908613)) ? (bllBase.String(row[Reports.StringTable.Get(908613)], true) ?? Reports.StringTable.Get(8730)) : "",
                    Depository = Table.Columns.Contains(Reports.StringTable.Get(908524)) ? (bllBase.String(row[Reports.StringTable.Get(908524)], true) ?? Reports.StringTable.Get(8730)) : "",
                    NROWNUMBER = Table.Rows.IndexOf(row) + 1
                };
            }
        }

        /// <summary>
        /// Maps rows that pair an original and an updated value of a parameter, and flags whether
        /// the two differ.
        /// </summary>
        private sealed class ExchangeParameterCheckerRowMapper
        {
            public DataTable Table;

            /// <summary>
            /// Fills the descriptive fields first, then the two values, then derives CONVERTERVALUE
            /// from them.
            /// </summary>
            internal Model.getExchangeParameterCheckerMaker MapToExchangeParameterChecker(DataRow row)
            {
                Model.getExchangeParameterCheckerMaker item = new Model.getExchangeParameterCheckerMaker();
                item.FIELDNAME = Table.Columns.Contains(Reports.StringTable.Get(414841)) ? (bllBase.String(row[Reports.StringTable.Get(414841)], true) ?? Reports.StringTable.Get(8730)) : "";
                item.DESCRIPTION = Table.Columns.Contains(Reports.StringTable.Get(1073408)) ? (bllBase.String(row[Reports.StringTable.Get(1073408)], true) ?? Reports.StringTable.Get(8730)) : "";
                item.NORDER = Table.Columns.Contains(Reports.StringTable.Get(948797)) ? (bllBase.String(row[Reports.StringTable.Get(948797)], true) ?? Reports.StringTable.Get(8730)) : "";
                item.ORIGINAL = Table.Columns.Contains(Reports.StringTable.Get(1073435)) ? (bllBase.String(row[Reports.StringTable.Get(1073435)], true) ?? Reports.StringTable.Get(8730)) : "";
                item.UPDATED = Table.Columns.Contains(Reports.StringTable.Get(1073452)) ? (bllBase.String(row[Reports.StringTable.Get(1073452)], true) ?? Reports.StringTable.Get(8730)) : "";
                // The updated and original values are read again into locals by the same rule as
                // above, so the comparison below sees exactly what was stored in UPDATED and
                // ORIGINAL.
                string updated = Table.Columns.Contains(Reports.StringTable.Get(1073452)) ? (bllBase.String(row[Reports.StringTable.Get(1073452)], true) ?? Reports.StringTable.Get(8730)) : "";
                string original = Table.Columns.Contains(Reports.StringTable.Get(1073435)) ? (bllBase.String(row[Reports.StringTable.Get(1073435)], true) ?? Reports.StringTable.Get(8730)) : "";
                // String == compares text ordinally: original "10" and updated "12" give 1, and
                // equal text gives 0. When both columns are absent, both values are "" and the
                // result is 0.
                item.CONVERTERVALUE = (updated == original) ? 0 : 1;
                return item;
            }
        }

        /// <summary>
        /// Reuses the same model type for a plain exchange list, setting only EXCHANGE and
        /// DESCRIPTION.
        /// </summary>
        private sealed class ExchangeRowMapper
        {
            public DataTable Table;

            /// <summary>
            /// Any other properties of the returned item keep whatever the model's constructor
            /// gives them.
            /// </summary>
            internal Model.getExchangeParameterCheckerMaker MapToExchange(DataRow row)
            {
                Model.getExchangeParameterCheckerMaker item = new Model.getExchangeParameterCheckerMaker();
                item.EXCHANGE = Table.Columns.Contains(Reports.StringTable.Get(502268)) ? (bllBase.String(row[Reports.StringTable.Get(502268)], true) ?? Reports.StringTable.Get(8730)) : "";
                item.DESCRIPTION = Table.Columns.Contains(Reports.StringTable.Get(205958)) ? (bllBase.String(row[Reports.StringTable.Get(205958)], true) ?? Reports.StringTable.Get(8730)) : "";
                return item;
            }
        }

        private sealed partial class ExchangeParameterMapper
        {
            /// <summary>
            /// Table of the rows for this mapper, set by the caller in the same way as the other
            /// mappers' Table fields.
            /// </summary>
            public DataTable Table;
        }
    }
}
