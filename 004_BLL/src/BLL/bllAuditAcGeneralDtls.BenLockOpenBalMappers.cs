/*
 * Turns rows of audit DataTables into typed audit records. Each nested mapper holds the table its
 * rows come from in SourceTable, and its Create method takes one DataRow and returns one model
 * object. Every column name is fetched from Reports.StringTable by number, first to test whether
 * SourceTable has that column and then to read the value from the row. Text and number columns
 * that are absent fall back to "" and 0, but date columns are read directly, so the table must
 * carry them. SourceTable has to be assigned before any Create call, because each call reads its
 * Columns first.
 */
using Model;
using System;
using System.Data;
using System.Linq;

namespace BLL
{
    public partial class bllAuditAcGeneralDtls : BllDisposable
    {
        private sealed partial class BenMasterMapper
        {
            /// <summary>
            /// Builds one AuditBenMasterSC from a row of SourceTable. Presence is tested on
            /// SourceTable.Columns but the value is read from the row, so the row must come from
            /// that table or one with the same columns. Each old and new column is tested on its
            /// own. For example, a table with only the new description column gives COLDDESCRIPTION
            /// = "" and takes CNEWDESCRIPTION from the row.
            /// </summary>
            internal AuditBenMasterSC CreateBenMaster(DataRow row)
            {
                // Fetched once per call so every property test below uses the same collection; a
                // null SourceTable throws here before any field is read.
                DataColumnCollection columns = SourceTable.Columns;
                // Each property pairs a Contains test with an indexer read on the same StringTable
                // number; changing one number without the other makes the test and the read refer
                // to different columns. DMODDATE alone skips the test, so a table without that
                // column makes the DataRow indexer throw instead of yielding a default.
                return new AuditBenMasterSC
                {
                    CBENDPCODE = columns.Contains(Reports.StringTable.Get(217059)) ? bllBase.String(row[Reports.StringTable.Get(217059)], true) : "",
                    CBENDPID = columns.Contains(Reports.StringTable.Get(217080)) ? bllBase.String(row[Reports.StringTable.Get(217080)], true) : "",
                    COLDDESCRIPTION = columns.Contains(Reports.StringTable.Get(1333862)) ? bllBase.String(row[Reports.StringTable.Get(1333862)], true) : "",
                    CNEWDESCRIPTION = columns.Contains(Reports.StringTable.Get(1333893)) ? bllBase.String(row[Reports.StringTable.Get(1333893)], true) : "",
                    COLDMARGINACCOUNT = columns.Contains(Reports.StringTable.Get(1342629)) ? bllBase.String(row[Reports.StringTable.Get(1342629)], true) : "",
                    CNEWMARGINACCOUNT = columns.Contains(Reports.StringTable.Get(1342664)) ? bllBase.String(row[Reports.StringTable.Get(1342664)], true) : "",
                    COLDSEGMENT = columns.Contains(Reports.StringTable.Get(1342699)) ? bllBase.String(row[Reports.StringTable.Get(1342699)], true) : "",
                    CNEWSEGMENT = columns.Contains(Reports.StringTable.Get(1342722)) ? bllBase.String(row[Reports.StringTable.Get(1342722)], true) : "",
                    NOLDPRODUCTCODE = columns.Contains(Reports.StringTable.Get(1329777)) ? bllBase.Double(row[Reports.StringTable.Get(1329777)]) : 0d,
                    NNEWPRODUCTCODE = columns.Contains(Reports.StringTable.Get(1329808)) ? bllBase.Double(row[Reports.StringTable.Get(1329808)]) : 0d,
                    NOLDNBFCAPPROVEDSCRIPS = columns.Contains(Reports.StringTable.Get(1342745)) ? bllBase.Double(row[Reports.StringTable.Get(1342745)]) : 0d,
                    NNEWNBFCAPPROVEDSCRIPS = columns.Contains(Reports.StringTable.Get(1342790)) ? bllBase.Double(row[Reports.StringTable.Get(1342790)]) : 0d,
                    COLDMARGINEXCHANGE = columns.Contains(Reports.StringTable.Get(1342835)) ? bllBase.String(row[Reports.StringTable.Get(1342835)], true) : "",
                    CNEWMARGINEXCHANGE = columns.Contains(Reports.StringTable.Get(1342872)) ? bllBase.String(row[Reports.StringTable.Get(1342872)], true) : "",
                    CMODULE = columns.Contains(Reports.StringTable.Get(1030572)) ? bllBase.String(row[Reports.StringTable.Get(1030572)], true) : "",
                    CINTERNALACTION = columns.Contains(Reports.StringTable.Get(1030587)) ? bllBase.String(row[Reports.StringTable.Get(1030587)], true) : "",
                    CMACHINEIP = columns.Contains(Reports.StringTable.Get(806934)) ? bllBase.String(row[Reports.StringTable.Get(806934)], true) : "",
                    DMODDATE = bllBase.DateTime(row[Reports.StringTable.Get(1028597)]),
                    CUSERNAME = columns.Contains(Reports.StringTable.Get(414720)) ? bllBase.String(row[Reports.StringTable.Get(414720)], true) : ""
                };
            }
        }

