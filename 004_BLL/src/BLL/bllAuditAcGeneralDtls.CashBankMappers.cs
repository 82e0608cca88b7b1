/*
 * Turns each DataRow of an audit result table into an AuditCashBkDelSC or AuditCashBkEditSC
 * object. Each mapper keeps the DataTable the rows come from, so callers set Table first and then
 * call the map method once per row. Column names are not written in the code; they are fetched by
 * numeric key from Reports.StringTable. Every non-date field falls back to an empty string or zero
 * when its column is absent, while date fields have no such fallback.
 */
using System;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using Model;
using DAL;

namespace BLL
{
    public partial class bllAuditAcGeneralDtls : BllDisposable
    {
        /// <summary>
        /// Maps one row into an AuditCashBkDelSC. Its only state is Table, so one instance can
        /// serve every row of that table.
        /// </summary>
        private sealed class AuditCashBkDelMapper
        {
            /// <summary>
            /// Must be assigned before MapDeleteRow runs, because both helpers check column
            /// presence against it. It should be the table the rows belong to, or the checks run
            /// against the wrong set of columns.
            /// </summary>
            public DataTable Table;

            /// <summary>
            /// Resolves the column name from the key, then returns the cell through bllBase.String.
            /// When Table lacks that column it returns an empty string instead, so a query that
            /// omits the column still maps.
            /// </summary>
            private string TextValue(DataRow row, int key)
            {
                string column = Reports.StringTable.Get(key);
                return Table.Columns.Contains(column) ? bllBase.String(row[column], true) : "";
            }

            /// <summary>
            /// Same lookup as TextValue, but converts the cell with bllBase.Double and yields 0 for
            /// a missing column. A stored zero and an absent column therefore look the same in the
            /// result.
            /// </summary>
            private double NumberValue(DataRow row, int key)
            {
                string column = Reports.StringTable.Get(key);
                return Table.Columns.Contains(column) ? bllBase.Double(row[column]) : 0d;
            }

            /// <summary>
            /// The two date fields index the row directly without the Contains check, so those
            /// columns must exist or the DataRow indexer throws ArgumentException. Every other
            /// field is optional.
            /// </summary>
            internal AuditCashBkDelSC MapDeleteRow(DataRow row)
            {
                return new AuditCashBkDelSC
                {
                    CCASHBANKVOUCHER = TextValue(row, 1331665),
                    CACCOUNTCODE = TextValue(row, 539552),
                    DVOUCHERDATE = bllBase.DateTime(row[Reports.StringTable.Get(733004)]),
                    NVOUCHERCREDIT = NumberValue(row, 1331698),
                    CVOUCHERDRCR = TextValue(row, 1190977),
                    NVOUCHERORDER = NumberValue(row, 1212951),
                    CRECEIVEDCHQNO = TextValue(row, 1331727),
                    CPREVYEAR = TextValue(row, 1331756),
                    CBANKCODE = TextValue(row, 131321),
                    CACNUMBER = TextValue(row, 467196),
                    CDESCRIPTION1 = TextValue(row, 960377),
                    CDESCRIPTION2 = TextValue(row, 960404),
                    CDESCRIPTION3 = TextValue(row, 960431),
                    CDESCRIPTION4 = TextValue(row, 960458),
                    CMAKERCHEQUER = TextValue(row, 1079368),
                    CENTRYPASSED = TextValue(row, 1079395),
                    CSTATUSFLAG = TextValue(row, 1331775),
                    NCASHBANKTYPE = NumberValue(row, 193427),
                    CMODULE = TextValue(row, 1030572),
                    CINTERNALACTION = TextValue(row, 1030587),
                    DMODDATE = bllBase.DateTime(row[Reports.StringTable.Get(1028597)]),
                    CUSERNAME = TextValue(row, 414720),
                    CMACHINEIP = TextValue(row, 806934)
                };
            }
        }

        /// <summary>
        /// Same pattern as the deletion mapper, but for rows that carry paired old and new values
        /// of each edited field. It also maps the module, action, user, machine and modification
        /// date columns, which use the same keys as the deletion layout.
        /// </summary>
        private sealed class AuditCashBkEditMapper
        {
            /// <summary>
            /// Set before MapEditRow runs; the column-presence checks in all three helpers read
            /// from it.
            /// </summary>
            public DataTable Table;

            private string TextValue(DataRow row, int key)
            {
                string column = Reports.StringTable.Get(key);
                return Table.Columns.Contains(column) ? bllBase.String(row[column], true) : "";
            }

