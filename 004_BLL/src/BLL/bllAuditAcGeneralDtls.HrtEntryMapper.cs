/*
 * Turns one audit DataRow into a Model.HrtEntryAuditSC. Both dates are read directly. Each other
 * field is read only if SourceTable has that column; otherwise it gets 0 or string.Empty.
 * SourceTable must be set before MapRow runs, because its column set decides which fields get
 * data.
 */
using System;
using System.Data;

namespace BLL
{
    public partial class bllAuditAcGeneralDtls : BllDisposable
    {
        #region Query generation.

        private sealed partial class AuditRowContext
        {
            /// <summary>
            /// This should be the table the mapped rows come from. Its Columns collection, not the
            /// row, decides which optional columns are read.
            /// </summary>
            public DataTable SourceTable;

            /// <summary>
            /// DTRANSACTIONDATE and DMODDATE are read without a Contains check, so the source must
            /// have both. Otherwise the DataRow indexer throws.
            /// </summary>
            internal Model.HrtEntryAuditSC MapRow(DataRow dr)
            {
                // Read once into a local so that every Contains check below looks at the same
                // table.
                DataTable modDt = SourceTable;
                // For example, a table with no NOLDBLOCKAMOUNT column gives NOLDBLOCKAMOUNT = 0.
                // The ?? string.Empty keeps string fields non-null even when bllBase.String
                // returns null.
                return new Model.HrtEntryAuditSC
                {
                    DTRANSACTIONDATE = bllBase.DateTime(dr["DTRANSACTIONDATE"]),
                    DMODDATE = bllBase.DateTime(dr["DMODDATE"]),
                    NOLDPRODUCTCODE = modDt.Columns.Contains("NOLDPRODUCTCODE") ? bllBase.Double(dr["NOLDPRODUCTCODE"]) : 0,
                    NNEWPRODUCTCODE = modDt.Columns.Contains("NNEWPRODUCTCODE") ? bllBase.Double(dr["NNEWPRODUCTCODE"]) : 0,
                    CRECORDIDENTIFIED = modDt.Columns.Contains("CRECORDIDENTIFIED") ? bllBase.String(dr["CRECORDIDENTIFIED"], true) ?? string.Empty : string.Empty,
                    CCLIENTCODE = modDt.Columns.Contains("CCLIENTCODE") ? bllBase.String(dr["CCLIENTCODE"], true) ?? string.Empty : string.Empty,
                    CCLIENTNAME = modDt.Columns.Contains("CCLIENTNAME") ? bllBase.String(dr["CCLIENTNAME"], true) ?? string.Empty : string.Empty,
                    CMACHINEIP = modDt.Columns.Contains("CMACHINEIP") ? bllBase.String(dr["CMACHINEIP"], true) ?? string.Empty : string.Empty,
                    CMODULE = modDt.Columns.Contains("CMODULE") ? bllBase.String(dr["CMODULE"], true) ?? string.Empty : string.Empty,
                    CINTERNALACTION = modDt.Columns.Contains("CINTERNALACTION") ? bllBase.String(dr["CINTERNALACTION"], true) ?? string.Empty : string.Empty,
                    CUSERNAME = modDt.Columns.Contains("CUSERNAME") ? bllBase.String(dr["CUSERNAME"], true) ?? string.Empty : string.Empty,
                    NOLDBLOCKAMOUNT = modDt.Columns.Contains("NOLDBLOCKAMOUNT") ? bllBase.Double(dr["NOLDBLOCKAMOUNT"]) : 0,
                    NNEWBLOCKAMOUNT = modDt.Columns.Contains("NNEWBLOCKAMOUNT") ? bllBase.Double(dr["NNEWBLOCKAMOUNT"]) : 0,
                    COLDNARRATION1 = modDt.Columns.Contains("COLDNARRATION1") ? bllBase.String(dr["COLDNARRATION1"], true) ?? string.Empty : string.Empty,
                    CNEWNARRATION1 = modDt.Columns.Contains("CNEWNARRATION1") ? bllBase.String(dr["CNEWNARRATION1"], true) ?? string.Empty : string.Empty,
                };
            }
        }
        #endregion
    }
}