        /// <summary>
        /// Maps rows of lock table audit data and keeps no state apart from SourceTable, which
        /// holds the table whose rows are passed in.
        /// </summary>
        private sealed class LockTableMapper
        {
            /// <summary>
            /// Its Columns decide which fields are read, so it must be the table the rows belong
            /// to, or one with the same column set, for the Contains checks to match the rows.
            /// </summary>
            public DataTable SourceTable;

            /// <summary>
            /// Builds one AuditLockTableSC. String fields and NSETTLEMENT default to "" and 0 when
            /// their column is missing, but all seven DateTime fields (three old and new entry
            /// pairs plus DMODDATE) are read unconditionally.
            /// </summary>
            internal AuditLockTableSC CreateLockTable(DataRow row)
            {
                // Same per-call lookup as in the other mappers; SourceTable must be set before
                // this runs.
                DataColumnCollection columns = SourceTable.Columns;
                // Worked case: a table that has the date columns but none of the old and new text
                // columns gives an object whose old and new text fields are all "". The dates are
                // always taken from the row, and NSETTLEMENT is 0 if its column is also absent.
                return new AuditLockTableSC
                {
                    CEXCHANGE = columns.Contains(Reports.StringTable.Get(306251)) ? bllBase.String(row[Reports.StringTable.Get(306251)], true) : "",
                    CBOOKTYPECODE = columns.Contains(Reports.StringTable.Get(204090)) ? bllBase.String(row[Reports.StringTable.Get(204090)], true) : "",
                    NSETTLEMENT = columns.Contains(Reports.StringTable.Get(286157)) ? bllBase.Double(row[Reports.StringTable.Get(286157)]) : 0d,
                    COLDSAUDAFILE = columns.Contains(Reports.StringTable.Get(1342909)) ? bllBase.String(row[Reports.StringTable.Get(1342909)], true) : "",
                    CNEWSAUDAFILE = columns.Contains(Reports.StringTable.Get(1342936)) ? bllBase.String(row[Reports.StringTable.Get(1342936)], true) : "",
                    COLDNODELIVERYFILE = columns.Contains(Reports.StringTable.Get(1342963)) ? bllBase.String(row[Reports.StringTable.Get(1342963)], true) : "",
                    CNEWNODELIVERYFILE = columns.Contains(Reports.StringTable.Get(1343000)) ? bllBase.String(row[Reports.StringTable.Get(1343000)], true) : "",
                    COLDHAVALAFILE = columns.Contains(Reports.StringTable.Get(1343037)) ? bllBase.String(row[Reports.StringTable.Get(1343037)], true) : "",
                    CNEWHAVALAFILE = columns.Contains(Reports.StringTable.Get(1343066)) ? bllBase.String(row[Reports.StringTable.Get(1343066)], true) : "",
                    COLDDAILYMARGINFILE = columns.Contains(Reports.StringTable.Get(1343095)) ? bllBase.String(row[Reports.StringTable.Get(1343095)], true) : "",
                    CNEWDAILYMARGINFILE = columns.Contains(Reports.StringTable.Get(1343134)) ? bllBase.String(row[Reports.StringTable.Get(1343134)], true) : "",
                    COLDVOLATILITYFILE = columns.Contains(Reports.StringTable.Get(1343173)) ? bllBase.String(row[Reports.StringTable.Get(1343173)], true) : "",
                    CNEWVOLATILITYFILE = columns.Contains(Reports.StringTable.Get(1343210)) ? bllBase.String(row[Reports.StringTable.Get(1343210)], true) : "",
                    COLDBILLFILE = columns.Contains(Reports.StringTable.Get(1343247)) ? bllBase.String(row[Reports.StringTable.Get(1343247)], true) : "",
                    CNEWBILLFILE = columns.Contains(Reports.StringTable.Get(1343272)) ? bllBase.String(row[Reports.StringTable.Get(1343272)], true) : "",
                    COLDSHAREIOFILE = columns.Contains(Reports.StringTable.Get(1343297)) ? bllBase.String(row[Reports.StringTable.Get(1343297)], true) : "",
                    CNEWSHAREIOFILE = columns.Contains(Reports.StringTable.Get(1343328)) ? bllBase.String(row[Reports.StringTable.Get(1343328)], true) : "",
                    COLDFINANCIALPOSTING = columns.Contains(Reports.StringTable.Get(1343359)) ? bllBase.String(row[Reports.StringTable.Get(1343359)], true) : "",
                    CNEWFINANCIALPOSTING = columns.Contains(Reports.StringTable.Get(1343400)) ? bllBase.String(row[Reports.StringTable.Get(1343400)], true) : "",
                    DOLDCASHBANKRECEIPTENTRY = bllBase.DateTime(row[Reports.StringTable.Get(1343441)]),
                    DNEWCASHBANKRECEIPTENTRY = bllBase.DateTime(row[Reports.StringTable.Get(1343490)]),
                    DOLDCASHBANKFINANCIALENTRY = bllBase.DateTime(row[Reports.StringTable.Get(1343539)]),
                    DNEWCASHBANKFINANCIALENTRY = bllBase.DateTime(row[Reports.StringTable.Get(1343592)]),
                    DOLDJOURNALENTRY = bllBase.DateTime(row[Reports.StringTable.Get(1343645)]),
                    DNEWJOURNALENTRY = bllBase.DateTime(row[Reports.StringTable.Get(1343678)]),
                    COLDDEMATIOFILE = columns.Contains(Reports.StringTable.Get(1343711)) ? bllBase.String(row[Reports.StringTable.Get(1343711)], true) : "",
                    CNEWDEMATIOFILE = columns.Contains(Reports.StringTable.Get(1343742)) ? bllBase.String(row[Reports.StringTable.Get(1343742)], true) : "",
                    CMODULE = columns.Contains(Reports.StringTable.Get(1030572)) ? bllBase.String(row[Reports.StringTable.Get(1030572)], true) : "",
                    CINTERNALACTION = columns.Contains(Reports.StringTable.Get(1030587)) ? bllBase.String(row[Reports.StringTable.Get(1030587)], true) : "",
                    CMACHINEIP = columns.Contains(Reports.StringTable.Get(806934)) ? bllBase.String(row[Reports.StringTable.Get(806934)], true) : "",
                    DMODDATE = bllBase.DateTime(row[Reports.StringTable.Get(1028597)]),
                    CUSERNAME = columns.Contains(Reports.StringTable.Get(414720)) ? bllBase.String(row[Reports.StringTable.Get(414720)], true) : ""
                };
            }
        }