            private double NumberValue(DataRow row, int key)
            {
                string column = Reports.StringTable.Get(key);
                return Table.Columns.Contains(column) ? bllBase.Double(row[column]) : 0d;
            }

            /// <summary>
            /// Used only for NOLDBANKRECO and NNEWBANKRECO, which take an int through bllBase.Int32
            /// instead of a double. A missing column gives 0.
            /// </summary>
            private int WholeValue(DataRow row, int key)
            {
                string column = Reports.StringTable.Get(key);
                return Table.Columns.Contains(column) ? bllBase.Int32(row[column]) : 0;
            }

            /// <summary>
            /// Three dates are read straight from the row: the old and new voucher dates and the
            /// modification date. A missing column for any of them throws, while every other field
            /// falls back to empty or zero.
            /// </summary>
            internal AuditCashBkEditSC MapEditRow(DataRow row)
            {
                return new AuditCashBkEditSC
                {
                    CCASHBANKVOUCHER = TextValue(row, 1331665),
                    DOLDCASHBANKVOUCHERDATE = bllBase.DateTime(row[Reports.StringTable.Get(1331798)]),
                    DNEWCASHBANKVOUCHERDATE = bllBase.DateTime(row[Reports.StringTable.Get(1331845)]),
                    COLDCASHBANKCODE = TextValue(row, 1331892),
                    CNEWCASHBANKCODE = TextValue(row, 1331925),
                    COLDCLIENTCODE = TextValue(row, 617186),
                    CNEWCLIENTCODE = TextValue(row, 617157),
                    COLDEXCHANGE = TextValue(row, 1329727),
                    CNEWEXCHANGE = TextValue(row, 1329752),
                    NOLDPRODUCTCODE = NumberValue(row, 1329777),
                    NNEWPRODUCTCODE = NumberValue(row, 1329808),
                    COLDBRANCHCODE = TextValue(row, 617045),
                    CNEWBRANCHCODE = TextValue(row, 617074),
                    COLDISSUEDCHEQUENO = TextValue(row, 1331958),
                    CNEWISSUEDCHEQUENO = TextValue(row, 1331995),
                    NOLDVOUCHERTOTAL = NumberValue(row, 1332032),
                    NNEWVOUCHERTOTAL = NumberValue(row, 1332065),
                    NOLDBANKRECO = WholeValue(row, 1079677),
                    NNEWBANKRECO = WholeValue(row, 1332098),
                    COLDCHEQUEPRINTED = TextValue(row, 1332123),
                    CNEWCHEQUEPRINTED = TextValue(row, 1332158),
                    COLDVOUCHERDRCR = TextValue(row, 1332193),
                    CNEWVOUCHERDRCR = TextValue(row, 1332224),
                    NOLDVOUCHERDEBIT = NumberValue(row, 1330359),
                    NNEWVOUCHERDEBIT = NumberValue(row, 1330392),
                    NOLDVOUCHERCREDIT = NumberValue(row, 1330289),
                    NNEWVOUCHERCREDIT = NumberValue(row, 1330324),
                    COLDCLIENTBANKCODE = TextValue(row, 1332255),
                    CNEWCLIENTBANKCODE = TextValue(row, 1332292),
                    COLDBANKACCOUNTNUMBER = TextValue(row, 1332329),
                    CNEWBANKACCOUNTNUMBER = TextValue(row, 1332372),
                    COLDRECEIVEDCHQNO = TextValue(row, 1332415),
                    CNEWRECEIVEDCHQNO = TextValue(row, 1332450),
                    NOLDCASHBANKTYPE = NumberValue(row, 1332485),
                    NNEWCASHBANKTYPE = NumberValue(row, 1332518),
                    COLDMAKERCHEQUER = TextValue(row, 1332551),
                    CNEWMAKERCHEQUER = TextValue(row, 1332584),
                    COLDENTRYPASSED = TextValue(row, 1332617),
                    CNEWENTRYPASSED = TextValue(row, 1332648),
                    CMODULE = TextValue(row, 1030572),
                    CINTERNALACTION = TextValue(row, 1030587),
                    CMACHINEIP = TextValue(row, 806934),
                    DMODDATE = bllBase.DateTime(row[Reports.StringTable.Get(1028597)]),
                    CUSERNAME = TextValue(row, 414720)
                };
            }
        }
    }
}