        /// <summary>
        /// Maps opening balance audit rows under the same SourceTable contract as the other
        /// mappers.
        /// </summary>
        private sealed class OpenBalMapper
        {
            /// <summary>
            /// Must be the table the incoming rows belong to; Create reads its Columns on every
            /// call.
            /// </summary>
            public DataTable SourceTable;

            /// <summary>
            /// Builds one AuditOpenBalSC. The product codes and the old and new openings default to
            /// 0 when their column is absent, so a 0 in the result does not tell a missing column
            /// from a stored zero.
            /// </summary>
            internal AuditOpenBalSC CreateOpenBal(DataRow row)
            {
                // A null SourceTable throws here before any field is mapped.
                DataColumnCollection columns = SourceTable.Columns;
                // CCLIENTCODE alone is converted with bllBase.StringWithoutTrim, while every other
                // text field uses bllBase.String. Keep that choice when changing the mapping so
                // the client code is converted as before.
                return new AuditOpenBalSC
                {
                    CCLIENTCODE = columns.Contains(Reports.StringTable.Get(31232)) ? bllBase.StringWithoutTrim(row[Reports.StringTable.Get(31232)], true) : "",
                    CCLIENTNAME = columns.Contains(Reports.StringTable.Get(31255)) ? bllBase.String(row[Reports.StringTable.Get(31255)], true) : "",
                    CEXCHCODE = columns.Contains(Reports.StringTable.Get(204031)) ? bllBase.String(row[Reports.StringTable.Get(204031)], true) : "",
                    CBRANCH = columns.Contains(Reports.StringTable.Get(1108884)) ? bllBase.String(row[Reports.StringTable.Get(1108884)], true) : "",
                    NPRODUCTCODE = columns.Contains(Reports.StringTable.Get(483689)) ? bllBase.Double(row[Reports.StringTable.Get(483689)]) : 0d,
                    NSUBPRODUCTCODE = columns.Contains(Reports.StringTable.Get(1191023)) ? bllBase.Double(row[Reports.StringTable.Get(1191023)]) : 0d,
                    NOLDOPENING = columns.Contains(Reports.StringTable.Get(1343773)) ? bllBase.Double(row[Reports.StringTable.Get(1343773)]) : 0d,
                    NNEWOPENING = columns.Contains(Reports.StringTable.Get(1343796)) ? bllBase.Double(row[Reports.StringTable.Get(1343796)]) : 0d,
                    COLDDEBITCREDIT = columns.Contains(Reports.StringTable.Get(1343819)) ? bllBase.String(row[Reports.StringTable.Get(1343819)], true) : "",
                    CNEWDEBITCREDIT = columns.Contains(Reports.StringTable.Get(1343850)) ? bllBase.String(row[Reports.StringTable.Get(1343850)], true) : "",
                    CMODULE = columns.Contains(Reports.StringTable.Get(1030572)) ? bllBase.String(row[Reports.StringTable.Get(1030572)], true) : "",
                    CINTERNALACTION = columns.Contains(Reports.StringTable.Get(1030587)) ? bllBase.String(row[Reports.StringTable.Get(1030587)], true) : "",
                    CMACHINEIP = columns.Contains(Reports.StringTable.Get(806934)) ? bllBase.String(row[Reports.StringTable.Get(806934)], true) : "",
                    DMODDATE = bllBase.DateTime(row[Reports.StringTable.Get(1028597)]),
                    CUSERNAME = columns.Contains(Reports.StringTable.Get(414720)) ? bllBase.String(row[Reports.StringTable.Get(414720)], true) : ""
                };
            }
        }

        private sealed partial class AuditHavalaScMapper
        {
            /// <summary>
            /// Has the same public, assignable shape as the SourceTable fields above and holds the
            /// DataTable this mapper is given.
            /// </summary>
            public DataTable SourceTable;
        }
    }
}
